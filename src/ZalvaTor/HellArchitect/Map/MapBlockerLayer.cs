/*
 * Scene component that builds a MapBlockerLogic in Awake from this GameObject and the settings
 * asset. It forwards adds and removals to that logic.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalvaTor.HellArchitect.Map
{
    public class MapBlockerLayer : MonoBehaviour
    {
        MapBlockerLogic _logic;
        public MapBlockerLogic logic {  get { return _logic; } }
        
        [SerializeField] public MapBlockerDataSettings settingsData;

        private void Awake()
        {
            _logic = new MapBlockerLogic(this.gameObject, settingsData);
        }

        /// <summary>
        /// Needs Awake to have run first, because the logic is created there.
        /// </summary>
        public BlockMapElement addBlockElements(Vector2[] positions, bool rotated = false, Sprite visual = null, CrystalRotation rotation = CrystalRotation.Up)
        {
            return _logic.addBlockElements(positions, rotated, visual, rotation);
        }

        public void removeBlockElement(List<Vector2> positions)
        {
            _logic.removeBlockElement(positions);
        }
    }
}
