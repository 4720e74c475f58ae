/*
 * Defines the serializable save snapshot of a game. GameData is the root: it holds arrays of
 * per-object records and nested containers for subsystems such as artifacts, market, hell
 * progress, lights, water and camera. Every type here is marked Serializable, so field names and
 * types make up the stored layout. BuildingData_Save is the only type with logic: it copies a live
 * ConstructionObject into flat fields and turns character references into indexes into the
 * character list saved with it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZalvaTor.HellArchitect.Map.UI;

[Serializable]
public class GameData
{
    public SaveInfo saveInfo;
    public SaveInfoData saveInfoData;
    public SpecialObject_Save[] specialObjects;
    public GroundCellHolder_Save[] grid;
    public BuildingData_Save[] buildings;
    /// <summary>
    /// charInside values in BuildingData_Save are indexes into the character list passed to its
    /// constructor, so they line up with this array only if both keep the same order.
    /// </summary>
    public CharactersData_Save[] chars;
    public CharactersAddedHistory_Save charactersAddedHistory;
    public ResourcesData_Save resourcesInfo;
    public TaskForUseBuilding[] tasksBuildingsToUse;
    public FreeMarkData_Save[] marksWithActions;
    public ResearchNode_Save[] researchNodes;

    public float researchDevilsMultiplier;

    /// <summary>
    /// Custom task messages are stored both as raw strings and as GameTextSingle entries, and the
    /// active message is stored the same way.
    /// </summary>
    public string[] customTasksMessages;
    public GameTextSingle[] customTasksSinglesMessages;
    public bool isCustomMessageActive;
    public string customMessageActive;
    public GameTextSingle customMessageSingleTextActive;

    public float currentTimerTargetCharInstancer;
    public float currentTimeTarget;

    public int addedCharacters;

    public LightsInfo LightsInfo;
    public EvilPlantData evilPlantData;

    public BattleRoyaleData battleRoyaleData;
    public ArtifactsData artifactsData;
    public MarketData marketData;
    public HellProgressData hellProgressData;

    /// <summary>
    /// The random event fields start at -1 and the description starts empty, so a fresh GameData
    /// does not hold zeros for these.
    /// </summary>
    public int RandomEventID = -1;
    public int RandomEventProgressId = -1;
    public float RandomEventTimePassed = -1f;
    public string randomEventDesc = "";

    /// <summary>
    /// Allocated with five zero entries when a GameData is constructed.
    /// </summary>
    public int[] cookies = new int[5];
    public bool IsLightAddedToSims;

    public LockedBuildingsInfo LockedBuildingsInfo;
    public UsedMapSprites UsedMapSprites;
    public DiggableFuseBoxInfo DiggableFuseBoxInfo;
    public WreckingMachineSaveData WreckingBallInfo;
    public CameraInfo CameraInfo;

    public bool[] FeaturesFlags;

    public float ScenarioActionNeedsMultiplier;
    public WaterInfo WaterInfo;

    public LegendSummoningInfo legendSummoningInfo;
    public RandomEventController.OptionChoosed RandomEventOptionChoosed;
    public float randomEventCtrlTimePassed;

    public bool wasHowToDisplayed = false;
}

/// <summary>
/// A list of locked building IDs sharing one text reason.
/// </summary>
[Serializable]
public class LockedBuildingsInfo
{
    public List<int> LockedBuildingsIDs;
    public string Reason;
}

/// <summary>
/// Collection state is kept in ID arrays, followed by the current values of the effects that
/// artifacts apply.
/// </summary>
[Serializable]
public class ArtifactsData
{
    public bool Unlocked;
    public Artifact[] Artifacts;
    public int ActiveArtifactID;
    public int[] MapArtifactsTaken;
    public int[] MapArtifactsWaiting;
    public int[] RemovedArtifacts;
    public bool[] NewArtifacts;

    //Artifacts data:
    public float DigSpeedMultiplier;
    public float DigResourcesMultiplier;
    public float SufferingFromTorturesMultiplier;
    public float NeedsFromTorturesMultiplier;
    public bool ChangeTimeActive;
    public float ChangeTimeTime;
    public float ChangeTimeTorturesSpeedMultiplier;
    public float ChangeTimeMoveSpeedMultiplier;
    public bool WreckingBallActive;
    public float DagonAllModifiersDropSpeedMul;
}

[Serializable]
public class LegendSummoningInfo
{
    public string lastSummonedLegendName;
    public float legendTimeoutLeft;
    public int eveCorrection;
}

[Serializable]
public class WaterInfo
{
    /// <summary>
    /// Unity vectors are stored through the serializable wrappers Vector3Ser and Vector2Ser.
    /// </summary>
    public Vector3Ser Position;
    public float WaterLevel;
    public float WaterRisingSpeed;
    public Vector2Ser[] CollectedPlantsPositions;
}

[Serializable]
public class DiggableFuseBoxInfo
{
    public float Distance;
    public int SufferingToCharge;
    public int CurrentSufferingGathered;
    /// <summary>
    /// Starts at the zero vector rather than null, so a new instance always has a position.
    /// </summary>
    public Vector2Ser Position = new Vector2Ser(Vector2.zero);
    public bool HasHandlerSpawned;
    public bool HasBuildingSpawned;
}

[Serializable]
public class CameraInfo
{
    public Vector3Ser Position;
    public float OrthographicSize;
}

[Serializable]
public class UsedMapSprites
{
    public int ForegroundIndex;
    public int BackgroundIndex;
}

[Serializable]
public class EvilPlantData
{
    public bool Active;
    public bool Wilt;
    public bool CanDigPlant;
}

[Serializable]
public class BattleRoyaleData
{
    public bool Active;
    public float TimeToStep;
    public int Size;
}

[Serializable]
public class MarketData
{
    public int Level;
    public int Score;
    public int[] ActiveSpecialOffers;
    public bool[] BoughtSpecialOffers;
    public float ReloadTime;
    public float ReloadTimeSub;
}

[Serializable]
public class HellProgressData
{
    public int HellLevel;
    public int AvailableTalents;
    public int TotalTalents;
    public int[] DoneTasks;
    public int[] DonePerks;
    public bool[] ActivePerks;
    public int ElectricalInfusionCount;

    public int ImpHRMode;
    public int ImpHRTime;
    public int BigMommaTime;
    /// <summary>
    /// Allocated with two entries on construction.
    /// </summary>
    public bool[] isLegendHovered = new bool[2];
    public int BloodCryptTime;
    public float ImpMistressWait;
    public float ImpMaidWait;
    public float VolcanoTime;
    public float SnowmanTime;
    public float SnowmanBallTime;
    public int RandomEventsDevilsHalfPrizeTime;
    public float RandomEventsDevilsHalfPrizeValue;
    public bool RandomEventsFreeDevil;
    public int RandomEventsExecutionDoubleTime;
    public int RandomEventsExecutionDoubleType;
    public int RandomEventsOffLightsTime;
    public int RandomEventsWaterProductionTime;
    public string RandomEventResearchLowCostName;
    public int RandomEventsHeatTime;
    public float RandomEventsHeatValue;
    public int RandomEventsHealthInspectionTime;
    /// <summary>
    /// Four separate int fields are declared on this one line.
    /// </summary>
    public int RandomEventsHealthInspectionA;    public int RandomEventsHealthInspectionB;    public int RandomEventsHealthInspectionC;    public int RandomEventsHealthInspectionD;
    public int RandomEventsSummoningIsueTime;
    public int RandomEventsWorkForMeConstrID;
    public int RandomEventsBeautyContestTime;
    public int RandomEventEcologyType;
    public int RandomEventEcologyTime;
    public int RandomEventsNewDecoTime;
    public int RandomEventsNewDecoID;
    public int RandomEventsOveruseTime;
    public int RandomEventsOveruseID;
    public float RandomEventsOveruseValue;
    public int EveApplesEaten;
    public Vector3Ser evesThrone;
    public Vector3Ser evaDemonForm;
    public bool EvaDemon;
}

[Serializable]
public class LightsInfo
{
    public float LightPower;
    public bool IsBlinking, IsBlinkingNow;
    public Vector2Ser BlinkPower, BlinkDuration, BlinkInterval, BlinkLerpSpeed;
    public bool IsDecorationPink;
}


[System.Serializable]
public class SaveInfo
{
    public string gameVersion;
    public string version;
    public string scenarioName;
    public int constructionsID;
    public bool showTutorial;
    public ScenarioSaveData scenarioData;
    public int CharactersBoughtSinceReset;
    public int difficulty;
    public ScenarioSaveData scenario2Data;
    public bool hatsOn;
    public bool MasksOn;
    public int HatID;
    public int MaskID;
}

[Serializable]
public class SpecialObject_Save
{
    public Vector3Ser position;
    public MapSpecialObject.SpecialObjectStatus status;
    public int dataTypeID;
}

[Serializable]
public class TaskSave
{
    public BaseTaskToDo.TaskResult[] tasksStates;
    public float[] timers;
}
[Serializable]
public class CustomTaskConditionSave
{
    public CustomTaskActiveCondition.ConditionType typeCondition;
    public float timer;
    public bool fulfilled;
}
//########## scenario 1

[System.Serializable]
public class Scenario_1
{ //prolog
    public PrologScenarioFigureController.PrologState state;
    public int buildingID;
    public int currentStage;
    public float sufferingCollected;
    public float timer;
}

[Serializable]
public class TaskForUseBuilding
{
    public Vector3Ser pos;
    public int buildID;

    public TaskForUseBuilding(Vector3Ser p, int id)
    {
        pos = p;
        buildID = id;
    }
}
/// <summary>
/// A flat snapshot of one building, filled only through the constructor below.
/// </summary>
[System.Serializable]
public class BuildingData_Save
{
    public int constructionID;

    public int timesUpgraded;

    public Vector3SerInt pos;

    public float workPoints;
    public ConstructionObject.ConstructionStatus buildingStatus;
    public ConstructionObject.BuildingGameplayState gameplayState;

    /// <summary>
    /// Both arrays get ten entries, one per slot: charStates holds the slot state as an int, and
    /// charInside holds a character index or -1.
    /// </summary>
    public int[] charInside;
    public int[] charStates;

    public float _DevilTime;
    public string _DevilName;

    public float cycleDecreaseFromDevils;
    public bool isInSufferingDevilArea;
    public bool isDisabled;

    public Vector2Ser[] toDigPos;
    public Vector2Ser[] toDigPos2;
    public Vector2Ser toDigCmdPos;

    public int savedRandomSpriteIndex;

    public bool SharedPain;
    public bool OverloadSparkActive;
    public float CleanTime;

    /// <summary>
    /// Copies a live building into serializable fields. A null obj gives a record with
    /// constructionID -1 and every other field at its default.
    /// </summary>
    public BuildingData_Save(ConstructionObject obj, List<Character> charsList)
    {
        if (obj==null)
        {
            this.constructionID = -1;
            return;
        }
        this.constructionID = obj.construct.constructionID;

        // The position is cast to int, which truncates toward zero: (3.7, 2.2) is saved as (3, 2).
        this.pos = new Vector3SerInt((int)obj.pos.x, (int)obj.pos.y,0);
        this.workPoints = obj.getCurrentWorkPoints();
        this.buildingStatus = obj.status;
        this.gameplayState = obj.currentState;

        this.timesUpgraded = obj.TimesUpgraded;
        cycleDecreaseFromDevils = obj.CycleDecreaseFromDevils;
        isInSufferingDevilArea = obj.isInSufferingDevilArea;
        isDisabled = obj.IsDisabled;

        // Dig positions are copied one element at a time into Vector2Ser; a null or empty source
        // array is saved as null, not as an empty array.
        if (obj._ToDigPos != null && obj._ToDigPos.Length>0)
        {
            toDigPos = new Vector2Ser[obj._ToDigPos.Length];
            for (int i=0;i<obj._ToDigPos.Length;i++)
            {
                toDigPos[i] = new Vector2Ser(obj._ToDigPos[i]);
            }
        }
        else
        {
            toDigPos = null;
        }

        if (obj._ToDigPos2 != null && obj._ToDigPos2.Length > 0)
        {
            toDigPos2 = new Vector2Ser[obj._ToDigPos2.Length];
            for (int i = 0; i < obj._ToDigPos2.Length; i++)
            {
                toDigPos2[i] = new Vector2Ser(obj._ToDigPos2[i]);
            }
        }
        else
        {
            toDigPos2 = null;
        }

        // The dig command position is always wrapped, even when there are no dig positions.
        this.toDigCmdPos = new Vector2Ser(obj._ToDigCmdPos);

        // Devil time and name are saved only for DevilObject buildings; for all other buildings
        // they stay 0 and null.
        var devilObj = obj as DevilObject;
        if(devilObj != null)
        {
            this._DevilTime = devilObj.devilTime;
            this._DevilName = devilObj.UsedDevilName;
        }

        // Exactly ten user slots are always written, whatever capacity the building actually has.
        this.charStates = new int[10];
        this.charInside = new int[10];

        for (int i=0;i< 10; i++)
        {
            ConstructionObject.CharUsingConstruct u = obj.getUserAtSlot(i);
            charStates[i] = (int)u.slotState;
            // A slot with no controller is saved as -1.
            if(u.controller == null)
            {
                charInside[i] = -1;
            }
            else
            {
                //find it
                for(int j=0;j< charsList.Count; j ++)
                {
                    if(u.controller == charsList[j].stateController)
                    {
                        charInside[i] = j;
                        break;
                    }
                }
            }
        }
        savedRandomSpriteIndex = obj.savedRandomSpriteIndex;

        SharedPain = obj.SharedPain;
        OverloadSparkActive = obj.OverloadSparkActive;
        CleanTime = obj.CleanTime;
    }
}
