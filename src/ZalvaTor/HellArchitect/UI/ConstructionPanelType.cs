/*
 * Shows a building's role as an icon and a localized role label. Initialize and
 * SetUsedConstruction both run updateVisual. updateVisual maps the used construction's role to a
 * sprite and to one of the serialized localized texts, refreshes that text and registers it, then
 * does the same for the fixed traits label. The two mappings are separate switches, so a role
 * listed in only one of them gets a label without an icon, or an icon without a label.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ZalvaTor.HellArchitect.UI
{
    public class ConstructionPanelType : MonoBehaviour
    {
        [SerializeField] private Image _IconRenderer;
        [SerializeField] private TextMeshProUGUI _Label;
        [SerializeField] private Sprite _ManufactureSprite;
        [SerializeField] private Sprite _ProvideSprite;
        [SerializeField] private Sprite _TortureSprite;
        [SerializeField] private Sprite _ProductionSprite;
        [SerializeField] private Sprite _OvenSprite;
        [Header("loc")]
        [SerializeField] private ObjectLocalizedText _ManufactureLabelLoc;
        [SerializeField] private ObjectLocalizedText _ManufactureProvideLabelLoc;
        [SerializeField] private ObjectLocalizedText _ProvideLabelLoc;
        [SerializeField] private ObjectLocalizedText _ProductionProvideLabelLoc;
        [SerializeField] private ObjectLocalizedText _TortureLabelLoc;
        [SerializeField] private ObjectLocalizedText _ProductionLabelLoc;
        [SerializeField] private ObjectLocalizedText _TraitsLabelLoc;
        [SerializeField] private ObjectLocalizedText _OvenLabelLoc;

        private ConstructionObject _Construction;

        private BaseConstruction usedConstruction;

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

            // A role with no case here yields a null sprite.
            _IconRenderer.sprite = GetIconByConstruction(usedConstruction);
            // This is null for a role with no case; the null-conditional calls below then skip the
            // label.
            var loct = GetLocText(usedConstruction);
            loct?.updateText();
            loct?.registerEventStandalone();
            // The traits label is refreshed on every call, whatever the role.
            _TraitsLabelLoc?.registerEventStandalone();
            _TraitsLabelLoc?.updateText();
        }

        /// <summary>
        /// Each of the seven listed roles has its own label; any other role returns null.
        /// </summary>
        private ObjectLocalizedText GetLocText(BaseConstruction construct)
        {
            switch (construct.role)
            {
                case BaseConstruction.BuildingRole.MANUFACTURE:
                    return _ManufactureLabelLoc;
                case BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE:
                    return _ManufactureProvideLabelLoc;
                case BaseConstruction.BuildingRole.PRODUCTION:
                    return _ProductionLabelLoc;
                case BaseConstruction.BuildingRole.PRODUCTION_PROVIDE:
                    return _ProductionProvideLabelLoc;
                case BaseConstruction.BuildingRole.PROVIDE:
                    return _ProvideLabelLoc;
                case BaseConstruction.BuildingRole.TORTURE:
                    return _TortureLabelLoc;
                case BaseConstruction.BuildingRole.OVEN:
                    return _OvenLabelLoc;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Three roles, MANUFACTURE_PROVIDE, PRODUCTION_PROVIDE and PROVIDE, share _ProvideSprite,
        /// while their labels stay distinct. Example: a MANUFACTURE_PROVIDE building shows the
        /// provide icon with the manufacture-provide label.
        /// </summary>
        private Sprite GetIconByConstruction(BaseConstruction construct)
        {
            switch (construct.role)
            {
                case BaseConstruction.BuildingRole.MANUFACTURE:
                    return _ManufactureSprite;
                case BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE:
                    return _ProvideSprite;
                case BaseConstruction.BuildingRole.PRODUCTION:
                    return _ProductionSprite;
                case BaseConstruction.BuildingRole.PRODUCTION_PROVIDE:
                    return _ProvideSprite;
                case BaseConstruction.BuildingRole.PROVIDE:
                    return _ProvideSprite;
                case BaseConstruction.BuildingRole.TORTURE:
                    return _TortureSprite;
                case BaseConstruction.BuildingRole.OVEN:
                    return _OvenSprite;
            }

            return null;
        }
    }
}
