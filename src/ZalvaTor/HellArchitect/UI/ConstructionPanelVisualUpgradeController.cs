/*
 * Previews a construction's upgrade on its ConstructionPanel. Run compares the current
 * construction with its upgradeBuildingOption section by section: character effects, traits, cycle
 * time, spare sinner slots, resource inputs and outputs, and the overall card. Wherever the two
 * differ, it recolors or blanks the panel widgets. EndUpgradedVisualHoverIfAlreadyShown reverses
 * this using colors, sprites and texts cached during Run, and only acts after a completed Run.
 * init must come first, because every step reads panelOwner.
 */
using System;
using Opencoding.CommandHandlerSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ZalvaTor.HellArchitect.UI
{
    public class ConstructionPanelVisualUpgradeController
    {
        ConstructionPanel panelOwner;
        private Color upgradedSpriteColor = new Color(0,255,0);
        private Color upgradedTextColor = new Color(0, 80, 0);
        private Color cachedEffectTextColor = new Color(1,1,1);
        public Color cachedTraitSpriteColor = Color.white;
        public Color cachedTraitTextColor = Color.white;
        /// <summary>
        /// Lets callers tell whether the preview is currently applied to the panel.
        /// </summary>
        public bool UpgradedEffectShown => upgradedEffectShown;

        private bool upgradedEffectShown = false;

        private Color whiteColor = Color.white;

        /// <summary>
        /// Snapshots taken during Run so that EndUpgradedVisualHoverIfAlreadyShown can put the
        /// panel back.
        /// </summary>
        private Color cachedCycleColor;
        private Color cachedCycleInButtonColor;
        private Color cachedCardSumLabelColor;
        /// <summary>
        /// Sized to the full slot count, so it shares indices with the slot views even though only
        /// the upper slots are filled.
        /// </summary>
        private string[] cachedSlotLabelTexts;
        /// <summary>
        /// Restores only the highlight colors and the trait color caches; upgradedEffectShown and
        /// the other caches keep their values.
        /// </summary>
        internal void resetData()
        {
            upgradedSpriteColor = new Color(0, 255, 0);
            upgradedTextColor = new Color(0, 80, 0);
            cachedTraitSpriteColor = Color.white;
            cachedTraitTextColor = Color.white;
            
        }
        public void init(ConstructionPanel panel)
        {
            resetData();
            panelOwner = panel;
        }
        /// <summary>
        /// Compares each upgrade effect with the current effect at the same index, as whole amounts
        /// per cycle (per-second value times cycle time, truncated). Any difference paints that
        /// stat's background with the upgrade color. For example, 0.5/s over 10 s gives 5, and
        /// 0.55/s over 10 s also gives 5, so no highlight.
        /// </summary>
        public void UpdateEffectsColors()
        {
            BaseConstruction upgrType = panelOwner.Construction.construct;

            EffectOnCharAction[] actions = upgrType.productManagement.getType(upgrType.role).GetEffectsOnCharacters();
            EffectOnCharAction[] upgrActions = upgrType.desc.upgradeBuildingOption.productManagement.getType(upgrType.desc.upgradeBuildingOption.role).GetEffectsOnCharacters();
            // If the upgrade has no effects, there is nothing to compare.
            if (upgrActions == null)
                return;
            for (int i = 0; i < upgrActions.Length; i++)
            {
                if (upgrActions[i] != null)
                {
                    // Indices beyond the current building's effect list are skipped, so only
                    // indices present on both can be highlighted.
                    if (i >= actions.Length)
                    {
                        continue;
                    }

                    // Production-provide buildings compare the single improved effect of each
                    // building instead of the action at index i. A change therefore highlights
                    // every non-null index.
                    if (upgrType.role == BaseConstruction.BuildingRole.PRODUCTION_PROVIDE)
                    {
                        int test = (int)(upgrType.productManagement.getType(upgrType.role).getImprovedEffect().valuePerSec * upgrType.getCycleTime());
                        int test2 = (int)(upgrType.desc.upgradeBuildingOption.productManagement.productionProvideType.getImprovedEffect().valuePerSec * upgrType.desc.upgradeBuildingOption.getCycleTime());
                        if (test != test2)
                        {
                            cachedEffectTextColor = panelOwner.StatsView.ValueLabels[i].color;
                            panelOwner.StatsView.ValueLabelsBackgrounds[i].color = GlobalDataContainer.It.mainSettings.UpgradeUpdaterData.UpgradeSpriteChangeColor;
                        }
                    }
                    else
                    {
                        // A missing current action counts as 0.
                        int test = actions[i] == null ? 0 : (int)(actions[i].valuePerSec * upgrType.getCycleTime());
                        int test2 = (int)(upgrActions[i].valuePerSec * upgrType.desc.upgradeBuildingOption.getCycleTime());
                        if (i >= actions.Length || actions[i] == null || test != test2)
                        {
                            cachedEffectTextColor = panelOwner.StatsView.ValueLabels[i].color;
                            panelOwner.StatsView.ValueLabelsBackgrounds[i].color =GlobalDataContainer.It.mainSettings.UpgradeUpdaterData.UpgradeSpriteChangeColor;
                        }
                    }
                  
                }
            }
        }

        /// <summary>
        /// Only torture buildings preview traits. The method first caches the first label's color
        /// and the fourth icon's color. It then highlights each upgrade trait that the current
        /// building lacks, using that trait's index in the upgrade list for both icon and label.
        /// </summary>
        public void updateTraitsColors()
        {
            BaseConstruction upgrType = panelOwner.Construction.construct;
            if (upgrType.role != BaseConstruction.BuildingRole.TORTURE)
                return;
            if (panelOwner.TraitsView.Labels.Length > 0)
            {
                cachedTraitTextColor = panelOwner.TraitsView.Labels[0].color;
            }
            if (panelOwner.TraitsView.IconsRenderers.Length >= 4)
            {
                cachedTraitSpriteColor = panelOwner.TraitsView.IconsRenderers[3].color;
            }

            CharacterSubTrait[] t1 = upgrType.buildingTraits;
            CharacterSubTrait[] t2 = upgrType.desc.upgradeBuildingOption.buildingTraits;
            for (int i = 0; i < upgrType.desc.upgradeBuildingOption.buildingTraits.Length; i++)
            {
                if (!Array.Exists(upgrType.buildingTraits, e => e == upgrType.desc.upgradeBuildingOption.buildingTraits[i]))
                {
                    int j = i;
                    panelOwner.TraitsView.IconsRenderers[j].GetComponent<Image>().color = GlobalDataContainer.It.mainSettings.UpgradeUpdaterData.UpgradeSpriteChangeColor;
                    panelOwner.TraitsView.Labels[i].color = GlobalDataContainer.It.mainSettings.UpgradeUpdaterData.UpgradeChangeTextColor;
                }
            }
        }

        /// <summary>
        /// Slots from maxCharsUsingObject upward are beyond the current building's capacity. Their
        /// sprites go into the global CachedSimSlotImage and their labels into
        /// cachedSlotLabelTexts. They are then blanked and shown with the highlighted empty avatar.
        /// For example, with capacity 2 and four slot views, slots 2 and 3 change.
        /// </summary>
        public void updateCharacterSlotsColors()
        {
            BaseConstruction currentUpgrade = panelOwner.Construction.construct;
            BaseConstruction propertyUpgrade = panelOwner.Construction.construct.desc.upgradeBuildingOption;
            if (panelOwner.SinnersView == null)
                return;
            cachedSlotLabelTexts = new string[panelOwner.SinnersView.Sinners.Length];
            for (int i = currentUpgrade.maxCharsUsingObject; i < panelOwner.SinnersView.Sinners.Length; i++)
            {
                GlobalDataContainer.It.mainSettings.UpgradeUpdaterData.CachedSimSlotImage[i] = panelOwner.SinnersView.Sinners[i].PhotoImage.sprite;

                if (i >= panelOwner.SinnersView.Sinners.Length)
                    break;
                cachedSlotLabelTexts[i] = panelOwner.SinnersView.Sinners[i].Label.text;
                panelOwner.SinnersView.Sinners[i].Label.text = "";
                panelOwner.SinnersView.Sinners[i].PhotoImage.sprite = GlobalDataContainer.It.mainSettings.UpgradeUpdaterData.SimAvatarBlankHighlighted;
            }
        }
        public void updateCycleTimeColors()
        {
            // The color is cached before the early return, so the restore has a value even when
            // there is no upgrade or the cycle time is unchanged.
            cachedCycleColor = panelOwner.CycleView.ValueLabel.color;
            BaseConstruction upgrType = panelOwner.Construction.construct;
            if (upgrType.desc.upgradeBuildingOption == null || upgrType.getCycleTime() == upgrType.desc.upgradeBuildingOption.getCycleTime())
                return;
            panelOwner.CycleView.ValueLabel.color = GlobalDataContainer.It.mainSettings.UpgradeUpdaterData.UpgradeChangeTextColor;
        }
        /// <summary>
        /// Reverses updateCharacterSlotsColors over the same index range. It relies on Run having
        /// filled cachedSlotLabelTexts and CachedSimSlotImage.
        /// </summary>
        private void handleSinnersViewOver()
        {
            if (panelOwner.SinnersView != null)
            {
                for (int i = panelOwner.Construction.construct.maxCharsUsingObject; i < panelOwner.SinnersView.Sinners.Length; i++)
                {
                    panelOwner.SinnersView.Sinners[i].PhotoImage.sprite = GlobalDataContainer.It.mainSettings.UpgradeUpdaterData.CachedSimSlotImage[i];
                    panelOwner.SinnersView.Sinners[i].Label.text = cachedSlotLabelTexts[i];
                }
            }
        }

        /// <summary>
        /// Icons go back to white and labels to the color cached in updateTraitsColors.
        /// </summary>
        private void resetTraitsColors()
        {
            if (panelOwner.TraitsView != null)
            {
                for (int i = 0; i < panelOwner.TraitsView.IconsRenderers.Length; i++)
                {
                    panelOwner.TraitsView.IconsRenderers[i].color = Color.white;
                }
                for (int i = 0; i < panelOwner.TraitsView.Labels.Length; i++)
                {
                    panelOwner.TraitsView.Labels[i].color = this.cachedTraitTextColor;
                }
            }
        }

        public void updateProductionOnCard()
        {
            BaseConstruction upgrType = panelOwner.Construction.construct;
            BaseConstruction propertyUpgr = panelOwner.Construction.construct.desc.upgradeBuildingOption;
            ConstructionProduct.BaseType type = upgrType.productManagement.getType(upgrType.role);
            ConstructionProduct.BaseType propertyType = propertyUpgr.productManagement.getType(propertyUpgr.role);
        }

        /// <summary>
        /// Highlights each input background where the upgrade's per-cycle cost differs or the
        /// current building has no input at that index. Output 0 is highlighted when the first
        /// manufactured type or the base value changes.
        /// </summary>
        public void updateResourceChange()
        {
            if (panelOwner.ProductionView == null)
                return;

            BaseConstruction upgrType = panelOwner.Construction.construct;
            BaseConstruction propertyUpgr = panelOwner.Construction.construct.desc.upgradeBuildingOption;
            ConstructionProduct.BaseType type = upgrType.productManagement.getType(upgrType.role);
            ConstructionProduct.BaseType propertyType = propertyUpgr.productManagement.getType(propertyUpgr.role);
            ResourceType[] resTypes =  type.getRequiredResources();
            ConstructionProduct.UsedProduct[] resValues = type.getRequiredResourceValues();
            ResourceType[] resPropertyTypes = propertyType.getRequiredResources();
            ConstructionProduct.UsedProduct[] resPropertyValues = propertyType.getRequiredResourceValues();
            ResourceType[] manTypes = type.getManufaccturedResources();
            float baseValue = type.GetBaseValue();
            ResourceType[] manPropertyTypes = propertyType.getManufaccturedResources();
            float baseProtpertyValue = propertyType.GetBaseValue();

            for (int i = 0; i < resPropertyValues.Length; i++)
            {
                if (resValues.Length <= i || resValues[i].costPerCycle != resPropertyValues[i].costPerCycle)
                {
                    panelOwner.ProductionView.InLabelBackgrounds[i].color = GlobalDataContainer.It.mainSettings.UpgradeUpdaterData.UpgradeSpriteChangeColor;
                }
            }

            if ((manTypes != null && manPropertyTypes != null && manTypes.Length > 0 && manPropertyTypes.Length > 0 && manTypes[0] != manPropertyTypes[0]) || baseValue != baseProtpertyValue)
            {
                panelOwner.ProductionView.OutLabelBackgrounds[0].color = GlobalDataContainer.It.mainSettings.UpgradeUpdaterData.UpgradeSpriteChangeColor;
            }

            // Runs after the output highlight and can override it. If the upgrade has a null
            // output list, or an empty one with a different improved effect, output 0 returns to
            // the default color.
            if (manPropertyTypes == null || (manPropertyTypes.Length == 0 && type.getImprovedEffect() != propertyType.getImprovedEffect()))
            {
                panelOwner.ProductionView.OutLabelBackgrounds[0].color = GlobalDataContainer.It.mainSettings.UpgradeUpdaterData.UpgradeDefaultSpriteColorFromWhite;
            }
        }

        private void updateOverallCardColors()
        {
            BaseConstruction upgrType = panelOwner.Construction.construct;
            BaseConstruction propertyUpgr = panelOwner.Construction.construct.desc.upgradeBuildingOption;
            handleTortureCardColoring(upgrType, propertyUpgr);
        }
        /// <summary>
        /// Returns the card of the first info view the panel has, in order: manufacture,
        /// production, provide, torture. The choice depends only on the panel's views, so both
        /// lookups in handleTortureCardColoring yield the same card.
        /// </summary>
        public BaseConstructionPanelOverallCardBase getCardForRole(BaseConstruction construction)
        {
            if (panelOwner.InfoManufactureView != null)
                return panelOwner.InfoManufactureView.OverallCard;
            if (panelOwner.InfoProductionView != null)
                return panelOwner.InfoProductionView.OverallCard;
            if (panelOwner.InfoProvideView != null)
                return panelOwner.InfoProvideView.OverallCard;
            if (panelOwner.InfoTortureView != null)
                return panelOwner.InfoTortureView.OverallCard;
            return null;
        }

        /// <summary>
        /// Loads the current construction into the card and snapshots its five saved values. It
        /// then loads the upgrade into that same card and reads them again. Each changed value gets
        /// the change text color. The card is left showing the upgrade's figures. The method is
        /// called for every role.
        /// </summary>
        private void handleTortureCardColoring(BaseConstruction construction, BaseConstruction upgradedConstruction)
        {
            BaseConstructionPanelOverallCardBase card = getCardForRole(construction);
            updateValuesForColoring(construction, card);
            float cBase = card.LastSavedBase;
            float cBonus = card.LastSavedBonus;
            float cMod = card.LastSavedModifier;
            float cSum = card.LastSavedSum;
            float cSin = card.LastSavedSin;
            card = getCardForRole(upgradedConstruction);

            updateValuesForColoring(upgradedConstruction, card);
            float newBase = card.LastSavedBase;
            float newBonus = card.LastSavedBonus;
            float newMod = card.LastSavedModifier;
            float newSum = card.LastSavedSum;
            float newSin = card.LastSavedSin;
            // Read after the upgrade is loaded but before any recoloring. resetOverallCardTexts
            // later applies it to all five labels.
            cachedCardSumLabelColor = card.overallAmountValueText.color;
            if (cBase != newBase)
            {
                trySetColor(card.baseAmountValueText, GlobalDataContainer.It.mainSettings.UpgradeUpdaterData.UpgradeChangeTextColor);
            }

            if (cBonus != newBonus)
            {
                trySetColor(card.bonusAmountValueText, GlobalDataContainer.It.mainSettings.UpgradeUpdaterData.UpgradeChangeTextColor);
            }
            if (cMod != newMod)
            {
                trySetColor(card.modifierValueText, GlobalDataContainer.It.mainSettings.UpgradeUpdaterData.UpgradeChangeTextColor);
            }
            if (cSum != newSum)
            {
                trySetColor(card.overallAmountValueText, GlobalDataContainer.It.mainSettings.UpgradeUpdaterData.UpgradeChangeTextColor);
            }
            if (cSin != newSin)
            {
                trySetColor(card.sinValueText, GlobalDataContainer.It.mainSettings.UpgradeUpdaterData.UpgradeChangeTextColor);
            }
        }

        /// <summary>
        /// Card labels can be unset, so a missing text is skipped.
        /// </summary>
        private void trySetColor(TextMeshProUGUI text, Color c)
        {
            if (text != null)
            {
                text.color = c;
            }
        }

        /// <summary>
        /// The caller reads the card's LastSaved values right after this call, so they reflect
        /// whichever construction was loaded last. Torture buildings fill torture values; all other
        /// roles fill production values.
        /// </summary>
        private void updateValuesForColoring(BaseConstruction upgradedConstruction, BaseConstructionPanelOverallCardBase card)
        {
            card.SetUsedConstruction(upgradedConstruction);
            ConstructionProduct.BaseType type = ConstructionPanel.getConstructionProductType(upgradedConstruction);

            card.updateConstructionProductType(ConstructionPanel.getConstructionProductType(upgradedConstruction));

            if (upgradedConstruction.role == BaseConstruction.BuildingRole.TORTURE)
            {
                card.setTortureValues();
            }
            else
            {
                card.setProductionValues();
            }

        }
        private void resetOverallCardTexts(BaseConstructionPanelOverallCardBase card)
        {
            trySetColor(card.baseAmountValueText, this.cachedCardSumLabelColor);
            trySetColor(card.bonusAmountValueText, this.cachedCardSumLabelColor);
            trySetColor(card.modifierValueText, this.cachedCardSumLabelColor);
            trySetColor(card.overallAmountValueText, this.cachedCardSumLabelColor);
            trySetColor(card.sinValueText, this.cachedCardSumLabelColor);
        }




        /// <summary>
        /// Runs every comparison, with the overall card last. The flag is set only after all of
        /// them finish, so if one throws, the end method will not try to restore.
        /// </summary>
        internal void Run()
        {
            this.UpdateEffectsColors();
            this.updateTraitsColors();
            this.updateCycleTimeColors();
            this.updateCharacterSlotsColors();
            this.updateResourceChange();

            updateOverallCardColors();

            this.upgradedEffectShown = true;
        }

        /// <summary>
        /// Does nothing unless Run completed since the last end. It restores stat effects to the
        /// current building's values and resets the backgrounds, traits, cycle color, slot sprites
        /// and texts, every production icon, label and background, and the card texts.
        /// </summary>
        public void EndUpgradedVisualHoverIfAlreadyShown()
        {
            if(panelOwner== null || upgradedEffectShown==false)
                return;
            BaseConstruction upgrType = panelOwner.Construction.construct;
            panelOwner.StatsView?.SetEffects(upgrType.productManagement.getType(upgrType.role).GetEffectsOnCharacters());
            // With no stats view, the bound is a null int?, so the comparison is false and the
            // loop does not run.
            for (int i=0;i < panelOwner.StatsView?.ValueLabels.Length;i++)
            {
                panelOwner.StatsView.ValueLabelsBackgrounds[i].color = GlobalDataContainer.It.mainSettings.UpgradeUpdaterData.UpgradeDefaultSpriteColorFromWhite;
            }
            resetTraitsColors();
            panelOwner.CycleView.ValueLabel.color = cachedCycleColor;
            handleSinnersViewOver();
            if (panelOwner.ProductionView != null)
            {
                for (int i = 0; i < panelOwner.ProductionView.OutIconRenderers.Length; i++)
                {
                    panelOwner.ProductionView.OutIconRenderers[i].color = whiteColor;
                    panelOwner.ProductionView.OutValueLabels[i].color = whiteColor;
                    panelOwner.ProductionView.OutLabelBackgrounds[i].color = GlobalDataContainer.It.mainSettings.UpgradeUpdaterData.UpgradeDefaultSpriteColorFromWhite;
                }
                for (int i = 0; i < panelOwner.ProductionView.InIconRenderers.Length; i++)
                {
                    panelOwner.ProductionView.InIconRenderers[i].color = whiteColor;
                    panelOwner.ProductionView.InValueLabels[i].color = whiteColor;
                    panelOwner.ProductionView.InLabelBackgrounds[i].color = GlobalDataContainer.It.mainSettings.UpgradeUpdaterData.UpgradeDefaultSpriteColorFromWhite;
                }
            }
            resetOverallCardTexts(getCardForRole(upgrType));

            // Cleared last, so a later Run is needed before this method acts again.
            upgradedEffectShown = false;
        }


    }
}
