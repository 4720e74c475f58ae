using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// What the scene wires beside the HUD's panels: Home centring the camera on the gate, the sinner card's "FollowCamera"
    /// button and the sim list's rows (the camera follows the sinner), the cell info texts, the priorities overlay's marks,
    /// the resources bar's rows, and the tooltips that hovered elements open in HUD/TipWindow.
    /// </summary>
    public static partial class GameScene
    {
        static void BindHud()
        {
            var home = Asset<ScenarioActionMoveCameraToBuilding>("ActionMoveCameraToGate");
            home.spriteConstruction = Assets.Gate;
            Set(keyBindings, ("onHomePressed", home));

            var card = gdc.selectionPanelsCtrl.characterPanel;
            var follow = Localized(Button("FollowCamera", card.transform, "Follow", card.onCameraCenterClicked), "CharacterCard", "FollowCamera");
            // The button's tooltip texts are read for the tip window, on no label of their own.
            UnityEngine.Object.Destroy(card.followCameraHeaderText.optionalTextContainer.gameObject);
            UnityEngine.Object.Destroy(card.followCameraDescText.optionalTextContainer.gameObject);
            card.followCameraHeaderText = Assets.Loc("CharacterCard", "FollowCamera", "Follow");
            card.followCameraDescText = Assets.Loc("CharacterCard", "FollowCameraDesc", "The camera follows this sinner.");
            Hover(follow, card.onStartHover_FollowCam, card.onEndHover);
            Hover(card.sinImage, card.onSinHover, card.onEndHover);
            Hover(card.actions[0], card.onStartHover_Action_0, card.onEndHover);
            Hover(card.actions[1], card.onStartHover_Action_1, card.onEndHover);
            Hover(card.actions[2], card.onStartHover_Action_2, card.onEndHover);
            for (int i = 0; i < card.needIconElements.Length; i++)
            {
                var need = card.needIconElements[i];
                need.needIndex = i;
                need.usedNeed = Assets.Needs[i];
                Hover(need, need.onHover, need.onExitHover);
                On(need, EventTriggerType.PointerExit, card.onEndHover);
            }
            foreach (var building in gdc.selectionPanelsCtrl.GetComponentsInChildren<BaseConstructionPanel>(true))
            {
                Hover(building.buildingProduct, building.onStartHoverProduct, building.onEndHover);
                Hover(building.buildingTypeText, building.onStartHoverType, building.onEndHover);
                for (int i = 0; i < building._EffectSlots.Count; i++)
                {
                    int index = i;
                    Hover(building._EffectSlots[i].transform, p => building.onEffectTooltip(p, index), building.onEndHover);
                }
            }

            // A row of the sim list is a button: its click has the camera follow the sinner.
            var slot = ((GameObject)Get(charsMgr.simList, "slotPrefab")).GetComponent<SimListSlot>();
            var row = slot.gameObject.AddComponent<Button>();
            row.targetGraphic = slot.gameObject.AddComponent<Image>();
            row.onClick.AddListener(slot.onSlotClick);

            var priorities = gdc.mapTaskPriorityController;
            priorities.sprites.AddRange(Sprites(10));
            var mark = StandIn.NewPrefab("PriorityMark");
            mark.AddComponent<SpriteRenderer>();
            UnityEngine.Object.Destroy((GameObject)Get(priorities, "_priorityTaskPrefab"));
            Set(priorities, ("_priorityTaskPrefab", mark));
            // The overlay's header and how-to lie on its tip window, which shows while the overlay is on.
            foreach (var tip in new[] { priorities.priorityHeader, priorities.priorityText })
                tip.optionalTextContainer.transform.SetParent(priorities.priorityTipWindow.transform, false);
            priorities.priorityTipWindow.SetActive(false);
        }

        /// <summary>
        /// The resources bar: a row per resource (its name and value, a tooltip while hovered); the base resources on the bar,
        /// food, drinks and ingredients in their groups, which the bar's "Food", "Drinks" and "Ingredients" buttons open.
        /// </summary>
        static ResourcesInfoUI ResourcesBar()
        {
            var bar = Panel<ResourcesInfoUI>("Resources", hud, active: false);
            bar.expandedFood.SetActive(false);
            bar.expandedDrinks.SetActive(false);
            bar.expandedIngredients.SetActive(false);
            // The groups' buttons: their captions are the bar's localized group names.
            foreach (var (group, click) in new (string, UnityEngine.Events.UnityAction)[]
                { ("Food", bar.foodButtonClicked), ("Drinks", bar.drinksButtonClicked), ("Ingredients", bar.ingredientsButtonClicked) })
                bar.localizedResourceGroup.Add(Assets.Loc("ResourceGroups", group, group, Button(group, bar.transform, group, click).GetComponentInChildren<TMPro.TextMeshProUGUI>()));
            foreach (var resource in Assets.ResourcesData.resources)
            {
                var group = resource.Category == Resource.ResourceCategory.Food ? bar.expandedFood.transform
                    : resource.Category == Resource.ResourceCategory.Drink ? bar.expandedDrinks.transform
                    : resource.Category == Resource.ResourceCategory.Ingridient ? bar.expandedIngredients.transform : bar.transform;
                var element = Ui<ResourceUIElement>(resource.Type.ToString(), group);
                Set(element, ("Resource", resource), ("nameText", Label("Name", element.transform)), ("valueText", Label("Value", element.transform)),
                    ("tipWindow", gdc.TipWindow));
                Hover(element, element.handleHover, element.onEndHover);
                bar.resourceElements.Add(element);
            }
            bar.gameObject.SetActive(true);
            return bar;
        }

        /// <summary>
        /// The texts the select action shows for a pointed cell: a locked one, soil, and each ore's three tiers (coal, metal,
        /// blue and green crystals); X is what digging it gives.
        /// </summary>
        static System.Collections.Generic.List<ObjectLocalizedText> CellTexts()
        {
            var texts = List(Assets.Loc("CellInfo", "Locked", "Unexplored rock"), Assets.Loc("CellInfo", "Soil", "Soil: <X> dirt"));
            foreach (var ore in new[] { "Coal", "Metal", "Blue crystals", "Green crystals" })
                foreach (var tier in new[] { "A poor", "A", "A rich" })
                    texts.Add(Assets.Loc("CellInfo", ore + tier, $"{tier} vein of {ore.ToLower()}: <X>"));
            return texts;
        }

        /// <summary>Pointer enter and exit on the element call the handlers, with the pointer's screen point, as the scene binds hovers.</summary>
        static void Hover(Component c, Action<Vector2> start, UnityEngine.Events.UnityAction end)
        {
            var trigger = c.GetComponent<EventTrigger>();
            if (!trigger)
                trigger = c.gameObject.AddComponent<EventTrigger>();
            var enter = new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter };
            enter.callback.AddListener(data => start(((PointerEventData)data).position));
            trigger.triggers.Add(enter);
            On(c, EventTriggerType.PointerExit, end);
        }
    }
}
