using System;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The sinner card's two pages, as its prefab held them: "basePanel" (name, age and sex, needs, queue, skill values,
    /// traits, sin, sanity, modifiers) shows first; "secondPanel2" (each skill's name, bars, modifiers and priority, with a
    /// "Priority" label and a "Low" or "High" mark, and the traits again) shows from the card's second page button. The
    /// portrait, the close and page buttons and the camera's follow button stay on the card, on both pages.
    /// </summary>
    public static partial class GameScene
    {
        static void CharacterCardPages(SelectedInfoPanel_Character card)
        {
            var second = card.secondPanel2.transform;
            // The second page's traits are a panel of their own (the generic fill handed it the first page's).
            card.traitsPanel2 = (ParamatersTraitsPanel)Made(typeof(ParamatersTraitsPanel), "traitsPanel2", second, 1);
            foreach (var labels in new[] { "secondPanelPrioLabels", "secondPanelPrioLowLabels", "secondPanelPrioHighLabels" })
                Sized(card, labels, 4);
            for (int i = 0; i < 4; i++)
            {
                card.secondPanelPrioLowLabels[i].transform.SetParent(card.secondPanelPrioLow[i].transform, false);
                card.secondPanelPrioHighLabels[i].transform.SetParent(card.secondPanelPrioHigh[i].transform, false);
            }
            Under(second, card.secondPanelSkillsLabel, card.secondPanelTraitsLabel, card.secondPanelSkillNames, card.secondPanelPrioLabels,
                card.secondPanelPrioLow, card.secondPanelPrioHigh, card.secondPanelSkillBars, card.secondPanelSkillMods);
            Under(card.basePanel.transform, card.uiData, card.hungerSliderContainer, card.hungerSlider, card.hungerTextValue, card.hungerSliderSprite,
                card.thirstSliderContainer, card.thirstSlider, card.thirstTextValue, card.thirstliderSprite,
                card.tirednessSliderContainer, card.tirednessSlider, card.tirednessTextValue, card.tirednessSliderSprite,
                card.evacuationSliderContainer, card.evacuationSlider, card.evacuationTextValue, card.evacuationSprite, card.needIconElements,
                card.actions, card.arrowsActions, card.queueText.optionalTextContainer,
                card.barteningSkillValue, card.cookingSkillValue, card.diggingSkillValue, card.craftingSkillValue, card.constructingSkillValue,
                card.researchingSkillValue, card.traitsPanel, card.traitsHeaderText.optionalTextContainer, card.sinImage,
                card.sinHeaderText.optionalTextContainer, card.sanityPanel, card.SanityText.optionalTextContainer, card.modifiersPanel,
                card.ModifiersText.optionalTextContainer);
            card.secondPanel2.SetActive(false);
        }

        /// <summary>Puts the parts (objects, components or arrays of them) under the page.</summary>
        static void Under(Transform page, params object[] parts)
        {
            foreach (var part in parts.SelectMany(p => p is Array many ? many.Cast<object>() : new[] { p }))
                (part is GameObject go ? go.transform : ((Component)part).transform).SetParent(page, false);
        }
    }
}
