/*
 * Stores the construction the panel currently displays.
 */
using UnityEngine;

namespace ZalvaTor.HellArchitect.UI
{
    public class ConstructionPanelInfo : MonoBehaviour
    {
        private BaseConstruction usedConstruction;
        public void SetUsedConstruction(BaseConstruction construction)
        {
            usedConstruction = construction;
        }
    }
}
