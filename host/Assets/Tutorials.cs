using System.Collections.Generic;
using Role = BaseConstruction.BuildingRole;
using Task = TaskByTypeImage.TaskByType;

namespace Host
{
    /// <summary>
    /// The steps of the three tutorials and of the prologue. The basic tutorial: Bob's welcome, a sinner's card opened,
    /// 10 dirt dug. The intermediate: Bob hands over 50 dirt when the task starts, and a toilet is built. The advanced:
    /// 100 suffering within 3 minutes, else the game is over. The prologue: its statue (the monument, placed at the start)
    /// is raised from its card to the finished statue, as the statue's settings (StatueSettings) lay out its phases.
    /// </summary>
    public static partial class Assets
    {
        /// <summary>The prologue's statue: its phases, the first on the monument placed at the start.</summary>
        public static StatueScenarioSpecialSettings StatueSettings;
        /// <summary>The prologue's monument, and what it becomes when raised.</summary>
        public static SpriteConstruction Monument, RaisedMonument;

        static void TutorialSteps(ScenarioConfig basic, ScenarioConfig intermediate, ScenarioConfig advanced, ScenarioConfig prologue)
        {
            var card = SceneKit.Asset<ScenarioConditionOpenCharacterCard>("Tutorial_SinnerCard");
            card.localization = Item("Tutorial_SinnerCardGoal", "Open a sinner's card");
            var dirt = SceneKit.Asset<ScenarioConditionCollectResources>("Tutorial_Dirt");
            dirt.resource = ResourceType.DIRT;
            dirt.value = 10;
            dirt.relative = true;
            dirt.localization = Item("Tutorial_DirtGoal", "Dig out 10 dirt");
            basic.elements = new List<ScenarioElement>
            {
                Dialogue("Tutorial_Welcome", "Welcome to Hell. These sinners are yours: click one to see his card.", "Yes, Bob."),
                GoalTask("Tutorial_Task1", "Meet your sinners", card), GoalTask("Tutorial_Task2", "The first dig", dirt),
            };

            var gift = SceneKit.Asset<ScenarioActionAddResources>("Tutorial_Intermediate_Gift");
            gift.type = ResourceType.DIRT;
            gift.value = 50;
            var toilet = SceneKit.Asset<ScenarioConditionBuild>("Tutorial_Intermediate_Toilet");
            toilet.building = Toilet;
            toilet.value = 1;
            toilet.relative = true;
            toilet.localization = Item("Tutorial_Intermediate_ToiletGoal", "Build a toilet");
            var build = GoalTask("Tutorial_Intermediate_Task1", "Bob's dirt", toilet);
            build.actionOnActivate = gift;
            intermediate.elements = new List<ScenarioElement>
            {
                Dialogue("Tutorial_Intermediate_Welcome", "Here is some dirt from me. Build them a toilet with it.", "Thank you, Bob."), build,
            };

            var suffering = SceneKit.Asset<ScenarioConditionCollectResources>("Tutorial_Advanced_Suffering");
            suffering.resource = ResourceType.SUFFERING;
            suffering.value = 100;
            suffering.relative = true;
            suffering.localization = Item("Tutorial_Advanced_SufferingGoal", "Collect 100 suffering");
            var time = SceneKit.Asset<ScenarioConditionTimePassed>("Tutorial_Advanced_Time");
            time.time = 180;
            var gameOver = SceneKit.Asset<ScenarioActionGameOver>("Tutorial_Advanced_GameOver");
            gameOver._gameOverReasonText = Loc("GameOver", "TimeUp", "Time ran out before they suffered enough");
            var race = GoalTask("Tutorial_Advanced_Task1", "Against the clock", suffering);
            race.looseConditions.Add(new ScenarioTask.ScenarioLooseCondition { showCondition = true, condition = time, action = gameOver });
            advanced.elements = new List<ScenarioElement>
            {
                Dialogue("Tutorial_Advanced_Welcome", "Make them suffer: 100 suffering in three minutes, or you are done.", "I will, Bob."), race,
            };

            Monument = Building(44, "Monument", Role.MONUMENT, BuildingType.Type.SPECIAL, 1, 2, Cost(), Task.BUILD);
            RaisedMonument = Building(45, "Raised monument", Role.DECORATION, BuildingType.Type.DECORATION, 1, 2, Cost(), Task.BUILD);
            foreach (var m in new[] { Monument, RaisedMonument })
                m.canBeUsedByCharacter = m.canByUsedDirectlyByPlayer = false;
            // The monument is upgraded to the raised one (free of cost: the statue's phase is paid for).
            Monument.desc.upgradeBuildingOption = RaisedMonument;
            StatueSettings = SceneKit.Asset<StatueScenarioSpecialSettings>("StatueScenarioSpecialSettings");
            StatueSettings.startBuildingID = Monument.constructionID;
            StatueSettings.phases = new[]
            {
                Phase(Monument, true, 30, Cost((ResourceType.DIRT, 50)), "The statue's base", "Pay 50 dirt to raise the statue."),
                Phase(RaisedMonument, false, 0, Cost(), "The statue", "The statue of the Lord of Hell stands."),
            };
            prologue.startingConstructions = new List<ConstructionPosition>(prologue.startingConstructions) { At(Monument, -3) };
            var open = SceneKit.Asset<ScenarioActionOpenMonumentPanel>("Prologue_OpenMonument");
            var raised = SceneKit.Asset<ScenarioConditionBuild>("Prologue_Raised");
            raised.building = RaisedMonument;
            raised.value = 1;
            raised.localization = Item("Prologue_RaisedGoal", "Raise the statue");
            var raise = GoalTask("Prologue_Task1", "A statue for the Lord", raised);
            raise.actionOnActivate = open;
            prologue.elements = new List<ScenarioElement>
            {
                Dialogue("Prologue_Welcome", "Before it all began, Hell needed a statue of its Lord. Raise it from its card.", "Yes, Bob."), raise,
            };
        }

        static StatuePhase Phase(SpriteConstruction building, bool active, float time, ResourcesValues cost, string header, string description) => new StatuePhase
        {
            phaseBuildingID = building.constructionID, constrution = building, activePhase = active, totalPhaseTime = time, upgradeCostForPhase = cost,
            localizedHeader = Loc("Statue", building.name, header), localizedDescription = Loc("Statue", building.name + "Desc", description),
        };
    }
}
