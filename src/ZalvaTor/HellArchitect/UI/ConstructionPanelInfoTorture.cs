/*
 * Drives the info panel of a torture building. The overall card is set up with the torture type
 * and refreshed from the ConstructionObject. One specific construction ID swaps the card for a
 * text label that shows a formula. Update throttles both refreshes to once per whole second of
 * game time.
 */
using TMPro;
using UnityEngine;

namespace ZalvaTor.HellArchitect.UI
{
    public class ConstructionPanelInfoTorture : MonoBehaviour {
        private ConstructionObject _Construction;
        [SerializeField] private BaseConstructionPanelOverallCardBase _OverallCard;
        public BaseConstructionPanelOverallCardBase OverallCard { get { return _OverallCard; } }
        [SerializeField] private ObjectLocalizedText _BaseText;
        public TextMeshProUGUI bigMommaLabel;
        public GameObject overall;
        private BaseConstruction usedConstruction;

        public void Initialize(ConstructionObject construction) {
            _Construction = construction;
            SetUsedConstruction(construction.construct);
            _OverallCard.SetUsedConstruction(construction.construct);
            _OverallCard.init(_Construction.construct.productManagement.tortureType, _Construction);

            UpdateBigMomma();
        }

        public void SetUsedConstruction(BaseConstruction constr) {
            usedConstruction = constr;
            _OverallCard.SetUsedConstruction(constr);
            _OverallCard.init(usedConstruction.productManagement.tortureType, _Construction);
        }



        /// <summary>
        /// For that one construction ID, shows the formula label and hides the overall card. Any
        /// other ID restores the card and hides the label. The active checks skip SetActive when
        /// the object is already in the wanted state.
        /// </summary>
        private void UpdateBigMomma() {
            if (_Construction.construct.constructionID == 1113) {
                if (!bigMommaLabel.isActiveAndEnabled) {
                    bigMommaLabel.gameObject.SetActive(true);
                }
                if (overall.activeInHierarchy) {
                    overall.gameObject.SetActive(false);
                }

                int open, close, pretortureVal, tortured;
                // Fills four values through out parameters. Only pretortureVal and close are
                // shown.
                _Construction.construct.productManagement.GetTortureBigMommaValues(_Construction, out open, out close, out pretortureVal, out tortured);

                string text = "";
                // A zero multiplier is coloured red with rich-text tags. For example,
                // pretortureVal 3 and close 2 gives "2 + (3 * 2) = 8", while close 0 gives "2 + (3
                // * <color=red>0</color>) = 2".
                if (close == 0) {
                    text = "2 + (" + pretortureVal + " * <color=red>" + close + "</color>) = " + (2 + close * pretortureVal);
                } else {
                    text = "2 + (" + pretortureVal + " * " + close + ") = " + (2 + close * pretortureVal);
                }

                bigMommaLabel.text = text;

            } else {
                if (bigMommaLabel.isActiveAndEnabled) {
                    bigMommaLabel.gameObject.SetActive(false);
                }
                if (!overall.activeInHierarchy) {
                    overall.gameObject.SetActive(true);
                }
            }
        }



        /// <summary>
        /// The whole-second value of Time.time at the last refresh. It starts at 0, so nothing is
        /// refreshed here until Time.time reaches 1; Initialize has already drawn the label once.
        /// </summary>
        private int _LastTime = 0;
        void Update() {
            // Truncating means 4.2 and 4.9 both become 4, so only the first frame in each second
            // refreshes the card and label.
            int currTime = (int)Time.time;
            if (currTime != _LastTime) {
                _LastTime = currTime;
                _OverallCard.updateValuesFrom(_Construction);
                UpdateBigMomma();
            }
        }
    }
}
