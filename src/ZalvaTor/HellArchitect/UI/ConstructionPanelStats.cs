/*
 * Fills a row of effect icons that show how a building changes characters' needs over one work
 * cycle, with a direction arrow and a tooltip on hover. Initialize and SetUsedConstruction pick
 * the effect list for the building role through GetEffects. They pass it to SetEffects, which
 * caches it for the hover handlers and redraws the icons, numbers and arrows. The cached array
 * shares indexes with the icon, arrow and label arrays, so a hover index from the UI maps straight
 * to an effect.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ZalvaTor.HellArchitect.UI
{
    public class ConstructionPanelStats : MonoBehaviour
    {
        [SerializeField] private Image[] _IconRenderers;
        [SerializeField] private Image[] _ArrowRenderers;
        [SerializeField] private TextMeshProUGUI[] _ValueLabels;
        [SerializeField] private Image[] _ValueLabelsBackgrounds;
        [SerializeField] private Sprite _ArrowRed;
        [SerializeField] private Sprite _ArrowGreen;

        [SerializeField] private Vector3 scaleWhenFewerthan4elemets = new Vector3(1.25f, 1.25f, 1.25f);

        public ConstructionPanelUniversalData data;

        public Image[] IconRenderers => _IconRenderers;
        public Image[] ArrowRenderers => _ArrowRenderers;
        public TextMeshProUGUI[] ValueLabels => _ValueLabels;
        public Sprite ArrowRed => _ArrowRed;
        public Sprite ArrowGreen => _ArrowGreen;
        public Image[] ValueLabelsBackgrounds => _ValueLabelsBackgrounds;

        private ConstructionObject _Construction;

        private BaseConstruction usedConstruction;

        private EffectOnCharAction[] effectsCached;

        [SerializeField] OnHoverTipWindow tipWindow;

        #region inits

        public void Initialize(ConstructionObject construction)
        {
            _Construction = construction;
            SetUsedConstruction(construction.construct);
            SetEffects(GetEffects(usedConstruction));
        }

        /// <summary>
        /// Returns null for roles without a case, such as OVEN; SetEffects then leaves every icon
        /// hidden.
        /// </summary>
        private EffectOnCharAction[] GetEffects(BaseConstruction construction)
        {
            switch (construction.role)
            {
                case BaseConstruction.BuildingRole.PRODUCTION:
                    return construction.productManagement.productionType.GetEffectsOnCharacters();
                case BaseConstruction.BuildingRole.PROVIDE:
                    return construction.productManagement.provideType.GetEffectsOnCharacters();
                case BaseConstruction.BuildingRole.PRODUCTION_PROVIDE:
                    return construction.productManagement.productionProvideType.GetEffectsOnCharacters();
                case BaseConstruction.BuildingRole.MANUFACTURE:
                    return construction.productManagement.manufactureType.GetEffectsOnCharacters();
                case BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE:
                    return construction.productManagement.manufactureProvideType.GetEffectsOnCharacters();
                case BaseConstruction.BuildingRole.TORTURE:
                    return construction.productManagement.tortureType.GetEffectsOnCharacters();
            }

            return null;
        }


        #endregion

        public void SetEffects(EffectOnCharAction[] effects)
        {
            effectsCached = effects;
            // Every icon is hidden first, so slots beyond the new list and slots for null entries
            // stay off.
            for (int i = 0; i < _IconRenderers.Length; i++)
            {
                _IconRenderers[i].gameObject.SetActive(false);
            }

            if (effects == null) return;

            // Effects are matched to UI slots by index, so the list must be no longer than
            // _IconRenderers, _ValueLabels or _ArrowRenderers.
            for (int i = 0; i < effects.Length; i++)
            {
                if (effects[i] != null)
                {
                    _IconRenderers[i].gameObject.SetActive(true);
                    _IconRenderers[i].sprite = effects[i].type.EffectIcon;
                    // The per-second value times the cycle time gives the change per cycle.
                    // Example: valuePerSec -0.5 with a cycle time of 10 gives -5, shown as 5 with
                    // the green arrow.
                    float val = effects[i].valuePerSec * usedConstruction.getCycleTime();

                    // During an active heat event, positive thirst effects are multiplied by the
                    // heat value. Example: 0.3 per second, cycle time 10 and heat value 1.5 give
                    // 4.5, shown as 4 because the cast truncates.
                    if ((GlobalDataContainer.It != null) && (GlobalDataContainer.It.hellProgressController != null)
                        && (GlobalDataContainer.It.hellProgressController.RandomEventsHeatTime > 0) && effects[i].type.needType == CharacterNeedType.THIRST && effects[i].valuePerSec > 0)
                    {
                        val *= GlobalDataContainer.It.hellProgressController.RandomEventsHeatValue;
                    }

                    // Negative values reduce a need and get the green arrow; zero and positive
                    // values get the red one.
                    bool reversed = (val < 0f);

                    _ValueLabels[i].text = ((int)Mathf.Abs(val)).ToString();
                    _ArrowRenderers[i].sprite = reversed ? _ArrowGreen : _ArrowRed;

                }
            }

            // Lists of fewer than four effects enlarge the whole panel.
            if (effects.Length < 4)
            {
                this.transform.localScale = scaleWhenFewerthan4elemets;
            }
        }

        internal void SetUsedConstruction(BaseConstruction constr)
        {
            usedConstruction = constr;
            SetEffects(GetEffects(usedConstruction));
        }
        public void onEffectHover(Vector2 p, int index)
        {
            // The index comes from the hovered icon and must point at a non-null cached effect.
            var eff = effectsCached[index];
            string title = eff.type.effectNameText.getText();
            string text = eff.type.effectDescText.getText();
            tipWindow.showStandardTipWindow(p - tipWindow.getPercOffset(-0.02f,-0.02f), title, text);
        }
        public void onEndHover()
        {
            tipWindow.gameObject.SetActive(false);
        }
    }
}
