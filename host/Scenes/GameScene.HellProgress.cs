using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The hell progress: its controller's parts (the imps, the level-up card) and the gate's card "HellProgressCard": the
    /// header (level stars, talents, XP, room for sinners), the tasks pages ("_TasksItems<i>", each with its "_BuildButton";
    /// "_TasksLeftButtons<i>" open the buildings', the flows', the tortures' and the special task's, "_TasksNextPageButton" pages),
    /// the perks pages ("_PerksTopButton" opens them; "_PerksLeftButtons<i>" and "_PerksNextPageButton" page them; a perk's
    /// "_BuyView" shows while it is pointed at and buys it) and the level-up window ("levelUpObject/Close").
    /// </summary>
    public static partial class GameScene
    {
        /// <summary>The first perks page of each left button's group.</summary>
        static readonly int[] perkGroupPages = { 0, 3, 6, 9, 10, 11 };
        /// <summary>The first task page of each left button's group: the buildings, the flows, the tortures, the special task.</summary>
        static readonly int[] taskGroupPages = { 0, 3, 4, 5 };

        static void BuildHellProgress(SelectedInfoPanel_Construction selected)
        {
            var progress = gdc.hellProgressController;
            // Active in the scene: the card hides itself when it wakes.
            var card = Ui<HellProgressCard2>("HellProgressCard", selected.transform);
            card.role = BaseConstruction.BuildingRole.HELLPROGRESS;
            Sized(card, "_TasksItems", 6, 2);
            Sized(card, "_PerksItems", 3, 2);
            Sized(card, "_Stars", 10);
            Sized(card, "levelUpStars", 10);
            Sized(card, "_TasksLeftButtons", taskGroupPages.Length);
            Sized(card, "_PerksLeftButtons", perkGroupPages.Length);
            Sized(card, "_TaskInfoLabels", 1);
            Set(card, ("_StarSprites", Sprites(3)), ("levelUpStarsSprites", Sprites(2)), ("_EndGoalBackgrounds", Sprites(3)),
                ("_TasksLeftButtonsRegularSprites", Sprites(taskGroupPages.Length)), ("_TasksLeftButtonsActiveSprites", Sprites(taskGroupPages.Length)),
                ("_PerksLeftButtonsRegularSprites", Sprites(perkGroupPages.Length)), ("_PerksLeftButtonsActiveSprites", Sprites(perkGroupPages.Length)),
                ("_TasksPerPage", Assets.HellTaskPages.Select(page => new HellProgressCard2.HellProgressTaskPage { Tasks = page }).ToArray()),
                ("_TaskInfoTypePerPage", new int[Assets.HellTaskPages.Length]));
            // The level-up window plays an opening and a closing clip per level.
            card.levelUpAnimations = Enumerable.Range(0, 20).Select(i => new AnimationClip { name = "LevelUp" + i, length = 1f }).ToArray();
            card.levelUpDescriptionDocLoc = Assets.Loc("HellProgress", "LevelUp", "Hell has grown to level {0}.");
            card.levelUpHeaderDocLoc = Assets.Loc("HellProgress", "LevelUpHeader", "Level up!");
            // An end goal's words, in the order of HellProgressEndGoalType (None: every goal was met before one was picked).
            var endGoals = new[] { "Every end goal is met.", "Build 10 cafes", "Build 25 different decorations", "Build every kind of torture",
                "Upgrade the market 5 times", "Collect 100000 suffering", "Collect 10000 metal", "Collect 10000 coal", "Collect 2000 green crystals",
                "Collect 2000 blue crystals" };
            card.EndGoalsTexts = System.Enum.GetNames(typeof(HellProgressEndGoalType)).Select((n, i) => Assets.Loc("HellProgress", "EndGoal" + n, endGoals[i])).ToArray();
            card.EndGoalsLocked = Assets.Loc("HellProgress", "EndGoalLocked", "The end goal opens at level 10 with 49 sinners.");
            card.EndGoalsDone = Assets.Loc("HellProgress", "EndGoalDone", "Done:");
            Fill(card, 3);
            // What the card shows and hides is the card itself. Its parts lie where it switches them: the tasks' list (hidden
            // by the end goal) and page buttons on the tasks view, the perks and theirs on the perks view. The level-up
            // window opens over the HUD whether the card is open or not.
            UnityEngine.Object.Destroy(card.visual);
            card.visual = card.gameObject;
            card._DisableButton.gameObject.SetActive(false);
            Under(card, "_EndGoalViewToDisable", "_TasksItems");
            Under(card, "_TaskInfo", "_TaskInfoLabels");
            Under(card, "_EndGoalView", "_EndGoalText", "_EndGoalBg");
            Under(card, "_ViewTasks", "_EndGoalViewToDisable", "_TaskInfo", "_EndGoalView", "_EndGoalButton", "_EndGoalPadlock", "_TasksPageLabel",
                "_TasksNextPageButton", "_TasksPrevPageButton", "_TasksLeftButtons");
            Under(card, "_ViewPerks", "_PerksItems", "_PerksPageLabel", "_PerksNextPageButton", "_PerksPrevPageButton", "_PerksLeftButtons");
            Under(card, "levelUpObject", "levelUpStars", "levelUpText", "levelUpHeader");
            card.levelUpObject.transform.SetParent(hud, false);
            card.levelUpObject.SetActive(false);
            card.levelUpAnimator = card.levelUpObject.AddComponent<Animator>();
            Button("Close", card.levelUpObject.transform, "OK").onClick.AddListener(card.CloseLevelUpWindow);

            On((Component)Get(card, "_TasksTopButton"), EventTriggerType.PointerClick, card.ShowTasks);
            On((Component)Get(card, "_PerksTopButton"), EventTriggerType.PointerClick, card.ShowPerks);
            Bind(card, "_TasksNextPageButton", card.TasksNextPage);
            Bind(card, "_TasksPrevPageButton", card.TasksPrevPage);
            Bind(card, "_PerksNextPageButton", card.PerksNextPage);
            Bind(card, "_PerksPrevPageButton", card.PerksPrevPage);
            Bind(card, "_EndGoalButton", card.ShowEndGoal);
            var taskGroups = (Button[])Get(card, "_TasksLeftButtons");
            for (int i = 0; i < taskGroups.Length; i++)
            {
                int page = taskGroupPages[i];
                taskGroups[i].onClick.AddListener(() => card.TasksSetPage(page));
            }
            var groups = (Button[])Get(card, "_PerksLeftButtons");
            for (int i = 0; i < groups.Length; i++)
            {
                int page = perkGroupPages[i];
                groups[i].onClick.AddListener(() => card.PerksSetPage(page));
            }
            var tasks = (HellProgressCard_TaskItem[])Get(card, "_TasksItems");
            for (int i = 0; i < tasks.Length; i++)
            {
                var task = tasks[i];
                Set(task, ("_SlotIndex", i));
                foreach (var sprites in new[] { "_LockedSprites", "_DoneSprites", "_InProgressSprites", "_BuildButtonRegular", "_BuildButtonHover", "_BuildButtonClick" })
                    Set(task, (sprites, Sprites(tasks.Length)));
                foreach (var sprites in new[] { "_FlowManufactureSprites", "_FlowProductionSprites", "_FlowProvideSprites", "_TortureDoneSprites", "_TortureInProgressSprites", "_TortureNotDoneSprites" })
                    Set(task, (sprites, Sprites(3)));
                Sized(task, "_FlowImages", 3);
                Sized(task, "_FlowPlusImages", 2);
                Sized(task, "_TortureImages", 3);
                Bind(task, "_BuildButton", task.BuildClickHandler);
            }
            var perks = (HellProgressCard_PerkItem[])Get(card, "_PerksItems");
            for (int i = 0; i < perks.Length; i++)
            {
                var perk = perks[i];
                Set(perk, ("_SlotIndex", i));
                foreach (var sprites in new[] { "_Backgrounds", "_RegularButtonSprite", "_LockedButtonSprite", "_BuyButtonSprite" })
                    Set(perk, (sprites, Sprites(perks.Length)));
                On(perk, EventTriggerType.PointerEnter, perk.HoverStart);
                On(perk, EventTriggerType.PointerExit, perk.HoverEnd);
                Bind(perk, "_BuyView", perk.BuyClickHandler);
            }
            selected.allPanels.Add(card);
            progress.HPC2 = card;

            // The imps show when their perks are bought; Eve's demon form and throne animate once the hell progress runs.
            foreach (var imp in new Component[] { progress.ImpMaid, progress.ImpMistress, progress.ImpHRAssistant, progress.ImpHRDesk.transform })
                imp.gameObject.SetActive(false);
            progress.evaDemonForm.AddComponent<Animator>();
            progress.evesThrone.AddComponent<Animator>();
        }

        /// <summary>Puts the card's parts (a field's object, or each of an array's) under the object of another field.</summary>
        static void Under(Component card, string parent, params string[] parts)
        {
            var to = (GameObject)Get(card, parent);
            foreach (var part in parts)
                foreach (var o in Get(card, part) is System.Array array ? array.Cast<Object>() : new[] { (Object)Get(card, part) })
                    (o is GameObject go ? go.transform : ((Component)o).transform).SetParent(to.transform, false);
        }

        static void Bind(Component c, string button, UnityEngine.Events.UnityAction handler) => ((Button)Get(c, button)).onClick.AddListener(handler);
    }
}
