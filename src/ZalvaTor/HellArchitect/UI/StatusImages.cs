/*
 * Picks sprites from the end of the list backward. With 4 icons, ratio 1 gives index 0, and ratio
 * 0 gives 4, clamped to 3.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalvaTor.HellArchitect.UI
{
    internal class StatusImages : MonoBehaviour
    {
        [SerializeField] private List<Sprite> Icons;

        public Sprite getFromRatio(float ratio)
        {
            int icons = Icons.Count;
            float index = Mathf.Clamp(((1 - ratio) * icons), 0, icons - 1);
            return Icons[(int)index];
        }
    }

}
