/*
 * Asset holding the blocker layer's sprites, material and sorting order. MapBlockerLogic chooses
 * among the sprites by rotation.
 */
using UnityEngine;

namespace ZalvaTor.HellArchitect.Map
{
    [CreateAssetMenu(fileName = "MapBlockerDataSetting", menuName = "Settings/MapBlockerData")]
    public class MapBlockerDataSettings : ScriptableObject
    {
        [Tooltip("sprite używany do blokowania")]
        public  Sprite spriteForBlocker;

        [Tooltip("obracany sprite uzywany do blokowania")]
        public Sprite spriteForBlocker_Rotated;
        
        /// <summary>
        /// MapBlockerLogic uses this sprite for CrystalRotation.Left, and the Left-named sprite
        /// below for CrystalRotation.Right.
        /// </summary>
        [Tooltip("obracany sprite uzywany do blokowania prawej strony")]
        public Sprite SpriteForBlocker_RotatedRight;
        
        [Tooltip("obracany sprite uzywany do blokowania lewej strony")]
        public Sprite SpriteForBlocker_RotatedLeft;

        [Tooltip("material używany do graficznej reprezentacji")]
        public Material usedMaterial;

        /// <summary>
        /// Defaults to 2000, and every blocker sprite gets this order.
        /// </summary>
        [Tooltip("Render order dla warstwy blokującej")]
        public int sortOrderForBlocker = 2000;
    }
}
