/*
 * Shows the upgrade skill icon for a building, or hides the whole widget when the building has
 * none. Initialize and SetUsedConstruction both store the construction and call updateVisual.
 * updateVisual asks GetSkillByConstruction for the skill type and a flag, then picks the icon and
 * sets the icon's parent object and this component's own object active or inactive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZalvaTor.HellArchitect.UI
{
    public class ConstructionPanelSkill : MonoBehaviour
    {
        [SerializeField] private Image _IconRenderer;
        [SerializeField] private Sprite[] _SkillSprites;
        [SerializeField] private Sprite _SkillNone;

        private ConstructionObject _Construction;

        private BaseConstruction usedConstruction;

        public void Initialize(ConstructionObject construction)
        {
            _Construction = construction;
            SetUsedConstruction(construction.construct);
            updateVisual(usedConstruction);
        }

        private void updateVisual(BaseConstruction construction)
        {
            // The icon is reset first, so a previous building's icon does not stay when the lookup
            // returns false.
            _IconRenderer.sprite = _SkillNone;

            CharacterSkill.SkillType type;
            bool hasSkill = GetSkillByConstruction(construction, out type);

            if (hasSkill)
            {
                // The sprite array is indexed by the enum's integer value, so its order must
                // follow CharacterSkill.SkillType and cover every value that can reach this line.
                _IconRenderer.sprite = _SkillSprites[(int)type];
                _IconRenderer.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                _IconRenderer.transform.parent.gameObject.SetActive(false);
            }

            // When the flag is false, the panel has no skill section at all for that building.
            this.gameObject.SetActive(hasSkill);
        }

        public void SetUsedConstruction(BaseConstruction constr)
        {
            usedConstruction = constr;
            updateVisual(usedConstruction);
        }

        /// <summary>
        /// Reads the sub-type that matches the building role. The bool returned is that sub-type's
        /// UpgradeSkillProgress flag as stored, not a computed value. Example: a TORTURE building
        /// reads productManagement.tortureType, whose UpgradeSkillType fills the out parameter.
        /// </summary>
        private bool GetSkillByConstruction(BaseConstruction construct, out CharacterSkill.SkillType skill)
        {
            switch (construct.role)
            {
                case BaseConstruction.BuildingRole.MANUFACTURE:

                    skill = construct.productManagement.manufactureType.UpgradeSkillType;
                    return construct.productManagement.manufactureType.UpgradeSkillProgress;

                case BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE:

                    skill = construct.productManagement.manufactureProvideType.UpgradeSkillType;
                    return construct.productManagement.manufactureProvideType.UpgradeSkillProgress;

                case BaseConstruction.BuildingRole.PRODUCTION:

                    skill = construct.productManagement.productionType.UpgradeSkillType;
                    return construct.productManagement.productionType.UpgradeSkillProgress;

                case BaseConstruction.BuildingRole.PRODUCTION_PROVIDE:

                    skill = construct.productManagement.productionProvideType.UpgradeSkillType;
                    return construct.productManagement.productionProvideType.UpgradeSkillProgress;

                case BaseConstruction.BuildingRole.PROVIDE:

                    skill = construct.productManagement.provideType.UpgradeSkillType;
                    return construct.productManagement.provideType.UpgradeSkillProgress;

                case BaseConstruction.BuildingRole.TORTURE:

                    skill = construct.productManagement.tortureType.UpgradeSkillType;
                    return construct.productManagement.tortureType.UpgradeSkillProgress;

            }
            // Roles without a case, such as OVEN, end here. The out parameter must be assigned on
            // every path, and because false is returned, updateVisual does not use it.
            skill = CharacterSkill.SkillType.BARTENING;
            return false;
        }

    }
}
