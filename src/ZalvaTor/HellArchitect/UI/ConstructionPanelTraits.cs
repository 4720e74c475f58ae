/*
 * Shows a building's traits as icons with localized names and a hover tooltip. Initialize and
 * SetUsedConstruction both run updateVisual. updateVisual hides every icon, caches the
 * construction's buildingTraits for the hover handler, then fills the icon and label for each
 * non-null trait. Each trait's localized name is bound to the label at the same index.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ZalvaTor.HellArchitect.UI
{
    public class ConstructionPanelTraits : MonoBehaviour
    {
        [SerializeField] private Image[] _IconsRenderers;
        [SerializeField] private TextMeshProUGUI[] _Labels;

        private ObjectLocalizedText[] _Loc;

        public Image[] IconsRenderers => _IconsRenderers;
        public TextMeshProUGUI[] Labels => _Labels;

        private ConstructionObject _Construction;

        private BaseConstruction usedConstruction;

        CharacterSubTrait[] traitsCached = new CharacterSubTrait[3];

        [SerializeField] OnHoverTipWindow tipWindow;

        public void SetUsedConstruction(BaseConstruction constr)
        {
            usedConstruction = constr;

            updateVisual();
        }

        public void Initialize(ConstructionObject construction)
        {
            _Construction = construction;
            SetUsedConstruction(construction.construct);
            updateVisual();
        }

        private void updateVisual()
        {

            // This array is recreated on every redraw and sized to the labels; entries for hidden
            // slots stay null.
            _Loc = new ObjectLocalizedText[_Labels.Length];
            for (int i = 0; i < _IconsRenderers.Length; i++)
            {
                _IconsRenderers[i].gameObject.SetActive(false);
            }
            var traits = usedConstruction.buildingTraits;
            traitsCached = traits;
            if (traits != null)
            {
                // Traits beyond the icon count are not shown; for example, 5 traits with 3 icons
                // show only the first three. _Labels must be at least this long.
                int cn = Mathf.Min(traits.Length, _IconsRenderers.Length);
                for (int i = 0; i < cn; i++)
                {
                    if (traits[i] != null)
                    {
                        _IconsRenderers[i].gameObject.SetActive(true);
                        _IconsRenderers[i].sprite = traits[i].traitImage;
                        _Loc[i] = traits[i].traitNameText;
                        _Loc[i].optionalTextContainer = _Labels[i];
                        _Loc[i].updateText();
                        _Loc[i].registerEventStandalone();

                    }
                }
            }
        }

        public void onTortureTrraitHover(Vector2 p, int index)
        {
            // Reads the cache set in updateVisual; the index must be below its length and point at
            // a non-null trait.
            var eff = traitsCached[index];
            string title = eff.traitNameText.getText();
            string text = eff.traitDescText.getText();
            tipWindow.showStandardTipWindow(p - tipWindow.getPercOffset(-0.02f, -0.02f), title, text);
        }
        public void onEndHover()
        {
            tipWindow.gameObject.SetActive(false);
        }
    }
}
