/*
 * Asset listing sprite variants; research node visuals index into it by variant.
 */
using UnityEngine;

namespace ZalvaTor.HellArchitect.Hell.UI.Research.Node
{
	[CreateAssetMenu(fileName = "SpriteTable_new", menuName = "Studio/UI/SpriteTable")]
	public class SpriteTable : ScriptableObject {
		public Sprite[] Variants;
	}
}
