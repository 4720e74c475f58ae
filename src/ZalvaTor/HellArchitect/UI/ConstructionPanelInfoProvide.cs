/*
 * Shows the overall card for a building whose role provides something. The card is set up with the
 * provide, production-provide or manufacture-provide type that matches the role. Initialize stores
 * the ConstructionObject and routes through SetUsedConstruction into handleOverallCardInit. Update
 * then pushes the object's values to the card every frame, so Initialize must come first.
 */
using UnityEngine;

namespace ZalvaTor.HellArchitect.UI
{
    public class ConstructionPanelInfoProvide : MonoBehaviour {
        private ConstructionObject _Construction;
        [SerializeField] private BaseConstructionPanelOverallCardBase _OverallCard;
        public BaseConstructionPanelOverallCardBase OverallCard { get { return _OverallCard; } }
        private BaseConstruction usedConstruction;
        public void Initialize(ConstructionObject construction) {
            _Construction = construction;
            SetUsedConstruction(construction.construct);
            _OverallCard.SetUsedConstruction(construction.construct);
            // This is the second time the card is set up during Initialize, since
            // SetUsedConstruction already called handleOverallCardInit once.
            handleOverallCardInit(usedConstruction);
        }

        /// <summary>
        /// The role is read from the argument but the type is read from usedConstruction; every
        /// caller passes usedConstruction, so the two agree.
        /// </summary>
        public void handleOverallCardInit(BaseConstruction construct) {
            // A role other than these three leaves the card without any init call.
            if (construct.role == BaseConstruction.BuildingRole.PROVIDE) {
                _OverallCard.init(usedConstruction.productManagement.provideType, _Construction);
            } else if (construct.role == BaseConstruction.BuildingRole.PRODUCTION_PROVIDE) {
                _OverallCard.init(usedConstruction.productManagement.productionProvideType, _Construction);
            } else if (construct.role == BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE) {
                _OverallCard.init(usedConstruction.productManagement.manufactureProvideType, _Construction);
            }
        }
        public void SetUsedConstruction(BaseConstruction constr) {
            usedConstruction = constr;
            _OverallCard.SetUsedConstruction(constr);
            handleOverallCardInit(usedConstruction);
        }


        void Update() {
            _OverallCard.updateValuesFrom(_Construction);
        }
    }
}
