/*
 * Saves and restores a whole game session as one BinaryFormatter-serialized GameData object.
 * computeGameSettings reads PlayerPrefs and the shared settings to choose between loading a save
 * and starting a new game. When loading, it deserializes the file early, so scenario, difficulty
 * and cosmetic choices are known before init runs. init then calls processLoadData, which writes
 * the save back into the map grid, resources, buildings, characters, marks and many controllers
 * reached through GlobalDataContainer.It; buildings come before characters, and characters before
 * slots, tasks and marks. saveGame runs the mirror path: prepareSaveData rebuilds data from the
 * same controllers and the result is written to disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using ZalvaTor.HellArchitect.Difficulty;
using ZalvaTor.HellArchitect.Map.Marks;
using ZalvaTor.HellArchitect.Map.UI;
using ZalvaTor.HellArchitect.ResearchModule;

/// <summary>
/// init reads loadOnStart and forceNewGame as computeGameSettings left them, so computeGameSettings
/// has to run first for a load to happen.
/// </summary>
public class SaveLoadSystem : BaseObject {
    /// <summary>
    /// Set by computeGameSettings from the LoadGame PlayerPref, and set back to false if the save
    /// file cannot be read; init restores a save only while this is true.
    /// </summary>
    public bool loadOnStart;

    /// <summary>
    /// Overwritten in computeGameSettings by forceNewGameOnStart from the shared settings; when
    /// true it wins over loadOnStart in both computeGameSettings and init.
    /// </summary>
    public bool forceNewGame = true;

    [Header("Data Input")]

    public ResourcesController resources;

    public CharactersManager charsManager;

    public ConstructionsManager constrManager;

    /// <summary>
    /// Replaced at the end of computeGameSettings with the chosen scenario's available buildings;
    /// construction IDs in saved BUILD, DECONSTRUCT and USE commands and marks are resolved against
    /// it.
    /// </summary>
    public ConstructionsHolder constructions;

    public ResearchTechController researchController;

    public Cookies_UI_Panel cookies_UI_Panel;

    [Header("Add Control")]

    public CharacterInstancer charsInstancer;

    /// <summary>
    /// grounds and decors are lookup tables searched by typeID when grid cells are restored; an ID
    /// with no entry restores as null.
    /// </summary>
    [Header("Data process")]

    public GroundType[] grounds;

    public DecorationType[] decors;

    /// <summary>
    /// prepareSaveData sets its MapName and then stores this same object as data.saveInfoData; its
    /// path is the file target when loadSavesFromPrefs is off.
    /// </summary>
    public SaveInfoData saveInfoDataToSave;

    /// <summary>
    /// Holds the most recent save: loadGame replaces it with the deserialized file, prepareSaveData
    /// replaces it with a fresh snapshot, and processLoadData reads only from it.
    /// </summary>
    public GameData data;

    /// <summary>
    /// Base file name under persistentDataPath; init resets it to empty before restoring, so a name
    /// for a later save comes from setSaveName.
    /// </summary>
    public string saveName;

    /// <summary>
    /// loadGame refreshes it from JSON and prefers its saveDataToLoad path over the name-based
    /// path.
    /// </summary>
    public NewSaveValidator saveValidator = new NewSaveValidator();

    /// <summary>
    /// Supplies the MapGrid whose cells are written on save and overwritten on load, matched index
    /// for index.
    /// </summary>
    [HideInInspector]
    public MapDataInfo mapData;

    /// <summary>
    /// Static so that other code can see a restore is in progress; processLoadData sets it at its
    /// start and clears it at its end.
    /// </summary>
    public static bool LoadingNow = false;

    /// <summary>
    /// Example: LoadGame=1, LoadGameName "slot" and forceNewGameOnStart false make loadGame read
    /// the file, and the scenario name, character cap, difficulty, hats and masks then come from
    /// it. If the file cannot be read, loadOnStart drops to false so init does not restore. For a
    /// new game, unless getGameTypeFromThis is set, scenario, tutorial flag and difficulty come
    /// from PlayerPrefs, with defaults Tutorial, off and 0.
    /// </summary>
    public virtual void computeGameSettings()
    {
        // A missing LoadGame key means a new game; LoadGameName is only read when the key exists.
        if (PlayerPrefs.HasKey("LoadGame"))
        {
            loadOnStart = PlayerPrefs.GetInt("LoadGame") == 1;
            saveName = PlayerPrefs.GetString("LoadGameName");
        }
        else
        {
            loadOnStart = false;
        }

        HellSettings hellSettings = GlobalDataContainer.It.mainSettings;
        // A fresh flags controller is created on every call and before any load, so the
        // featuresFlagsController.Load in processLoadData fills this instance.
        GlobalDataContainer.It.featuresFlagsController = new FeaturesFlagsController();
        forceNewGame = hellSettings.forceNewGameOnStart;
        if (loadOnStart && !forceNewGame)
        {
            hellSettings.loadedGame = true;
            if (loadGame())
            {
                HellSettings hellSettingsInfo = GlobalDataContainer.It.mainSettings;
                hellSettingsInfo.scenarioName = this.data.saveInfo.scenarioName;
                // maxCharacters is derived from the saved scenario's config rather than stored in
                // the save.
                hellSettingsInfo.maxCharacters = ScenarioConfig.Get(hellSettingsInfo.scenarioName).maxCharactersCount;

                GlobalDataContainer.It.constrMgr.updateConstructionsBlueprints();
                // The saved int is cast back to DifficultyName; prepareSaveData wrote it as
                // (int)ActiveName.
                GlobalDataContainer.It.difficultyManager.ActiveName = (DifficultyName)this.data.saveInfo.difficulty;
                GlobalDataContainer.It.charsMgr.hatsTriggered = this.data.saveInfo.hatsOn;
                GlobalDataContainer.It.charsMgr.masksTriggered = this.data.saveInfo.MasksOn;
                GlobalDataContainer.It.charsMgr.SetCharactersMasks(this.data.saveInfo.MaskID);
                GlobalDataContainer.It.charsMgr.SetCharacterHats(this.data.saveInfo.HatID);
            }
            else
            {
                this.loadOnStart = false;
                hellSettings.loadedGame = false;
            }
        }
        else
        {
            hellSettings.loadedGame = false;
            if (!hellSettings.getGameTypeFromThis)
            {
                // New-game defaults: scenario Tutorial, tutorial off (0) and difficulty value 0
                // when the keys are absent.
                hellSettings.scenarioName = PlayerPrefs.GetString("ScenarioName", "Tutorial");
                hellSettings.showTutorial = PlayerPrefs.GetInt("ShowTutorial", 0) == 1;
                GlobalDataContainer.It.difficultyManager.ActiveName = (DifficultyName)PlayerPrefs.GetInt("Difficulty", 0);
            }
        }

        // Runs in both branches, so constructions matches the scenario chosen above, whether it
        // came from the save or from PlayerPrefs.
        constructions = ScenarioConfig.Get(hellSettings.scenarioName).availableBuildings;
    }

    /// <summary>
    /// The restore runs only when computeGameSettings left loadOnStart true and forceNewGame false;
    /// by then data already holds the deserialized save.
    /// </summary>
    public override void init() {
        Physics2D.autoSimulation = true;

        base.init();

        // Cleared before restoring even though loadGame already used it; the loaded name stays in
        // the CurrentLastSave PlayerPref.
        saveName = "";
        if (loadOnStart && !forceNewGame) processLoadData();
    }

    public void setSaveName(string newSaveName) {
        saveName = newSaveName;
    }

    /// <summary>
    /// prepareSaveData and determineSavePathName run outside the try, so their exceptions
    /// propagate. Failures while opening or serializing are logged and swallowed so the game keeps
    /// running. FileMode.Create truncates an existing file of that name.
    /// </summary>
    public virtual void saveGame()
    {
        prepareSaveData();
        string save_path = determineSavePathName();

        try
        {
            using (Stream stream = File.Open(save_path, FileMode.Create))
            {
                BinaryFormatter bformatter = new BinaryFormatter();
                bformatter.Serialize(stream, this.data);
                stream.Close();

                // Stores the bare save name, not the path, and only after Serialize has returned.
                PlayerPrefs.SetString("CurrentLastSave", this.saveName);
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// With loadSavesFromPrefs on, the name "slot1" gives persistentDataPath + "/slot1.save".
    /// Otherwise the path stored in data.saveInfoData is used, so prepareSaveData must have run
    /// first.
    /// </summary>
    string determineSavePathName()
    {
        if (GlobalDataContainer.It.mainSettings.loadSavesFromPrefs)
            return Application.persistentDataPath + "/" + this.saveName + ".save";

        return this.data.saveInfoData.path;
    }

    /// <summary>
    /// Public entry to the private restore, for callers that fill data outside init.
    /// </summary>
    public void processLoadedData() {
        processLoadData();
    }

    /// <summary>
    /// A non-empty saveDataToLoad.path from the validator's JSON wins; otherwise the name-based
    /// path is used. SaveTypesBinder is attached before Deserialize so type lookup goes through it.
    /// Any failure (missing file, unreadable data, or a root that is not GameData) returns false
    /// before data is assigned, so data keeps its previous value.
    /// </summary>
    public virtual bool loadGame() {
        string path = "";

        saveValidator.updateFromJSON();
        // A null saveDataToLoad or an empty path falls back to persistentDataPath/saveName.save.
        if (saveValidator.data.saveDataToLoad != null &&
           saveValidator.data.saveDataToLoad.path.Length > 0)
        {
            path = saveValidator.data.saveDataToLoad.path;
        }
        else
        {
            path = Application.persistentDataPath + "/" + this.saveName + ".save";
        }

        Debug.Log("Path: " + path);

        try
        {
            using (Stream stream = File.Open(path, FileMode.Open))
            {
                BinaryFormatter bformatter = new BinaryFormatter();
                bformatter.Binder = new SaveTypesBinder();

                this.data = (GameData)bformatter.Deserialize(stream);
                PlayerPrefs.SetString("CurrentLastSave", this.saveName);

                stream.Close();
                return true;
            }
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Linear search in which the first typeID match wins and an unknown ID yields null. Both the
    /// ground and the resource layer of a cell are resolved through this table.
    /// </summary>
    GroundType getGroundType(int id) {
        for (int i = 0; i < grounds.Length; i++) {
            if (grounds[i].typeID == id)
                return grounds[i];
        }

        return null;
    }

    /// <summary>
    /// Same search over decors; an unknown decoration ID leaves the cell with a null decoType.
    /// </summary>
    DecorationType getDecoType(int id) {
        for (int i = 0; i < decors.Length; i++) {
            if (decors[i].typeID == id)
                return decors[i];
        }

        return null;
    }

    /// <summary>
    /// The grid is written before the pathfinding controller is initialised, and buildings are
    /// placed before characters, so character commands and return targets can find them by
    /// position. Slots, use tasks and free marks come after the characters. Cells are matched to
    /// the live grid by index only, so the saved grid needs the same cell count and order as the
    /// current map.
    /// </summary>
    void processLoadData()
    {
        LoadingNow = true;
        GroundCellHolder_Save cell = null;
        MapGrid grid = mapData.map;

        for (int i = 0; i < this.data.grid.Length; i++)
        {
            cell = this.data.grid[i];
            GroundCellHolder mapCell = grid.grid[i];

            mapCell.groundType = getGroundType(cell.groundType);
            // The resource layer uses the grounds table too, with the amount kept separately in
            // resourceValue.
            mapCell.resource = getGroundType(cell.resource);
            mapCell.resourceValue = cell.resourceValue;
            mapCell.decoType = getDecoType(cell.decorationType);
            mapCell.digged = cell.digged;
            mapCell.walkable = cell.walkable;
            mapCell.artifact = cell.artifact;
            mapCell.isDirtByPlayer = cell.isDirtByPlayer;
            mapCell.digPoints = cell.digPoints;
            mapCell.constructionInfo = cell.constructionInfo;
            mapCell.evilPlant = cell.evilPlant;
            mapCell.evilPlantRot = cell.evilPlantRot;
            mapCell.evilPlantType = cell.evilPlantType;
            // Lock state is not saved, so every restored cell starts unlocked.
            mapCell.locked = false;
            mapCell._rotation = cell.rotation;
        }

        // The chosen random-event option is applied before the scenario is loaded from its
        // serialized data.
        if (GlobalDataContainer.It.RandomEventCtrl != null)
            GlobalDataContainer.It.RandomEventCtrl.ChoosedOption =
                this.data.RandomEventOptionChoosed;

        GlobalDataContainer.It.aStarController.init();
        resources.init();

        // Runs after resources.init so that resourceData exists, and before updateUI so the
        // display reflects the restored values.
        this.data.resourcesInfo.getFrom(this.resources.resourceData);
        resources.updateUI();

        // Receives every construction that setBuildingFromSave creates successfully.
        List<ConstructionObject> reservedBuildings = new List<ConstructionObject>();

        GlobalDataContainer.It.scenarioController.LoadScenario(this.data.saveInfo.scenarioData);

        // A save with no buildings stores one placeholder whose constructionID is -1 (see
        // prepareSaveData), and that exact shape is skipped. A single entry with ID 7 is loaded; a
        // single entry with ID -1 is not.
        if (data.buildings.Length != 1 || data.buildings[0].constructionID != -1)
        {
            BuildingData_Save building = null;
            for (int i = 0; i < this.data.buildings.Length; i++)
            {
                building = this.data.buildings[i];
                setBuildingFromSave(building, reservedBuildings);
            }
        }

        GlobalDataContainer.It.audioManager.musicPlayer.setScenarioPlaylistFromSave();

        // The instancer is initialised before its timer, target time and character count are
        // overwritten, so init cannot replace the saved values.
        charsInstancer.init();
        charsInstancer.currentTimeTarget = this.data.currentTimeTarget;
        charsInstancer.timer = this.data.currentTimerTargetCharInstancer;
        charsInstancer.charactersCount = this.data.addedCharacters;


        CharactersData_Save charData = null;
        for (int i = 0; i < this.data.chars.Length; i++)
        {
            charData = this.data.chars[i];
            // Each character is created at its saved position with its saved parameters; if the
            // instancer returns null the entry is skipped, together with its commands, modifiers
            // and skills.
            Character character = charsInstancer.addCharacterToSystem(new Vector2(charData.position.x, charData.position.y), charData.characterParameters);
            if (character != null)
                setCharacterFromSave(character, charData);
        }

        // Slots are applied only here, once every character exists.
        setBuildingFromSaveAfterChars();

        createTasksBuildingsFromSave();

        createActiveMarksFromSave();

        researchController.saveData = this.data.researchNodes;
        researchController.devilsMultiplier = this.data.researchDevilsMultiplier;
        GlobalDataContainer.It.specialObjsController.setFromLoad(this.data.specialObjects);

        GlobalDataContainer.It.charsMgr.CharacterUsedBlockingPool = this.data.charactersAddedHistory.charactersAdded;

        GlobalDataContainer.It.charsMgr.SimsBoughtSinceLastReset = this.data.saveInfo.CharactersBoughtSinceReset;

        GlobalDataContainer.It.LightsManager.Load(this.data.LightsInfo);

        GlobalDataContainer.It.SimLightsManager.Load(this.data.IsLightAddedToSims);

        GlobalDataContainer.It.LockedBuildingsManager.Load(this.data.LockedBuildingsInfo);

        GlobalDataContainer.It.MapTextureChanger.Load(this.data.UsedMapSprites);

        // Sections guarded by a null check are loaded only when the save contains them, so saves
        // without these sections still load.
        if (this.data.DiggableFuseBoxInfo != null)
            UnityEngine.Object.FindObjectOfType<DiggableFuseBoxSaver>().Load(this.data.DiggableFuseBoxInfo);

        GlobalDataContainer.It.featuresFlagsController.Load(this.data.FeaturesFlags, this.data.ScenarioActionNeedsMultiplier);

        if (this.data.evilPlantData != null)
            GlobalDataContainer.It.EvilPlantController.Load(this.data.evilPlantData);

        if (this.data.battleRoyaleData != null)
            GlobalDataContainer.It.BattleRoyaleController.Load(this.data.battleRoyaleData);

        if (this.data.artifactsData != null)
            GlobalDataContainer.It.ArtifactsController.Load(this.data.artifactsData);

        if (this.data.marketData != null)
            GlobalDataContainer.It.marketController.Load(this.data.marketData);

        if (this.data.hellProgressData != null)
            GlobalDataContainer.It.hellProgressController.Load(this.data.hellProgressData);

        GlobalDataContainer.It.PlayTime = this.data.saveInfoData.playtime;

        // A wrecking ball machine is instantiated from the prefab only when the save has its info,
        // and Load on the new instance restores its state.
        if(this.data.WreckingBallInfo != null)
            Instantiate(GlobalDataContainer.It.WreckingBallMachinePrefab).Load(this.data.WreckingBallInfo);

        GlobalDataContainer.It.camsMgr.Load(this.data.CameraInfo);

        // The water controller is spawned at its saved position, and only when both the info and
        // the prefab are present.
        if (this.data.WaterInfo != null && GlobalDataContainer.It.WaterLevelControllerPrefab != null)
            Instantiate(GlobalDataContainer.It.WaterLevelControllerPrefab,
                        this.data.WaterInfo.Position.ToVector3(),
                        Quaternion.identity).Load(this.data.WaterInfo);

        if (this.data.legendSummoningInfo != null)
            this.charsManager.LegendSummonCardPanel.loadData(this.data.legendSummoningInfo);

        // Runs after all buildings, characters and marks are in place, so the check sees the final
        // layout.
        MapGridConstructionChecker constrChecker = new MapGridConstructionChecker();
        constrChecker.CheckMapForWrongConstructions();

        GlobalDataContainer.It.RandomEventCtrl.Timer = this.data.randomEventCtrlTimePassed;
        GlobalDataContainer.It.RandomEventCtrl.RandomEventID = this.data.RandomEventID;
        // Timer and event ID are set before fillPanelDataFromSaving so the panel is filled from
        // the restored event.
        GlobalDataContainer.It.RandomEventCtrl.fillPanelDataFromSaving();

        // Exactly five cookie counts are copied; if either the saved array or the panel is null,
        // all five slots are left untouched.
        for (int i = 0; i < 5; i++)
        {
            if(this.data.cookies != null && this.cookies_UI_Panel != null)
                this.cookies_UI_Panel.cookiesCount[i] = this.data.cookies[i];
        }

        // setBuildingFromSave also sets this static flag for each building; this last assignment
        // leaves it at the saved value.
        CookiesProduction.wasHowToDisplayed = this.data.wasHowToDisplayed;

        LoadingNow = false;
    }

    /// <summary>
    /// Recreates marks that were waiting unassigned when saved. Each becomes a map mark, a priority
    /// command and a priority task, with the saved priority copied to both mark and task. BUILD
    /// entries whose construction ID is not in constructions are dropped, and command types other
    /// than DIG, BUILD and DECONSTRUCT are ignored.
    /// </summary>
    void createActiveMarksFromSave()
    {
        FreeMarkData_Save markSave = null;
        CharactersManager charMgr = GlobalDataContainer.It.charsMgr;
        MapMarksController markCtrl = GlobalDataContainer.It.marksController;

        for (int i = 0; i < this.data.marksWithActions.Length; i++)
        {
            markSave = this.data.marksWithActions[i];
            var com = markSave.type;
            switch (com)
            {
                case CommandType.DIG:
                    {
                        MapMark mark = markCtrl.addNewSingle(markSave.position.x, markSave.position.y, CommandType.DIG, false, true);
                        PriorityCommand command = charMgr.createDigAt(new Vector2Int(markSave.position.x, markSave.position.y));
                        mark.assignCommand(command);

                        //Add the task
                        MapTaskPriority itsTask = GlobalDataContainer.It.mapTaskPriorityController.addTask(mark);
                        mark.priority = markSave.priority;
                        mark.subType = markSave.subType;
                        itsTask.Priority = markSave.priority;
                    }
                    break;
                case CommandType.BUILD:
                    {
                        var construct = constructions.getConstructionByID(markSave.constructionID);
                        if (construct != null)
                        {
                            Vector2 pos = new Vector2(markSave.position.x, markSave.position.y);
                            var positions = construct.getConstructionPositions(pos);

                            // The group mark covers every cell the construction would occupy at
                            // the saved anchor, not just the anchor itself.
                            MapMark mark = markCtrl.addNewGroup(positions, CommandType.BUILD);
                            PriorityCommand command = charMgr.createConstructAt(new Vector2Int(markSave.position.x, markSave.position.y), construct, true);
                            mark.assignCommand(command);

                            //Add the task
                            MapTaskPriority itsTask = GlobalDataContainer.It.mapTaskPriorityController.addBuildingPriorityTask(mark, construct);
                            mark.priority = markSave.priority;
                            mark.subType = markSave.subType;
                            itsTask.Priority = markSave.priority;
                        }
                    }
                    break;
                case CommandType.DECONSTRUCT:
                    {
                        var construct = constructions.getConstructionByID(markSave.constructionID);
                        // The target is the live building at the saved position, so buildings must
                        // already be restored; that building's own construct and pos define the
                        // mark's cells. A priority task is added only when the saved ID resolves
                        // in constructions.
                        ConstructionObject obj = GlobalDataContainer.It.constrMgr.getConstructionByPos(new Vector2(markSave.position.x, markSave.position.y));
                        var positions = obj.construct.getConstructionPositions(obj.pos);

                        MapMark mark = markCtrl.addNewGroup(positions, CommandType.DECONSTRUCT);
                        PriorityCommand command = charMgr.createDeconstruct(obj);
                        mark.assignCommand(command);

                        if (construct != null)
                        {
                            //Add the task
                            MapTaskPriority itsTask = GlobalDataContainer.It.mapTaskPriorityController.addBuildingPriorityTask(mark, construct);
                            mark.priority = markSave.priority;
                            mark.subType = markSave.subType;
                            itsTask.Priority = markSave.priority;
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Re-queues use requests for buildings that were waiting when saved, finding each building by
    /// its saved x and y.
    /// </summary>
    void createTasksBuildingsFromSave()
    {
        TasksController tController = GlobalDataContainer.It.tasksController;

        foreach (TaskForUseBuilding task in data.tasksBuildingsToUse)
        {
            ConstructionObject obj = GlobalDataContainer.It.constrMgr.getConstructionByPos(new Vector2(task.pos.x, task.pos.y));
            tController.addConstructionForUseRequest(obj);
        }
    }

    /// <summary>
    /// The saved ID is looked up in steps: the current scenario's buildings (only when the scenario
    /// controller has a current scenario), then the global AllBuildings list, then the gate lookup.
    /// If all three fail, the entry is logged and skipped. Otherwise the construction is created
    /// with its saved status, work points and per-building state, then upgraded, given its dig
    /// positions and sprite index, visually refreshed and, if it is a devil building, given its
    /// devil state.
    /// </summary>
    void setBuildingFromSave(BuildingData_Save building, List<ConstructionObject> toAddReserved)
    {
        SpriteConstruction findConstruction = null;
        var currentScenario = GlobalDataContainer.It.scenarioController.currentScenario;

        // When the controller has no current scenario, the check below is false and the lookup
        // starts at AllBuildings.
        if (currentScenario == null)
        {
            currentScenario = ScenarioConfig.Get(GlobalDataContainer.It.mainSettings.scenarioName);
        }

        if (GlobalDataContainer.It.scenarioController.currentScenario != null)
        {
            findConstruction = currentScenario.availableBuildings.getConstructionByID(building.constructionID);
        }

        if (findConstruction == null)
        {
            findConstruction = getBuildingFromAllList(building);
        }

        if (findConstruction == null)
        {
            findConstruction = checkForGate(building);
        }

        if (findConstruction == null)
        {
            Debug.Log("Null building fromm save, bail ");
            return;
        }

        ConstructionObject newConstruction = constrManager.addSavedConstruction(new Vector2(building.pos.x, building.pos.y), findConstruction, building.buildingStatus, building.gameplayState, building.workPoints, true,
            building.isInSufferingDevilArea,
            building.isDisabled,
            building.cycleDecreaseFromDevils,
            building.charStates,
            building.charInside,
            building.SharedPain,
            building.OverloadSparkActive,
            building.CleanTime);
        if (newConstruction)
        {
            // The loop starts at 1, so timesUpgraded counts the base level: a saved 3 applies two
            // upgrades, and 0 or 1 applies none.
            for (int i = 1; i < building.timesUpgraded; i++)
            {
                newConstruction.upgradeFromSave();
            }

            toAddReserved.Add(newConstruction);
        }

        if (building.toDigPos != null)
        {
            // Dig positions become integer grid cells by truncation, so a saved (4.9, 7.0) becomes
            // (4, 7).
            newConstruction._ToDigPos = new Vector2Int[building.toDigPos.Length];
            for (int i = 0; i < building.toDigPos.Length; i++)
                newConstruction._ToDigPos[i] = new Vector2Int((int)building.toDigPos[i].x, (int)building.toDigPos[i].y);
        }
        else
            newConstruction._ToDigPos = null;

        if (building.toDigPos2 != null)
        {
            // The second list stays Vector2, but its coordinates are truncated toward zero first:
            // (2.6, -1.4) becomes (2, -1).
            newConstruction._ToDigPos2 = new Vector2[building.toDigPos2.Length];
            for (int i = 0; i < building.toDigPos2.Length; i++)
                newConstruction._ToDigPos2[i] = new Vector2((int)building.toDigPos2[i].x, (int)building.toDigPos2[i].y);
        }
        else
            newConstruction._ToDigPos2 = null;

        // A missing saved command position restores as Vector2.zero.
        if (building.toDigCmdPos != null)
            newConstruction._ToDigCmdPos = new Vector2(building.toDigCmdPos.x, building.toDigCmdPos.y);
        else
            newConstruction._ToDigCmdPos = Vector2.zero;

        newConstruction.savedRandomSpriteIndex = building.savedRandomSpriteIndex;

        // Runs after savedRandomSpriteIndex is restored so the saved sprite choice is used.
        newConstruction.updateBaseVisualState();
        setBuildingDevilFromSave(newConstruction, building);

        CookiesProduction.wasHowToDisplayed = this.data.wasHowToDisplayed;
    }

    /// <summary>
    /// Last lookup step: asks AllBuildings for a gate with this ID; null means the building cannot
    /// be restored.
    /// </summary>
    private SpriteConstruction checkForGate(BuildingData_Save building)
    {
        return GlobalDataContainer.It.mainSettings.AllBuildings.tryGetGate(building.constructionID);
    }

    /// <summary>
    /// Called after characters exist, so each live construction can apply its saved slot state; a
    /// null list is skipped.
    /// </summary>
    void setBuildingFromSaveAfterChars()
    {
        if (constrManager.constructions != null)
            foreach (var c in constrManager.constructions)
                c.ApplySlotFromSave();
    }

    /// <summary>
    /// Only constructions that are DevilObject get their devil time, name and work points restored;
    /// StartUpdate runs after these values are set, and the blueprint is marked as spawned in game.
    /// </summary>
    void setBuildingDevilFromSave(ConstructionObject obj, BuildingData_Save data)
    {
        DevilObject dObj = obj as DevilObject;
        if (dObj != null)
        {
            dObj.devilTime = data._DevilTime;
            dObj.UsedDevilName = data._DevilName;
            dObj.updateCurrentWorkPoints(data.workPoints);
            dObj.StartUpdate();
            dObj.construct.SpawnedInGame = true;

        }
    }

    /// <summary>
    /// Second lookup step, searching every building in the shared settings rather than only the
    /// scenario's list.
    /// </summary>
    SpriteConstruction getBuildingFromAllList(BuildingData_Save building)
    {
        return GlobalDataContainer.It.mainSettings.AllBuildings.getConstructionByID(building.constructionID);
    }

    /// <summary>
    /// For each saved occupant ID other than -1, registers that character, taken by index from
    /// charsMgr.characters, as an out-of-building user of addFor.
    /// </summary>
    void setBuildingReservedFromSave(BuildingData_Save building, ConstructionObject addFor)
    {

        if (addFor)
        {
            for (int i = 0; i < building.charInside.Length; i++)
            {
                int idChar = building.charInside[i];
                if (idChar != -1)
                    addFor.addOutOfBuildingUser(GlobalDataContainer.It.charsMgr.characters[idChar].stateController);
            }
        }
    }

    /// <summary>
    /// Restores one freshly added character: state controller and needs first, then the saved
    /// command queue replayed through CharactersManager in saved order, then modifiers, limbo,
    /// skin, per-character flags, traits, action speeds, return building, skills and cookie state.
    /// Commands are recreated rather than deserialized, so DIG, BUILD and DECONSTRUCT build their
    /// own marks and assign them to this character.
    /// </summary>
    void setCharacterFromSave(Character ch, CharactersData_Save data_) {
        ch.stateController.init();
        ch.needsControl.Load(data_);

        CharCommandSave command = null;
        CharactersManager charMgr = GlobalDataContainer.It.charsMgr;
        MapMarksController markCtrl = GlobalDataContainer.It.marksController;

        // *** Add commands
        for (int i = 0; i < data_.commands.Length; i++)
        {
            command = data_.commands[i];
            CommandType type = command.type;

            switch (type)
            {
                case CommandType.WALK_TO_CENTER:
                    {
                        charMgr.walkToCenter(ch);
                    }
                    break;
                case CommandType.WALK:
                    {
                        charMgr.walkTo(command.position.x, command.position.y, ch);
                    }
                    break;
                case CommandType.DIG:
                    {
                        // Unlike the free marks, these marks are assigned straight to this
                        // character and get no priority task.
                        MapMark mark = markCtrl.addNewSingle(command.position.x, command.position.y, CommandType.DIG, false, true);
                        PriorityCommand priorityCmd = charMgr.createDigAt(new Vector2Int(command.position.x, command.position.y));
                        mark.assignCommand(priorityCmd);
                        markCtrl.assignForMark(mark, ch);
                    }
                    break;
                case CommandType.BUILD:
                    {
                        var construct = constructions.getConstructionByID(command.constructionID);
                        // A BUILD command whose construction ID is unknown, or for which no
                        // command can be created, is dropped before any mark is made.
                        if (construct == null)
                            break;
                        Vector2 pos = new Vector2(command.position.x, command.position.y);
                        var positions = construct.getConstructionPositions(pos);
                        PriorityCommand priorityCmd = charMgr.createConstructAt(new Vector2Int(command.position.x, command.position.y), construct, true);
                        if (priorityCmd == null)
                            break;

                        MapMark mark = markCtrl.addNewGroup(positions, CommandType.BUILD);
                        mark.assignCommand(priorityCmd);
                        markCtrl.assignForMark(mark, ch);
                    }
                    break;
                case CommandType.DECONSTRUCT:
                    {
                        var construct = constructions.getConstructionByID(command.constructionID);
                        // The target must be the restored building at the saved cell; its own
                        // construct and pos give the mark's cells.
                        ConstructionObject obj = GlobalDataContainer.It.constrMgr.getConstructionByPos(new Vector2Int(command.position.x, command.position.y));
                        var positions = obj.construct.getConstructionPositions(obj.pos);

                        MapMark mark = markCtrl.addNewGroup(positions, CommandType.DECONSTRUCT);
                        PriorityCommand priorityCmd = charMgr.createDeconstruct(obj);
                        mark.assignCommand(priorityCmd);
                        markCtrl.assignForMark(mark, ch);
                    }
                    break;
                case CommandType.USE:
                    {
                        var construct = constructions.getConstructionByID(command.constructionID);
                        ConstructionObject obj = GlobalDataContainer.It.constrMgr.getConstructionByPos(new Vector2Int(command.position.x, command.position.y));
                        // Sends the character to use the building found at the saved cell, passing
                        // -1 as the last argument.
                        charMgr.useConstruction(obj, ch, -1);
                    }
                    break;
            }
        }

        var modifierCont = GlobalDataContainer.It.mainSettings.modifiersData;
        // Modifiers added when the character was created are cleared, so only the saved ones
        // remain.
        ch.modifiers.modifiers.Clear();

        for (int i = 0; i < data_.modifiers.Length; i++)
        {
            // Null entries are skipped, and IDs no longer found in modifiersData are dropped.
            if (data_.modifiers[i] == null)
                continue;

            var _actualMod = data_.modifiers[i];

            CharacterModifier mod = modifierCont.getModifierByID(_actualMod.id);

            if (mod != null)
            {
                // The timer is given when the modifier is added; stack and lock time are then set
                // on the returned container.
                var cont = ch.modifiers.addModifier(mod, _actualMod.timer);
                cont.stack = _actualMod.stack;
                cont.lockTime = _actualMod.lockTime;
            }
        }

        if (data_.isInLimbo)
        {
            ch.setLimboState(true, data_.inLimboTimer, false);
        }

        ch.setSkin();

        ch.OveruseActive = data_.OveruseActive;
        ch.ToLimboTimer = data_.limboTimer;
        ch.CortesSufferingSum = data_.cortesSufferingSum;
        ch.EwaAppleSpawnTime = data_.ewaAppleSpawnTime;
        ch.EwaEatenApples = data_.ewaEatenApples;
        ch.ExpandingColdActive = data_.expandingColdActive;
        ch.ColdPlaceActive = data_.coldPlaceActive;

        loadTraitsValuesForChar(ch, data_);
        loadActionPointsSpeeds(ch, data_);

        // The return building is re-linked by its saved coordinates, which relies on buildings
        // having been restored earlier.
        Vector2 backPos = new Vector2(data_.returnConstructionX, data_.returnConstructionY);
        ch.stateController.currentReturnToConstruction = GlobalDataContainer.It.constrMgr.getConstructionByPos(backPos);

        loadSkillLevels(ch, data_);
        ch.UpdateEwaEffect(false);
        // New five-slot arrays are created on every load; each saved array is copied only when
        // present, otherwise its slots stay false or 0.
        ch.isCookieEmitter = new bool[5];
        ch.cookiesEffectTimers = new float[5];
        for (int i = 0; i < 5; i++)
        {
            if(data_.activeCookies != null)
                ch.isCookieEmitter[i] = data_.activeCookies[i];
            if(data_.cookieTimers != null)
                ch.cookiesEffectTimers[i] = data_.cookieTimers[i];
        }
    }

    /// <summary>
    /// Trait values and multipliers are copied by index, stopping at the shorter of the saved array
    /// and the character's own: 6 saved against 5 live copies indices 0 to 4. A positive saved
    /// Small Spaces value is then added as a new trait when hasTrait returns -1, or overwrites the
    /// existing trait's value.
    /// </summary>
    private static void loadTraitsValuesForChar(Character ch, CharactersData_Save data_)
    {
        if (data_.traitsValues != null)
        {
            for (int i = 0; i < data_.traitsValues.Length; i++)
            {
                if (i >= ch.characterTraits.traitsValue.Length ||
                    i >= data_.traitsValues.Length)
                    break;

                ch.characterTraits.traitsValue[i] = data_.traitsValues[i];
                ch.characterTraits.traitsValue_Mul[i] = data_.traitsMultiplier[i];
            }
        }

        if (data_.TraitSmallSpacesValue > 0)
        {
            int smallSpacesID = ch.characterTraits.hasTrait("Small Spaces");
            if (smallSpacesID == -1)
            {
                ch.characterTraits.AddTrait("Small Spaces", data_.TraitSmallSpacesValue);
            }
            else
            {
                ch.characterTraits.changeTraitValue(smallSpacesID, data_.TraitSmallSpacesValue);
            }
        }
    }

    /// <summary>
    /// Sets the saved digging, constructing and deconstructing points directly on the character's
    /// speed values.
    /// </summary>
    private static void loadActionPointsSpeeds(Character ch, CharactersData_Save data_)
    {
        ch.characterValuesSpeed.SetDiggingPoints(data_.diggingPoints);
        ch.characterValuesSpeed.SetConstructingPoints(data_.constructingPoints);
        ch.characterValuesSpeed.SetDeconstructingPoints(data_.deconstructingPoints);
    }

    /// <summary>
    /// For each saved skill index, updates the usedSkills slot at the same index when it is not
    /// null: priority when priorities were saved, then level and progress, then the sum is
    /// recomputed. Saved and live skills are matched purely by index.
    /// </summary>
    private static void loadSkillLevels(Character ch, CharactersData_Save data_)
    {
        for (int i = 0; i < data_.savedSkills.Count; i++)
        {
            if (ch.modifiers.Skills.usedSkills[i] != null)
            {
                if (data_.savedSkillsPrio != null)
                {
                    ch.modifiers.Skills.usedSkills[i].Prio = data_.savedSkillsPrio[i];
                }

                ch.modifiers.Skills.usedSkills[i].SetSkillLevel(data_.savedSkills[i]);
                ch.modifiers.Skills.usedSkills[i].Progress = data_.savedSkillsProgress[i];
                ch.modifiers.Skills.CalculateSum();

            }
        }
    }

    /// <summary>
    /// Builds a brand-new GameData on every call from live state, as the counterpart of
    /// processLoadData: save info, grid cells, resources, buildings, research, special objects,
    /// characters, use tasks, waiting marks, instancer timers and the Save output of each
    /// controller.
    /// </summary>
    void prepareSaveData()
    {
        this.data = new GameData();

        if (GlobalDataContainer.It.mapInfo != null)
        {
            var map = GlobalDataContainer.It.mapInfo.map;
            // MapName is written into the shared saveInfoDataToSave object, which
            // data.saveInfoData then references.
            saveInfoDataToSave.MapName = map.name;
        }

        this.data.saveInfoData = this.saveInfoDataToSave;

        this.data.saveInfo = new SaveInfo();
        // Records Application.version at save time alongside scenario, difficulty and cosmetic
        // choices.
        this.data.saveInfo.version = UnityEngine.Application.version;
        this.data.saveInfo.constructionsID = 0;
        this.data.saveInfo.scenarioName = GlobalDataContainer.It.mainSettings.scenarioName;
        this.data.saveInfo.difficulty = (int)GlobalDataContainer.It.difficultyManager.ActiveName;
        this.data.saveInfo.scenarioData = GlobalDataContainer.It.scenarioController.currentScenario.Serialize();
        this.data.saveInfo.hatsOn = GlobalDataContainer.It.charsMgr.hatsTriggered;
        this.data.saveInfo.MasksOn = GlobalDataContainer.It.charsMgr.masksTriggered;
        this.data.saveInfo.MaskID = GlobalDataContainer.It.charsMgr.GetMaskID();
        this.data.saveInfo.HatID = GlobalDataContainer.It.charsMgr.GetHatID();

        MapGrid grid = mapData.map;
        this.data.grid = new GroundCellHolder_Save[grid.grid.Length];
        for (int i = 0; i < grid.grid.Length; i++)
        {
            this.data.grid[i] = new GroundCellHolder_Save(grid.grid[i]);
        }

        this.data.resourcesInfo = new ResourcesData_Save(this.resources);

        // An empty building list is stored as one placeholder built from (null, null);
        // processLoadData recognises it by constructionID -1 and places nothing.
        if (constrManager.constructions.Count == 0)
        {
            this.data.buildings = new BuildingData_Save[1];
            this.data.buildings[0] = new BuildingData_Save(null, null);
        }
        else
        {
            this.data.buildings = new BuildingData_Save[constrManager.constructions.Count];
            for (int i = 0; i < constrManager.constructions.Count; i++)
            {
                this.data.buildings[i] = new BuildingData_Save(constrManager.constructions[i], this.charsManager.characters);
            }
        }

        // devilsMultiplier is stored as 1 when there is no research controller.
        this.data.researchDevilsMultiplier = researchController != null ? researchController.devilsMultiplier : 1;
        var researchNodeObjects = researchController.ResearchManager?.GetNodeObjects();
        // With no ResearchManager or no node objects, the null-conditional chain leaves
        // researchNodes null.
        this.data.researchNodes = researchNodeObjects?.ConvertAll(x => x.GetSaveData()).ToArray();

        SpecialObjectsController objCont = GlobalDataContainer.It.specialObjsController;
        this.data.specialObjects = new SpecialObject_Save[objCont.specialObjects.Count];
        for (int i = 0; i < objCont.specialObjects.Count; i++)
        {
            this.data.specialObjects[i] = new SpecialObject_Save();
            objCont.getForSave(i, ref this.data.specialObjects[i]);
        }

        this.data.chars = new CharactersData_Save[charsManager.characters.Count];
        for (int i = 0; i < charsManager.characters.Count; i++)
        {
            // Each character is saved together with its list index i.
            this.data.chars[i] = new CharactersData_Save(charsManager.characters[i], i, false);
        }

        this.data.charactersAddedHistory = new CharactersAddedHistory_Save(GlobalDataContainer.It.charsMgr.CharacterUsedBlockingPool);

        TasksController t_cont = GlobalDataContainer.It.tasksController;
        this.data.tasksBuildingsToUse = new TaskForUseBuilding[t_cont.waitingConstructions.Count];
        ConstructionObject constrObj = null;
        for (int i = 0; i < t_cont.waitingConstructions.Count; i++)
        {
            constrObj = t_cont.waitingConstructions[i];
            // Use tasks store position (z = 0) and construction ID; loading finds the building by
            // position.
            this.data.tasksBuildingsToUse[i] = new TaskForUseBuilding(new Vector3Ser(constrObj.pos.x, constrObj.pos.y, 0), constrObj.construct.constructionID);
        }

        MapMarksController markCtrl = GlobalDataContainer.It.marksController;
        List<FreeMarkData_Save> freeMarks = new List<FreeMarkData_Save>();
        for (int i = 0; i < markCtrl.activeMarks.Count; i++)
        {
            MapMark mark = markCtrl.activeMarks[i];


            // Only marks still in the Waiting state are written here; marks from a character's
            // saved commands are recreated in setCharacterFromSave.
            if (mark.markState == MapMark.MarkState.Waiting)
            {
                FreeMarkData_Save saveMark = new FreeMarkData_Save(mark.assignedCommand);
                saveMark.priority = mark.priority;
                saveMark.subType = mark.subType;

                freeMarks.Add(saveMark);
            }
        }

        this.data.marksWithActions = new FreeMarkData_Save[freeMarks.Count];

        // priority and subType were already set on each object, so these copies assign values the
        // entries already hold.
        for (int i = 0; i < freeMarks.Count; i++)
        {
            this.data.marksWithActions[i] = freeMarks[i];
            this.data.marksWithActions[i].priority = freeMarks[i].priority;
            this.data.marksWithActions[i].subType = freeMarks[i].subType;
        }

        this.data.currentTimeTarget = charsInstancer.currentTimeTarget;
        this.data.currentTimerTargetCharInstancer = charsInstancer.timer;
        this.data.addedCharacters = charsInstancer.charactersCount;
        this.data.FeaturesFlags = GlobalDataContainer.It.featuresFlagsController.Save();

        this.data.ScenarioActionNeedsMultiplier = GlobalDataContainer.It.featuresFlagsController.GetNeedsMultiplier();

        this.data.saveInfo.CharactersBoughtSinceReset = GlobalDataContainer.It.charsMgr.SimsBoughtSinceLastReset;

        this.data.LightsInfo = GlobalDataContainer.It.LightsManager.Save();

        this.data.evilPlantData = GlobalDataContainer.It.EvilPlantController.Save();
        this.data.battleRoyaleData = GlobalDataContainer.It.BattleRoyaleController.Save();
        this.data.artifactsData = GlobalDataContainer.It.ArtifactsController.Save();
        this.data.marketData = GlobalDataContainer.It.marketController.Save();
        this.data.hellProgressData = GlobalDataContainer.It.hellProgressController.Save();

        this.data.IsLightAddedToSims = GlobalDataContainer.It.SimLightsManager.Save();

        this.data.LockedBuildingsInfo = GlobalDataContainer.It.LockedBuildingsManager.Save();

        this.data.UsedMapSprites = GlobalDataContainer.It.MapTextureChanger.Save();

        // The fuse box section is saved only when the scenario name contains scenario1 or
        // scenario3, ignoring case; loading restores it whenever the section is non-null.
        if (GlobalDataContainer.It.scenarioController.currentScenario.name.ToLower().Contains("scenario1") ||
            GlobalDataContainer.It.scenarioController.currentScenario.name.ToLower().Contains("scenario3"))
            this.data.DiggableFuseBoxInfo = UnityEngine.Object.FindObjectOfType<DiggableFuseBoxSaver>().Save();

        this.data.CameraInfo = GlobalDataContainer.It.camsMgr.Save();

        // Unity's bool conversion is false for a destroyed object as well as for null, so no info
        // is stored in either case.
        if (GlobalDataContainer.It.WreckingBallMachineInstance)
            this.data.WreckingBallInfo = GlobalDataContainer.It.WreckingBallMachineInstance.Save();

        if (GlobalDataContainer.It.WaterLevelControllerInstance != null)
            this.data.WaterInfo = GlobalDataContainer.It.WaterLevelControllerInstance.Save();

        // Legend summoning timing, last name and correction are stored only when the panel exists.
        if (GlobalDataContainer.It.charsMgr.LegendSummonCardPanel != null)
        {
            this.data.legendSummoningInfo = new LegendSummoningInfo();
            this.data.legendSummoningInfo.lastSummonedLegendName = this.charsManager.LegendSummonCardPanel.LastLegendBoughtName;
            this.data.legendSummoningInfo.legendTimeoutLeft = this.charsManager.LegendSummonCardPanel.timeLeftForNextLegend;
            this.data.legendSummoningInfo.eveCorrection = this.charsManager.LegendSummonCardPanel.eveCorrection;
        }

        // Random event option and progress are captured before the controller's timer and event
        // ID.
        SaveCurrentRandomEvent();

        this.data.randomEventCtrlTimePassed = GlobalDataContainer.It.RandomEventCtrl.Timer;
        this.data.RandomEventID = GlobalDataContainer.It.RandomEventCtrl.RandomEventID;

        // Counts are copied only into an already existing data.cookies array; when it is null,
        // nothing is stored.
        for (int i = 0; i < 5; i++)
        {
            if (this.data.cookies != null && this.cookies_UI_Panel != null)
                this.data.cookies[i] = this.cookies_UI_Panel.cookiesCount[i];
        }

        this.data.wasHowToDisplayed = CookiesProduction.wasHowToDisplayed;
    }

    /// <summary>
    /// Records the chosen option and progress only for an active event in a scenario with at least
    /// one element. The first element is cast to ScenarioElementSequence; its current sequence ID
    /// is stored, and the time passed only when that ID is 0 or more.
    /// </summary>
    void SaveCurrentRandomEvent()
    {
        if (GlobalDataContainer.It.RandomEventCtrl != null && GlobalDataContainer.It.RandomEventCtrl.IsActive())
        {
            if (GlobalDataContainer.It.scenarioController.currentScenario.elements.Count <= 0) return;

            this.data.RandomEventOptionChoosed =
                GlobalDataContainer.It.RandomEventCtrl.ChoosedOption;

            int processId = ((ScenarioElementSequence)GlobalDataContainer.It.scenarioController.currentScenario.elements[0]).CurrentSequenceElementId;
            this.data.RandomEventProgressId = processId;

            if (processId >= 0)
                this.data.RandomEventTimePassed =
                    GlobalDataContainer.It.scenarioController.currentScenario.elements[0].GetTimePassed();
        }
    }
}
