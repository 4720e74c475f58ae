using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The cards and lists beside the building cards: the devil's card, the card that replaces a sinner, the sim list's
    /// parts, the mirror of the soul, the pages of the limbo's and the altar's slots, and the words of the texts that
    /// the generic fill names after their fields.
    /// </summary>
    public static partial class GameScene
    {
        /// <summary>The words of localized texts (by declaring class and field) whose field names don't say them.</summary>
        static readonly Dictionary<string, string> texts = new Dictionary<string, string>
        {
            ["LocalizationSOUpdater.cycleLocalizedText"] = "Cycle", ["LocalizationSOUpdater.baseAmountText"] = "Base",
            ["LocalizationSOUpdater.skillBonusText"] = "Skill bonus", ["LocalizationSOUpdater.bonusText"] = "Bonus",
            ["LocalizationSOUpdater.sinText"] = "Sin", ["LocalizationSOUpdater.modifierBonusText"] = "Modifiers",
            ["LocalizationSOUpdater.amountText"] = "Amount", ["LocalizationSOUpdater.currentAmountText"] = "Current amount",
            ["LocalizationSOUpdater.noSkillNeededText"] = "No skill needed",
            ["LocalizationSOUpdater.secText"] = "s", ["LocalizationSOUpdater.secTimeText"] = "s",
            ["LocalizationSOUpdater.tortureType"] = "Torture", ["LocalizationSOUpdater.provideType"] = "Provide",
            ["LocalizationSOUpdater.productionType"] = "Production", ["LocalizationSOUpdater.manufactureType"] = "Manufacture",
            ["LocalizationSOUpdater.lightType"] = "Light", ["LocalizationSOUpdater.movementType"] = "Movement",
            ["LocalizationSOUpdater.researchType"] = "Research", ["LocalizationSOUpdater.decorationType"] = "Decoration",
            ["LocalizationSOUpdater.crystalsType"] = "Crystals", ["LocalizationSOUpdater.specialType"] = "Special",
            ["LocalizationSOUpdater.buildingCard_waitingForFreeSinner"] = "Waiting for a free sinner",
            ["LocalizationSOUpdater.buildingCard_someoneIsComming"] = "A sinner is coming",
            ["BaseConstructionPanel.cycleName"] = "Cycle", ["BaseConstructionPanel.sinnersHeaderText"] = "Sinners",
            ["BaseConstructionPanel.productSectionHeaderText"] = "Product", ["BaseConstructionPanel.overallLeftMiddleHeaderName"] = "Product",
            ["BaseConstructionPanel.cycleTimeText"] = "Cycle time", ["BaseConstructionPanel.skillsHeaderText"] = "Skills",
            ["BaseConstructionPanel.upgradeName"] = "Upgrade", ["BaseConstructionPanel.upgradeDescription"] = "Upgrades the building to its next level",
            ["BaseConstructionPanel.buildingName"] = "", ["BaseConstructionPanel.buildingDesc"] = "",
            ["DevilPanel.timeLeftText"] = "Time left", ["DevilSummonCardSlot.devilTimeSlot"] = "Time",
            ["DevilSummonCardSlot.summonLocalizedText"] = "Summon", ["MarketSpecialOfferSlot._ArtifactHoverVault"] = "Not for sale yet",
            ["ArtifactsCardSlot._durabilityText"] = "Durability", ["ArtifactsCardSlot._minuteText"] = "min",
            ["ArtifactsCardSlot._activeEffectForText"] = "Active for", ["LimboCardSlot.skills"] = "Skills", ["LimboCardSlot.traits"] = "Traits",
            ["SimListSlot.noQueueLocalizedText"] = "No queue", ["SimListSlot.limboButtonLocalizedText"] = "Buy back",
            ["BuildingChoiceUI._AllHoverHeaderLocalizedText"] = "All", ["BuildingChoiceUI._AllHoverDescriptionLocalizedText"] = "All the buildings of the category",
            ["LocalizationSOUpdater.NotificationButton"] = "Notifications", ["LocalizationSOUpdater.cantDoIt"] = "Can't do it",
            ["LocalizationSOUpdater.simInCriticalState"] = "The sinner is in a critical state", ["LocalizationSOUpdater.gotItText"] = "Got it",
            ["LocalizationSOUpdater.productHoverProduce"] = "Makes ${value} ${product} a cycle",
            ["LocalizationSOUpdater.productHoverUsingProduce"] = "Uses ${value} ${product} a cycle",
            ["LocalizationSOUpdater.productHoverUsingProvide"] = "Serves ${value} ${product} a cycle",
            ["PopulationUIControl.populationHeaderText"] = "Population", ["PopulationUIControl.sinnerText"] = "Sinners",
            ["PopulationUIControl.devilsText"] = "Devils", ["MapTaskPriorityController.priorityHeader"] = "Priorities",
            ["MapTaskPriorityController.priorityText"] = "Left click on a task raises its priority, right click lowers it.",
            ["MapTaskPriorityController.buttonText"] = "Priorities", ["ResearchTechPanel.PanelHeaderTranlsation"] = "Research",
            ["SaveMenuControl.saveGameHeader"] = "Save game", ["CurrentRandomEventUI.DocLoc_header"] = "Current event",
            ["SelectedInfoPanel_Character.queueText"] = "Queue", ["SelectedInfoPanel_Character.sinHeaderText"] = "Sin",
            ["SelectedInfoPanel_Character.traitsHeaderText"] = "Traits", ["SelectedInfoPanel_Character.SanityText"] = "Sanity",
            ["SelectedInfoPanel_Character.ModifiersText"] = "Modifiers", ["SelectedInfoPanel_Character.TraitsText"] = "Traits",
            ["SelectedInfoPanel_Character.SkillsText"] = "Skills", ["SelectedInfoPanel_Character.PrioText"] = "Priority",
            ["SelectedInfoPanel_Character.PrioLowText"] = "Low", ["SelectedInfoPanel_Character.PrioHighText"] = "High",
            ["SelectedInfoPanel_Character.prioritesBlockedHeaderText"] = "Priorities blocked",
            ["SelectedInfoPanel_Character.prioritesBlockedDescriptionText"] = "The sinner's work priorities can't be changed now.",
            ["TortureConstructionPanel.traitsHeader"] = "Traits", ["LimboCardPanel.buildingName"] = "Limbo",
            ["LimboBuySinnerButton.buyBackButton"] = "Buy back",
        };

        /// <summary>
        /// Localized texts that have no label of their own: the code copies them into other labels, shows them in a tip, points
        /// them at another label, or reads them nowhere.
        /// </summary>
        static readonly HashSet<string> unlabelled = new HashSet<string>
        {
            "BaseConstructionPanel.skillText", "BaseConstructionPanel.skillName", "BaseConstructionPanel.upgradeName", "BaseConstructionPanel.upgradeDescription",
            "BaseConstructionPanel.productGivenTextToParse", "BaseConstructionPanel.resourceNeedTextToParse", "BaseConstructionPanel.typeName",
            "BaseConstructionPanel.fuseCardText", "BaseConstructionPanel.fuseCardHeader", "BaseConstructionPanel.fuseCardDesc", "BaseConstructionPanel.fuseCardTurnOnBtn",
            "MarketSpecialOfferSlot._ArtifactHoverVault", "ArtifactsCardSlot._durabilityText", "ArtifactsCardSlot._minuteText", "ArtifactsCardSlot._activeEffectForText",
            "BuildingChoiceUI.localizedName", "BuildingChoiceUI._AllHoverHeaderLocalizedText", "BuildingChoiceUI._AllHoverDescriptionLocalizedText",
            "BuildingButton.nameText", "BuildingButton.descriptionText", "BuildingButton.typeText", "ButtonBuild.buttonLocalizedText",
            "SelectedInfoPanel_Character.TraitsText", "SelectedInfoPanel_Character.SkillsText", "SelectedInfoPanel_Character.PrioText",
            "SelectedInfoPanel_Character.PrioLowText", "SelectedInfoPanel_Character.PrioHighText",
            "SelectedInfoPanel_Character.prioritesBlockedHeaderText", "SelectedInfoPanel_Character.prioritesBlockedDescriptionText",
            "HellProgressCard2.EndGoalsDone", "HellProgressCard2.EndGoalsLocked", "HellProgressCard2.levelUpDescriptionDocLoc",
            "HellProgressCard2.levelUpHeaderDocLoc", "Translations.Locked", "Translations.Researchable", "Translations.Paid",
            "Translations.Developing", "Translations.Developed", "CurrentRandomEventUI.DocLoc_header",
        };

        /// <summary>
        /// The building card's section headers (cycle, sinners, product, skills): only the work buildings' cards (workCards),
        /// which show the sinners at work and their cycle, have labels for them.
        /// </summary>
        static readonly HashSet<string> sectionHeaders = new HashSet<string>
        {
            "BaseConstructionPanel.cycleName", "BaseConstructionPanel.sinnersHeaderText", "BaseConstructionPanel.productSectionHeaderText",
            "BaseConstructionPanel.overallLeftMiddleHeaderName", "BaseConstructionPanel.cycleTimeText", "BaseConstructionPanel.skillsHeaderText",
        };

        static readonly HashSet<System.Type> workCards = new HashSet<System.Type>
        {
            typeof(ProductionConstructionPanel), typeof(ManufactureConstructionPanel), typeof(ProvideConstructionPanel), typeof(TortureConstructionPanel),
            typeof(ManufactureProvideConstructionPanel), typeof(ProductionProvideConstructionPanel),
        };

        static string Key(FieldInfo f) => f.DeclaringType.Name + "." + f.Name;

        /// <summary>The words of a localized text field (see texts), else its name in words.</summary>
        static string TextOf(FieldInfo f) => texts.TryGetValue(Key(f), out var words) ? words : Words(f.Name);

        /// <summary>Whether a localized text field of that owner has a label of its own (see unlabelled and sectionHeaders).</summary>
        static bool Labelled(FieldInfo f, object owner) =>
            !unlabelled.Contains(Key(f)) && (!sectionHeaders.Contains(Key(f)) || workCards.Contains(owner.GetType()));

        /// <summary>The card of a summoned devil ("DevilCard"): his name, effect and the time he has left.</summary>
        static DevilPanel DevilCard(Transform cards)
        {
            var card = Card<DevilPanel>("DevilCard", cards, BaseConstruction.BuildingRole.DEVIL);
            card._DisableButton.gameObject.SetActive(false);
            return card;
        }

        /// <summary>
        /// The card that replaces a sinner ("ReplaceSinnerCard", opened by a sim list row's exchange button): an option per
        /// speed, "Option<i>" with its cost; a pointer over it shows "Option<i>Hovered", whose click chooses it; an option
        /// too dear or a replacement under way shows "Option<i>Locked". "Back" closes it.
        /// </summary>
        static ReplaceSinnerCard ReplaceSinnerCard(Transform cards)
        {
            var card = Card<ReplaceSinnerCard>("ReplaceSinnerCard", cards, BaseConstruction.BuildingRole.REPLACE_SINNER);
            card._DisableButton.gameObject.SetActive(false);
            int options = HellProgressController.ImpHRCost.Length;
            foreach (var field in new[] { "_ButtonsDefault", "_ButtonsHovered", "_ButtonsLocked", "_ButtonsDefaultLabels", "_ButtonsLockedLabels" })
                Sized(card, field, options);
            var plain = (GameObject[])Get(card, "_ButtonsDefault");
            var hovered = (GameObject[])Get(card, "_ButtonsHovered");
            var locked = (GameObject[])Get(card, "_ButtonsLocked");
            for (int i = 0; i < options; i++)
            {
                int index = i;
                plain[i].name = "Option" + i;
                hovered[i].name = "Option" + i + "Hovered";
                locked[i].name = "Option" + i + "Locked";
                ((Component)((Object[])Get(card, "_ButtonsDefaultLabels"))[i]).transform.SetParent(plain[i].transform, false);
                ((Component)((Object[])Get(card, "_ButtonsLockedLabels"))[i]).transform.SetParent(locked[i].transform, false);
                var choose = hovered[i].AddComponent<Button>();
                choose.targetGraphic = choose.image = hovered[i].AddComponent<Image>();
                choose.onClick.AddListener(() => card.SetSetting(index));
                On(plain[i].transform, EventTriggerType.PointerEnter, () => card.HoverStart(index));
                On(hovered[i].transform, EventTriggerType.PointerExit, card.HoverEnd);
            }
            Localized(Button("Back", card.transform, "Back", card.BackClickHandler));
            return card;
        }

        /// <summary>
        /// The sim list: six rows high ("scrollBar" pages it, 1 at the top), its dropdowns, sort marks and headers on its visual.
        /// A header ("Header0" name, "Header1" state, "Header6" traits, "Header7" sin, "Header8" limbo) sorts by its column,
        /// "Header2" and "Header3" turn the order of the need and skill chosen in the dropdowns.
        /// </summary>
        static void PrepareSimList(SimListPanel list)
        {
            var visual = list.visualParent.transform;
            var loc = (SimListLocalization)Get(list, "loc");
            // One dropdown and one scrollbar under both their names: the localization fills the options the list sorts by.
            foreach (var (field, one) in new (string, Component)[] { ("needsDropdown", (Component)Get(loc, "needsDropdown")),
                ("skillDropdown", (Component)Get(loc, "skillDropdown")), ("scrollbar", list.scrollBar) })
            {
                Object.Destroy(((Component)Get(list, field)).gameObject);
                Set(list, (field, one));
            }
            list.needsDropdown.onValueChanged.AddListener(list.handleNeedDropdown);
            list.skillDropdown.onValueChanged.AddListener(list.handleSkillDropdown);
            foreach (var part in new Component[] { loc, list.realLabelNeed, list.fakeLabelNeed, list.realLabelSkill, list.fakeLabelSkill }
                .Concat((Image[])Get(list, "arrowImages")))
                part.transform.SetParent(visual, false);
            var headers = (ObjectLocalizedText[])Get(list, "tableLocalizedHeaders");
            foreach (var (column, words) in new[] { (0, "Name"), (1, "State"), (2, "Need"), (3, "Skill"), (6, "Traits"), (7, "Sin"), (8, "Limbo") })
            {
                var header = Button("Header" + column, visual);
                header.onClick.AddListener(column == 2 ? list.ToggleSortModeNeeds : column == 3 ? list.ToggleSortModeSkills : () => list.sortByColumn(column));
                headers[column] = Assets.Loc("SimList", "Header" + column, words, Label("Text", header.transform));
            }
            list.viewport.sizeDelta = new Vector2(list.viewport.sizeDelta.x, 6 * (30 + list.slotMarginY) - list.slotMarginY);
            list.scrollBar.value = 1f;
        }

        /// <summary>
        /// The mirror of the soul (shut until opened): its list of the sinners, a row each whose second child shows his portrait
        /// and third his name, with his parameters on the row.
        /// </summary>
        static MirrorOfTheSoulPanel MirrorOfTheSoul()
        {
            var mirror = Ui<MirrorOfTheSoulPanel>("MirrorOfTheSoul", hud, active: false);
            mirror.charactersManager = charsMgr;
            mirror.sinnerListParent = Ui("Sinners", mirror.transform);
            var row = StandIn.NewPrefab("MirrorSinner");
            row.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 30);
            Image("Frame", row.transform);
            Image("Portrait", row.transform);
            Label("Name", row.transform);
            row.AddComponent<Character>();
            mirror.sinnerPanelPrefab = row;
            return mirror;
        }

        /// <summary>A limbo card slot: what it shows of a sinner lies on its "sinnerToBuyPage", which an empty slot hides.</summary>
        static void LimboSlotPage(Component slot)
        {
            var page = ((GameObject)Get(slot, "sinnerToBuyPage")).transform;
            foreach (var part in new[] { "sinnerName", "sinnerPortraitImage", "sinnerSinText", "sinnerSinImage", "limboSkillsContainer", "limboTraitsContainer", "limboBuySinnerButton" })
                ((Component)Get(slot, part)).transform.SetParent(page, false);
            foreach (var label in new[] { "skills", "traits" })
                ((ObjectLocalizedText)Get(slot, label)).optionalTextContainer.transform.SetParent(page, false);
        }

        /// <summary>
        /// An altar card slot: the artifact's name, description, icon and durability lie on its front page, the time to buy
        /// ("_decreaseTimeButton", "_increaseTimeButton") and its cost on its back page, shown while the pointer is over the
        /// slot; an empty slot hides both. "UseButton2" (the use button while hovered) starts hidden.
        /// </summary>
        static void ArtifactSlotPages(ArtifactsCardSlot slot)
        {
            foreach (var (page, parts) in new[] { ("FrontPage", new[] { "NameLabel", "DescLabel", "Icon", "DurabilityLabel", "DurabilityValueLabel" }),
                ("BackPage", new[] { "_increaseTimeButton", "_decreaseTimeButton", "CurrentTimeLabel", "CostLabel", "_activeForLabel" }) })
                foreach (var part in parts)
                    ((Component)Get(slot, part)).transform.SetParent(((GameObject)Get(slot, page)).transform, false);
            ((Button)Get(slot, "UseButton2")).gameObject.SetActive(false);
            On(slot, EventTriggerType.PointerEnter, slot.onSlotHover);
            On(slot, EventTriggerType.PointerExit, slot.onSlotHoverEnd);
        }
    }
}
