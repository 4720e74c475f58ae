/*
 * Asset holding the flat list of graph nodes, with an in-place sort by ascending y position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZalvaTor.HellArchitect.Data.Research
{
	[Serializable]
	public class BaseNodeGraphData : ScriptableObject
	{
        [SerializeField]
        List<BaseNode> nodes = new List<BaseNode>();

		
        public List<BaseNode> GetNodes()
        {
            return nodes;
        }

		public void SortListByYPosition()
		{
			nodes.Sort(yPosComparer);
		}
		private int yPosComparer(BaseNode a, BaseNode b)
        {
			// The float difference is truncated, so nodes less than one unit apart in y compare as
			// equal.
			return (int) (a.position.y - b.position.y);
        }
    }
}
