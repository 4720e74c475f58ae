/*
 * Builds a construction's info card by handing one ConstructionObject to a set of sub-views, each
 * of which fills its own section of the panel. Initialize passes the construction to every
 * assigned sub-view. Missing views are skipped through null-conditional calls. For the upgrade
 * preview, the header's hover calls updateCardByUpgradeOnHover, which switches every sub-view to
 * the next-level BaseConstruction. resetCardToCurrentUpgradeHover switches them back to the real
 * construct. visualUpgradeUpdater is bound to this panel in Start and is reset or ended when the
 * panel is shown or hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using ZalvaTor.HellArchitect.UI;
using UnityEngine.Rendering;

namespace ZalvaTor.HellArchitect.UI
{
    public class ConstructionPanel : BaseCardPanel
    {
        [SerializeField] private GameObject _View;

        // #### CONTENT ####
        [SerializeField] private ConstructionPanelSinners _SinnersView;
        [SerializeField] private ConstructionPanelProduction _ProductionView;

        // #### HEADER ####
        [SerializeField] private ConstructionPanelHeader _HeaderView;

        // #### STATS ####
        [SerializeField] private ConstructionPanelStats _StatsView;
        [SerializeField] private ConstructionPanelType _TypeView;
        [SerializeField] private ConstructionPanelCycle _CycleView;

        // #### OTHER ####
        [SerializeField] private ConstructionPanelTraits _TraitsView;
        [SerializeField] private ConstructionPanelInfo _InfoView;

        // #### SKILL ####
        [SerializeField] private ConstructionPanelSkill _SkillView;
        [SerializeField] private ConstructionPanelStatus _StatusView;

        #region STATS INFO 
        [SerializeField] private ConstructionPanelInfoTorture _InfoTortureView;
        [SerializeField] private ConstructionPanelInfoProduction _InfoProductionView;
        [SerializeField] private ConstructionPanelInfoManufacture _InfoManufactureView;
        [SerializeField] private ConstructionPanelInfoProvide _InfoProvideView;
        #endregion

        /// <summary>
        /// Set only by Initialize. The hover methods read its construct to find both the real
        /// building and its next upgrade.
        /// </summary>
        private ConstructionObject _Construction;

        public ConstructionObject Construction { get { return _Construction; } }

        public GameObject View { get { return _View; } }

        public ConstructionPanelSinners SinnersView { get { return _SinnersView; } }

        public ConstructionPanelProduction ProductionView { get { return _ProductionView; } }

        public ConstructionPanelHeader HeaderView { get { return _HeaderView; } }

        public ConstructionPanelStats StatsView { get { return _StatsView; } }

        public ConstructionPanelType TypeView { get { return _TypeView; } }

        public ConstructionPanelCycle CycleView { get { return _CycleView; } }

        public ConstructionPanelTraits TraitsView { get { return _TraitsView; } }

        public ConstructionPanelInfo InfoView { get { return _InfoView; } }

        public ConstructionPanelSkill SkillView { get { return _SkillView; } }

        public ConstructionPanelStatus StatusView { get { return _StatusView; } }

        public ConstructionPanelInfoTorture InfoTortureView { get { return _InfoTortureView; } }

        public ConstructionPanelInfoProduction InfoProductionView { get { return _InfoProductionView; } }

        public ConstructionPanelInfoManufacture InfoManufactureView { get { return _InfoManufactureView; } }

        public ConstructionPanelInfoProvide InfoProvideView { get { return _InfoProvideView; } }

        /// <summary>
        /// Created as a field default and serialized. Start binds it to this panel, and the hover,
        /// show and hide paths drive it.
        /// </summary>
        [SerializeField] ConstructionPanelVisualUpgradeController visualUpgradeUpdater = new ConstructionPanelVisualUpgradeController();

        public ConstructionPanelVisualUpgradeController VisualUpgradeUpdater
        {
            get
            {
                return visualUpgradeUpdater;
            }
        }

        SpriteConstruction usedSpritConstruction;

        BaseConstruction currentChoosenConstruction;

        /// <summary>
        /// Points each present info view's overall card at the given construction. A view that is
        /// not assigned is skipped.
        /// </summary>
        void setUsedSpriteForOverall(BaseConstruction constr)
        {
            if (InfoTortureView != null)
                InfoTortureView.OverallCard.usedSpriteConstruction = constr;
            if (InfoProductionView != null)
                InfoProductionView.OverallCard.usedSpriteConstruction = constr;
            if (_InfoManufactureView != null)
                _InfoManufactureView.OverallCard.usedSpriteConstruction = constr;
            if (_InfoProvideView != null)
                _InfoProvideView.OverallCard.usedSpriteConstruction = constr;

        }

        /// <summary>
        /// Initialises each present info view's overall card with the given product type and
        /// object, skipping views that are not assigned.
        /// </summary>
        void setInit(ConstructionProduct.BaseType type, ConstructionObject obj)
        {
            if (InfoTortureView != null)
                InfoTortureView.OverallCard.init(type,obj);
            if (InfoProductionView != null)
                InfoProductionView.OverallCard.init(type,obj);
            if (_InfoManufactureView != null)
                _InfoManufactureView.OverallCard.init(type,obj);
            if (_InfoProvideView != null)
                _InfoProvideView.OverallCard.init(type,obj);
        }

        /// <summary>
        /// The updater needs the panel before Run or the reset calls can use it, so it is bound
        /// here once.
        /// </summary>
        private void Start()
        {
            visualUpgradeUpdater.init(this);
        }

        /// <summary>
        /// Previews the next level: every sub-view and the overall cards are switched to
        /// desc.upgradeBuildingOption, then the visual updater runs. The header only shows its
        /// upgrade button while that option exists, which is how this gets a next level to show.
        /// </summary>
        public void updateCardByUpgradeOnHover()
        {
            setUsedConstructionForComponents(this.Construction.construct.desc.upgradeBuildingOption);
            
            setUsedSpriteForOverall(Construction.construct.desc.upgradeBuildingOption);

            visualUpgradeUpdater.Run();
        }

        /// <summary>
        /// Changes only which BaseConstruction each view displays; the ConstructionObject given to
        /// Initialize stays the same. _InfoView is reached only here, not in Initialize.
        /// </summary>
        public void setUsedConstructionForComponents(BaseConstruction constr)
        {
            

            _SinnersView?.SetUsedConstruction(constr);
            _ProductionView?.SetUsedConstruction(constr);

            _HeaderView?.SetUsedConstruction(constr);

            _StatsView?.SetUsedConstruction(constr);
            _TypeView?.SetUsedConstruction(constr);
            _CycleView?.SetUsedConstruction(constr);

            _TraitsView?.SetUsedConstruction(constr);
            _InfoView?.SetUsedConstruction(constr);

            _SkillView?.SetUsedConstruction(constr);
            _StatusView?.SetUsedConstruction(constr);

            _InfoTortureView?.SetUsedConstruction(constr);
            _InfoProductionView?.SetUsedConstruction(constr);
            _InfoManufactureView?.SetUsedConstruction(constr);
            _InfoProvideView?.SetUsedConstruction(constr);

        }

        /// <summary>
        /// Undoes updateCardByUpgradeOnHover by pointing the views back at the real construct and
        /// ending any upgrade visual that is showing.
        /// </summary>
        public void resetCardToCurrentUpgradeHover()
        {
            setUsedConstructionForComponents(this.Construction.construct);
            visualUpgradeUpdater.EndUpgradedVisualHoverIfAlreadyShown();
        }

        /// <summary>
        /// Clears the updater's data each time the card opens, so no preview state carries over
        /// from the last building.
        /// </summary>
        public override void showPanel()
        {
            base.showPanel();
            visualUpgradeUpdater.resetData();
        }

        /// <summary>
        /// Ends a preview that is still showing so it does not outlive the hidden card.
        /// </summary>
        public override void hidePanel()
        {
            base.hidePanel();
            visualUpgradeUpdater.EndUpgradedVisualHoverIfAlreadyShown();
        }

        /// <summary>
        /// The construction must be non-null: the sub-views' Initialize methods read its construct
        /// right away. Calling this again re-reads everything, which is how LevelUpHandler
        /// refreshes the card.
        /// </summary>
        public void Initialize(ConstructionObject construction)
        {
            _Construction = construction;
            

            _SinnersView?.Initialize(_Construction);

            _HeaderView?.Initialize(_Construction);

            _TypeView?.Initialize(_Construction);
            _CycleView?.Initialize(_Construction);
            _StatsView?.Initialize(_Construction);
            _TraitsView?.Initialize(_Construction);

            _ProductionView?.Initialize(_Construction);

            _SkillView?.Initialize(_Construction);
            _StatusView?.Initialize(_Construction);

            _InfoTortureView?.Initialize(_Construction);
            _InfoProductionView?.Initialize(_Construction);
            _InfoManufactureView?.Initialize(_Construction);
            _InfoProvideView?.Initialize(_Construction);
        }

        public override void SetParams(ConstructionObject construction)
        {
            Initialize(construction);
        }

        /// <summary>
        /// Only obj is used; buildingData and resources are ignored. Because obj defaults to null,
        /// a call without it reaches Initialize with null.
        /// </summary>
        public override void SetParams(SpriteConstruction buildingData, ResourcesData resources, ConstructionObject obj = null)
        {
            Initialize(obj);
        }

        /// <summary>
        /// After an upgrade the same ConstructionObject carries a new construct, so re-initialising
        /// with it redraws every section at the new level.
        /// </summary>
        public void LevelUpHandler()
        {
            Initialize(_Construction);
        }

        /// <summary>
        /// Unlike Initialize, this does not check _HeaderView, so the header must be assigned.
        /// </summary>
        public void UpdateWorking()
        {
            _HeaderView.UpdateWorking();
        }

        /// <summary>
        /// Maps the building's role to the matching product type in its productManagement. Roles
        /// not listed, such as CRYSTALS, fall back to productionType.
        /// </summary>
        public static ConstructionProduct.BaseType getConstructionProductType(BaseConstruction obj)
        {
            switch (obj.role)
            {
                case BaseConstruction.BuildingRole.MANUFACTURE: return obj.productManagement.manufactureType;
                case BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE: return obj.productManagement.manufactureProvideType;
                case BaseConstruction.BuildingRole.PRODUCTION: return obj.productManagement.productionType;
                case BaseConstruction.BuildingRole.PRODUCTION_PROVIDE: return obj.productManagement.productionProvideType;
                case BaseConstruction.BuildingRole.PROVIDE: return obj.productManagement.provideType;
                case BaseConstruction.BuildingRole.TORTURE: return obj.productManagement.tortureType;
                    default: return obj.productManagement.productionType;
            }

        }
        ConstructionProduct.BaseType getConstructionProductType(ConstructionObject selectedBuilding)
        {
            return getConstructionProductType(selectedBuilding.construct);
        }
    }
}
