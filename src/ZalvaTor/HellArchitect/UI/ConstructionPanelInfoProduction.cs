/*
 * Shows a production building's overall card for one ConstructionObject. Initialize stores the
 * object and sets the card up from the production type, and Update then pushes the object's live
 * values to the card every frame. Initialize must run before the first Update, because Update
 * reads the stored object.
 */
using TMPro;
using UnityEngine;

namespace ZalvaTor.HellArchitect.UI
{
    public class ConstructionPanelInfoProduction : MonoBehaviour {
        private ConstructionObject _Construction;
        [SerializeField] private BaseConstructionPanelOverallCardBase _OverallCard;
        public BaseConstructionPanelOverallCardBase OverallCard { get { return _OverallCard; } }
        private BaseConstruction usedConstruction;
        public void Initialize(ConstructionObject construction) {
            _Construction = construction;
            SetUsedConstruction(construction.construct);
            _OverallCard.SetUsedConstruction(construction.construct);
            _OverallCard.init(_Construction.construct.productManagement.productionType, _Construction);
        }
        public void SetUsedConstruction(BaseConstruction constr) {
            usedConstruction = constr;
            _OverallCard.SetUsedConstruction(constr);
            // The type comes from the construction passed in, but the card is still bound to the
            // stored ConstructionObject, so Initialize must have run first.
            _OverallCard.init(usedConstruction.productManagement.productionType, _Construction);
        }


        void Update() {
            _OverallCard.updateValuesFrom(_Construction);
        }
    }
}
