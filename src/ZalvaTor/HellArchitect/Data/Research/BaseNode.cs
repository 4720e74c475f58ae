/*
 * Serializable graph node asset whose children list forms a directed acyclic graph. Link adds an
 * edge after refusing null, self, duplicate and cycle-forming targets, HasOffspring searches all
 * descendants recursively, and OffspringDeep measures the longest downward path. Unlink removes an
 * edge, optionally one level further down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZalvaTor.HellArchitect.Data.Research
{
	[Serializable]
	public class BaseNode : ScriptableObject
	{
		[HideInInspector]
		[SerializeField]
		public Vector2 position;

		[Header("BaseNode")]
		[SerializeField]
		List<BaseNode> children = new List<BaseNode>();

		public static T NewInstance<T>(string name = "node") where T : BaseNode
        {
			T node =  CreateInstance< T>();
			node.name = name;
			return node;
        }

		//Accessorts
		public List<BaseNode> GetChildren() { return children; }
		public bool HasInput() { return children.Count != 0; }
		/// <summary>
		/// Depth-first search over every descendant; it terminates because Link refuses any edge
		/// that would form a loop.
		/// </summary>
		public bool HasOffspring(BaseNode node) 
		{
			if (children.Contains(node))
			{
				return true;
			}

			foreach (BaseNode child in children)
			{
				if (child.HasOffspring(node))
				{
					return true;
				}
			}
			return false;
		}
		//Recursivelly search for the deepest in the sub tree.
		public int OffspringDeep(int init = 0)
		{
			// Each child is measured at init + 1 and the largest result wins; for example A→B→C
			// called on A with init 0 returns 2, and a leaf returns init unchanged.
			int deep = init;
			foreach (BaseNode node in children)
			{
				int current = node.OffspringDeep(init + 1);
				if (deep < current)
				{
					deep = current;
				}
			}
			return deep;
		}
		/// <exception cref="ArgumentException"></exception>
		public void Link(BaseNode node)
		{

			if (node == null)
				throw new ArgumentException(String.Format("Can connect null to {0}", this));

			if (node == this)
				throw new ArgumentException(String.Format("Cannot add {0} to itself", node));

			if (children.Contains(node))
				throw new ArgumentException(String.Format("Node {0} already added", node));

			// Refuses the edge when node already reaches this one, because adding it would close a
			// cycle.
			if (node.HasOffspring(this))
				throw new ArgumentException(String.Format("Node loop detected when adding {0}", node));

			children.Add(node);
		}

		/// <summary>
		/// Removes inmediate children
		/// and if deep=true recursivelly from the children subtree
		/// </summary>
		/// <param name="nodeB"></param>
		/// <param name="deep"></param>
		public void Unlink(BaseNode nodeB, bool deep = false)
		{
			children.Remove(nodeB);

			if (!deep) { return; }
			// The deep pass is skipped once nodeB is no longer reachable; otherwise each remaining
			// direct child drops nodeB from its own list, with deep off.
			if (!HasOffspring(nodeB)) { return; }

			foreach (var child in children)
			{
				child.Unlink(nodeB, false);
			}
		}
	}
}
