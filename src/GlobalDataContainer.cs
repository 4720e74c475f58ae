/*
 * Scene-wide service locator: one MonoBehaviour holds inspector-assigned references to data
 * assets, managers, controllers and UI, and other code reaches them through the static It
 * accessor. Awake stores the instance, and It falls back to searching the scene when the stored
 * reference is missing or destroyed. init must be called after the references are assigned, to
 * hand the map data to the pathfinding system. onDestroyExecuted lets other code react when the
 * container is destroyed.
 */
using UnityEngine;
using UnityEngine.Serialization;
using ZalvaTor;
using ZalvaTor.HellArchitect;
using ZalvaTor.HellArchitect.Difficulty;
using ZalvaTor.HellArchitect.Map;
using ZalvaTor.HellArchitect.Map.Marks;
using ZalvaTor.HellArchitect.Map.Overlays;
using ZalvaTor.HellArchitect.Map.UI;
using ZalvaTor.HellArchitect.ResearchModule;

public class GlobalDataContainer : MonoBehaviour
{
    [Header("Data")]
    public MapDataInfo mapInfo;
    public InputSystem inputSystem;

    [Tooltip("Only for testing in editor")]
    public HellSettings debugSettings;
    public HellSettings prodSettings;
    /// <summary>
    /// Always returns the production settings; debugSettings is not read by this property.
    /// </summary>
    public HellSettings mainSettings
    {
        get { return prodSettings; }
    }
    /// <summary>
    /// Localization source that the task and group text getters read through getByNameInCategory.
    /// </summary>
    public GoogleSheetDocumentLocalization gameTexts;
    public AudioSettings audioSettings;
    public LocalizationSOUpdater localizationHandler;

    [Header("Controllers && managers")]
    public MapInteractionController MapInteractionController;
    public GameActionsStatusListener actionsStatusListen; //lister of status
    public TasksController tasksController;    
    public ConstructionsManager constrMgr;
    public DevilsController DevilsManager;
    public EvilPlantController EvilPlantController;
    public BattleRoyaleController BattleRoyaleController;
    public ArtifactsController ArtifactsController;
    public ResearchTechController researchController;
    public AStarController aStarController;    
    public FeaturesFlagsController featuresFlagsController;
    public MarketController marketController;
    public HellProgressController hellProgressController;
    public BuldingsPanelOpenerController buldingsPanelOpenerController;
    public ConstructionsController constrController;
    public QTEController qteController;
    public GameTimerControler timeController;
    public TextElementsManager textAnimManager;
    public float PlayTime;
    public AudioManager audioManager;
    public CamerasManager camsMgr;
    public LockedBuildingsManager LockedBuildingsManager;
    public GameOverScreen GameOverScreen;

    [Header("Lights Changing / Adding / Removing")]
    public LightsManager LightsManager;    
    public SimLightsManager SimLightsManager;

    [Header("Character")]
    public CharactersManager charsMgr; //character manager (sim action)
    public CharacterInstancer charsInstancer;

    [Header("Scenario")]
    public ScenarioController scenarioController;
    /// <summary>
    /// An auto-property without SerializeField is not serialized, so it is filled from code in this
    /// assembly rather than in the inspector.
    /// </summary>
    public ScenarioOpeningHandler ScenarioOpeningHandler { get; internal set; }
    public ScenarioDialoguesController scenarioDialoguesController;
    public ScenarioEndPopUpController PopUpController { get; internal set; }

    [Header("Map")]
    public MapGlobalControllers map;
    public MapMarksController marksController;
    public SpecialObjectsController specialObjsController;

    [Header("Map Overlays")]
    public MapTaskPriorityController mapTaskPriorityController;    
    public DecorationsOverlaysController decorsController;
    public Lights2DController lightsController;
    public LegendsOverlay legendsOverlay;    
    public DevilsOverlayController DevilsOverlay;
    public MapTextureChanger MapTextureChanger;

    [Header("Resources")]
    [FormerlySerializedAs("resourcesUIControl")]
    public ResourcesController resourcesControl;
    public ResourceMapCellData resourceCoal;
    public ResourceMapCellData resourceSoil;
    public ResourceMapCellData resourceMetal;
    public ResourceMapCellData resourceBlueCrystal;
    public ResourceMapCellData resourceGreenCrystal;

    [Header("UI Constrollers")]
    public SelectedInfoPanelsController selectionPanelsCtrl;
    public TasksListUIControl taskUIControl;
    public InfoPanelsControler infoPanelCtrl;    
    public GoToLimboScreen goToLimboPanel;
    public ExecutionDonePopUp SimExecutedPanel;

    [Header("universal data")]
    public MenuUniversalData menuUniversalResData;
    public ConstructionPanelUniversalData constructionPanelUniversalData;

    [Header("Dialogue System Localization Getter")]
    [SerializeField]
    private DialogueGetterSO _getterSO;
    /// <summary>
    /// Read-only view of the private serialized field, so only the inspector assigns it.
    /// </summary>
    public DialogueGetterSO GetterSO => _getterSO;

    public DifficultyManager difficultyManager;

    [Header("Wrecking Ball Machine")]
    public WreckingBallMachine WreckingBallMachineInstance;
    public WreckingBallMachine WreckingBallMachinePrefab;

    [Header("Water Level")]        
    public WaterLevelController WaterLevelControllerInstance;
    public WaterLevelController WaterLevelControllerPrefab;

    [Header("Steam Achievments")]
    public SteamAchievmentHandler SteamAchievmentHandler;

    [Header("Execution Manager")]
    public ExecutionManager ExecutionManager;

    [Header("Notifications")]
    public NotificationsManager NotificationsManager;

    [Header("Outline Colors")]
    public Color OutlineColor;
    public Color NormalColor;

    #region Variables
    /// <summary>
    /// Static backing field for It; Awake overwrites it, so if there are two containers, the last
    /// one to wake wins.
    /// </summary>
    static GlobalDataContainer container;

    [System.Serializable]
    public class MapGlobalControllers
    {
        public MapBlockerLayer blockerLayer;
    }
    #endregion Variables

    #region Accessor
    /// <summary>
    /// metod to get link to instance of container script
    /// </summary>
    public static GlobalDataContainer It
    {
        get
        {
            //if no container script was finde
            if (!container)
                container = FindObjectOfType<GlobalDataContainer>();//find script in current scene

            return container;//return global container of current scene
        }
    }
    #endregion Accessor

    public OnHoverTipWindow TipWindow;

    public UtilityFlags UtilityFlags = new UtilityFlags();

    public MapLayersController MapLayerController;
    public MapDigger MapDigger;
    public RandomEventController RandomEventCtrl;

    #region Methods  


    protected void Awake()
    {
        // Other objects' Awake may run before this one, which is why It can also search the scene.
        container = this;//set this to container as current container
    }
    /// <summary>
    /// initialization of container
    /// </summary>
    public void init()
    {
        // Throws if aStarController or its system is unassigned, so call this only after the scene
        // references are in place.
        aStarController.system.usedMap = mapInfo;              
    }

    /// <summary>
    /// Starts as an empty delegate so += works at once; the null check in OnDestroy covers it being
    /// reassigned to null.
    /// </summary>
    public System.Action onDestroyExecuted = () => { };

    void OnDestroy()
    {
        if (onDestroyExecuted != null)
            onDestroyExecuted();       
    }


    #endregion Methods
}
