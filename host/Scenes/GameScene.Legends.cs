using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The legends: their template (a sinner whose Character is a LegendCharacter, with an outfit slot over the body for
    /// each outfit position its set dresses) and the Wall of Legends' card, "LegendSummonCard": a slot per legend
    /// ("CardSlots<i>") whose "buyButton" summons him for his price.
    /// </summary>
    public static partial class GameScene
    {
        static GameObject LegendTemplate(Transform parent)
        {
            var go = SinnerTemplate(parent, legend: true);
            var body = go.transform.Find("Body");
            foreach (var position in new[] { LegendOutfitController.OutfitPosition.Hat, LegendOutfitController.OutfitPosition.Body })
            {
                var slot = Add<SpriteRenderer>("Outfit" + position, body).gameObject.AddComponent<LegendOutfit>();
                slot.outfitPosition = position;
                Set(slot, ("parent", body.GetComponent<SpriteRenderer>()));
            }
            go.AddComponent<LegendOutfitController>();
            return go;
        }

        /// <summary>The Wall of Legends' card; the characters' manager names it as the legends' panel.</summary>
        static void BuildLegendCard(SelectedInfoPanel_Construction selected)
        {
            // Active in the scene: the card hides itself when it wakes. What it shows and hides is the card itself; the time
            // left to the next summon lies on the blocker screen.
            var card = Panel<LegendSummonCardPanel>("LegendSummonCard", selected.transform, depth: 3);
            card.role = BaseConstruction.BuildingRole.WALLOFLEGENDS;
            UnityEngine.Object.Destroy(card.visual);
            card.visual = card.gameObject;
            card._DisableButton.gameObject.SetActive(false);
            Set(card, ("timeForNextLegend", 30f));
            var blocker = ((GameObject)Get(card, "timeoutBlockerScreen")).transform;
            foreach (var part in new[] { "timeLeftSlider", "timeLeftText", "legendBoughtNameText" })
                ((Component)Get(card, part)).transform.SetParent(blocker, false);
            for (int i = 0; i < card.CardSlots.Length; i++)
            {
                int index = i;
                var slot = card.CardSlots[i];
                slot.ID = i + 1;
                Set(slot, ("essenceIncrease", 50), ("blueCrystalIncrease", 5));
                var buy = (Button)Get(slot, "buyButton");
                buy.onClick.AddListener(() => card.TryBuyLegend(index));
                On(slot, EventTriggerType.PointerEnter, slot.onSlotHover);
                On(slot, EventTriggerType.PointerExit, slot.onSlotHoverEnd);
                On(buy, EventTriggerType.PointerEnter, slot.onButtonHoverEffect);
                On(buy, EventTriggerType.PointerExit, slot.onButtonHoverEnd);
            }
            ((Button)Get(card, "previousPageButton")).onClick.AddListener(() => card.changePageBy(-1));
            ((Button)Get(card, "nextPageButton")).onClick.AddListener(() => card.changePageBy(1));
            selected.allPanels.Add(card);
            Set(charsMgr, ("legendSummonCardPanel", card));
        }
    }
}
