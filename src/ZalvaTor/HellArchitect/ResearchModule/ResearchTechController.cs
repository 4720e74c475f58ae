/*
 * Unity component that owns the research tech tree of the current scenario and opens its panel.
 * init builds a ResearchTechManager from the scenario's researchTechTree, applies pending save
 * data once, builds the panel graph and subscribes to map selection. onUpdate then advances the
 * nodes each tick, with the time scaled by devilsMultiplier. When the scenario has no tree, the
 * manager stays null and the query methods fall back to defaults: everything counts as developed
 * and researched, and nothing counts as locked. The panel opens only when a tree exists and either
 * blueprint ID 10 is absent or a constructed research building exists.
 */
using UnityEngine;
using ZalvaTor;
using ZalvaTor.HellArchitect.Data.Research;
using ZalvaTor.HellArchitect.Hell.UI.Research;
using UnityEngine.UI;

namespace ZalvaTor.HellArchitect.ResearchModule
{
    public class ResearchTechController : BaseObject
    {
        [SerializeField] private ResearchTechPanel researchTechPanel;
        [HideInInspector]
        public BaseNodeGraphData GraphData;
        [SerializeField]
        private OverlayUI OverlayUI;
        public ResearchTechManager ResearchManager;

        public Toggle researchToggle;
        private bool isActivePanel;
        /// <summary>
        /// Scales research time. With a value of 2, a 0.5 s frame advances the nodes by 1 s.
        /// </summary>
        public float devilsMultiplier { get; set; } = 1;

        public void TogglePanel()
        {
            if (PanelShowCondision())
            {
                researchTechPanel.Toggle();
            }
        }

        public void changeToggleValue(bool isActive)
        {
            if(isActive == true)
            {
                OverlayUI.SetResearchButtonOn();
            }
            else
            {
                OverlayUI.SetResearchButtonOff();
            }
        }

        public delegate void ResearchEvent(ScriptableObject nodeObject);

        public event ResearchEvent techUpdate;

        public override void init()
        {
            var currentScenario = GlobalDataContainer.It.scenarioController.currentScenario;
            GraphData = GlobalDataContainer.It.scenarioController.currentScenario.researchTechTree;

            // With no tree the manager stays null, and methods that use it must tolerate that;
            // each of them checks for it.
            if (!GraphData)
            {
                Debug.LogWarning("Missing researchTechTree graph data in scenario: " + currentScenario.name);
                return;
            }
            ResearchManager = new ResearchTechManager(GraphData);


            // Save data is applied once and then replaced with an empty array, so a later init
            // does not apply it again.
            if (saveData?.Length > 0)
            {
                ResearchManager.UpdateNodesFromSave(saveData);
                saveData = new ResearchNode_Save[0];
            }

            researchTechPanel.CreateGraph(ResearchManager.NodeObjects);
            GlobalDataContainer.It.MapInteractionController.selection.OnSelectionChanged += OnMapSelection;
        }

        /// <summary>
        /// internal, so only code in the same assembly can fill it before init reads it.
        /// </summary>
        internal ResearchNode_Save[] saveData = new ResearchNode_Save[0];

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (ResearchManager != null)
            {
                ResearchManager.OnDestroy();
            }
        }
        public bool IsAllTechResearched()
        {
            return ResearchManager == null || ResearchManager.IsAllResearched();
        }
        /// <summary>
        /// Clicking a research building on the map opens the panel, but only under the same
        /// conditions as the other panel entry points.
        /// </summary>
        private void OnMapSelection(GameObjectInfo goInfo)
        {
            if (!PanelShowCondision())
            {
                return;
            }

            // A null selection, or a selection that is not a building, stops here.
            var building = goInfo?.getBuilding();
            if(building == null)
            {
                return;
            }

            if (building.construct.role != BaseConstruction.BuildingRole.RESEARCH)
            {
                return;
            }
            researchTechPanel.TurnOn();
        }

        public override void onUpdate(float delta)
        {
            float scalledDelta = delta * devilsMultiplier; 
            ResearchManager?.UpdateNodes(scalledDelta);
        }

        public bool IsTechDeveloped(ScriptableObject construction)
        {
            return ResearchManager == null || ResearchManager.IsDeveloped(construction);
        }

        public bool IsAvailable()
        {
            // Because of the null-conditional operator, a missing scenario also counts as
            // unavailable.
            return GlobalDataContainer.It.scenarioController.currentScenario?.researchTechTree != null;
        }

        public void ShowPanel(ScriptableObject techObject)
        {
            if (PanelShowCondision())
            {
                researchTechPanel.TurnOn(techObject);
            }
        }

        /// <summary>
        /// When there is no blueprint with ID 10, the panel is always allowed; when that blueprint
        /// exists, at least one constructed research building is required.
        /// </summary>
        private bool PanelShowCondision()
        {
            if (!IsAvailable())
            {
                return false;
            }

            ConstructionsManager constrMgr = GlobalDataContainer.It.constrMgr;
            if (!HasWhiteBoardInBlueprints(constrMgr))
            {
                return true;
            }

            if (IsAnyResearchOnMap(constrMgr))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// One non-null, constructed entry is enough; unconstructed research buildings do not
        /// count.
        /// </summary>
        public static bool IsAnyResearchOnMap(ConstructionsManager constrMgr)
        {
            var researchModules = constrMgr.getConstructionByRole(BaseConstruction.BuildingRole.RESEARCH);
            foreach (var module in researchModules)
            {
                if (module != null && module.isConstructed())
                {
                    return true;
                }
            }
            return false;
        }

        private static bool HasWhiteBoardInBlueprints(ConstructionsManager constrMgr)
        {
            return constrMgr != null && constrMgr.constructionsBlueprints != null && constrMgr.constructionsBlueprints.getConstructionByID(10) != null;
        }

        protected virtual void OnTechUpdate(ScriptableObject techObject)
        {
            techUpdate?.Invoke(techObject);
        }

        /// <summary>
        /// Without a manager nothing is locked, just as IsTechDeveloped treats everything as
        /// developed in that case.
        /// </summary>
        public bool IsLocked(ScriptableObject so)
        {
            return ResearchManager != null && ResearchManager.IsLocked(so);
        }
    }
}
