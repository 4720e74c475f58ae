/*
 * Drives the card's manufacture section by feeding its overall card the building's manufactureType
 * and refreshing it from the live construction every frame. Initialize sets both the real object
 * and the displayed construct. A hover preview only replaces the displayed construct, so the card
 * pairs the previewed manufacture type with the real object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ZalvaTor.HellArchitect.UI
{
    public class ConstructionPanelInfoManufacture : MonoBehaviour
    {
        private ConstructionObject _Construction;
        [SerializeField] private BaseConstructionPanelOverallCardBase _OverallCard;

        public BaseConstructionPanelOverallCardBase OverallCard { get { return _OverallCard; } }
        public void Initialize(ConstructionObject construction)
        {

            this._Construction = construction;

            // SetUsedConstruction already sets and inits the card, so the two lines below repeat
            // that with the same values.
            SetUsedConstruction(construction.construct);
            _OverallCard.SetUsedConstruction(construction.construct);
            _OverallCard.init(_Construction.construct.productManagement.manufactureType, _Construction);
            
        }
        private BaseConstruction usedConstruction;
        public void SetUsedConstruction(BaseConstruction constr)
        {
            usedConstruction = constr;
            _OverallCard.SetUsedConstruction(constr);

            _OverallCard.init(usedConstruction.productManagement.manufactureType, _Construction);
        }

        /// <summary>
        /// Polls values every frame from the real ConstructionObject, not the previewed construct.
        /// </summary>
        private void Update()
        {
            _OverallCard.updateValuesFrom(_Construction);
        }

    }
}
