/*
 * Fills the construction card for a TORTURE building. SetParams adds the torture effects, the
 * character slots and the building's trait slots, and keeps the building traits for later
 * matching. updatePanel refreshes the occupants, warnings and bonuses while the card is visible.
 * updateBonuses gathers the traits of every occupant and passes them to setActiveTortureTraits,
 * which lights up the icons of building traits the occupants share. Trait icons sit in
 * allTraitsElements in blocks of maxTraitsElements per trait slot. The traits panel and the
 * tooltip show trait and suffering details on hover.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TortureConstructionPanel : BaseConstructionPanel
{
    [Header("Torture specific")]
    private int lastSavedUnfittedLevelDebuff = 0;
    private int lastSavedNeedsDecreasingDebuff = 0;

    public List<Image> disabledTraitElements;

    public List<TMPro.TextMeshProUGUI> traitNames, traitValues;    

    public List<Image> leftStackTraitElements;
    public List<Image> middleStackTraitElements;
    public List<Image> rightStackTraitElements;

    /// <summary>
    /// Block size for allTraitsElements: trait slot s owns elements s*4 to s*4+3.
    /// </summary>
    int maxTraitsElements = 4;

    public ParamatersTraitsPanel traitsPanel;

    public TMPro.TextMeshProUGUI modifierText, modifierValueText;
    public TMPro.TextMeshProUGUI needsDecreasingSpeedText, needsDecreasingSpeedValueText;

    public List<Image> allTraitsElements;

    private List<CharacterSubTrait> userTraits = new List<CharacterSubTrait>();
    /// <summary>
    /// Kept from SetParams; setActiveTortureTraits does nothing until this is set.
    /// </summary>
    private CharacterSubTrait[] buildingTraits = null;

    [Header("Torture specific localization")]
    public ObjectLocalizedText traitsHeader;

    protected virtual void Awake()
    {
        _type = BaseConstruction.BuildingRole.TORTURE;
    }

    /// <summary>
    /// Building traits are drawn on the card and then stored, so later occupant updates can compare
    /// against them.
    /// </summary>
    public override void SetParams(SpriteConstruction buildingData, ResourcesData resources, ConstructionObject obj = null)
    {
        base.SetParams(buildingData, resources, obj);

        setEffects(buildingData.productManagement.tortureType.effects);
        activateCharacterSlots(buildingData.maxCharsUsingObject);
        updateCharacters(obj, buildingData);
        setTraits(buildingData.buildingTraits);

        this.buildingTraits = buildingData.buildingTraits;
    }

    /// <summary>
    /// The building name and description are only set up when a building is selected. The headers,
    /// cycle texts and traits header are registered in every case.
    /// </summary>
    protected override void updateTextsFromSelectedBuilding()
    {
        if (selectedBuilding != null)
        {
            initBuildingName();
            initBuildingDescription();
        }

        initUpgradeButtonLocalization();
        initCycleTexts();
        initHeadersTexts();

        overallLeftMiddleHeaderName.updateTextObject(data.productName);
        overallLeftMiddleHeaderName.registerEventStandalone();

        setBuildingsTypeOnCardStandalone();

        cycleTimeText.updateTextObject(data.cycleInSummaryName);
        cycleTimeText.registerEventStandalone();

        updateSkillTextAfterInit();

        traitsHeader.registerEventStandalone();
    }

    public override void updatePanel()
    {
        base.updatePanel();

        if (IsActiveInHierarchy())
        {
            updateCharacters(selectedBuilding, selectedBuilding.construct);
            updateWarningPanel(selectedBuilding);
            updateBonuses();
        }
    }

    private void updateBonuses()
    {
        // Bonuses are only worked out when there is at least one user and the selected character
        // slot holds an occupant.
        if (selectedBuilding.getUsersCount() > 0 && selectedChar != -1 && selectedBuilding.getUserAtSlot(selectedChar) != null)
        {
            float sufferingGainValue = selectedBuilding.construct.productManagement.tortureType.sufferingPerCycle;
            float sufferingBonus = 0;
            float needsValue = 0;

            List<CharacterSubTrait> list = new List<CharacterSubTrait>();
            // Every occupied slot adds its character's traits to one combined list, so a building
            // trait is matched if any occupant has it.
            for (int i = 0; i < selectedBuilding.charsUsingConstruction; i++)
            {
                var userChar = selectedBuilding.getUserAtSlot(i);

                if (userChar != null)
                {
                    list.AddRange(userChar.controller.character.characterTraits.traits);

                    sufferingBonus = selectedBuilding.construct.productManagement.getTortureBonusValue(userChar.controller.character, selectedBuilding, selectedBuilding.construct.productManagement.tortureType.sufferingPerCycle);
                    sufferingGainValue += sufferingBonus;
                    needsValue += calculateSimGreed(userChar.controller.character, sufferingBonus);

                    calculateValues(userChar.controller.character);
                }
            }

            var traits = list.ToArray();
            setActiveTortureTraits(traits);
        }
    }

    /// <summary>
    /// Builds a suffering value for one character, starting from the building's sufferingPerCycle.
    /// It adds the trait bonus, scales the result by the level-difference factor and then applies
    /// the light or darkness trait.
    /// </summary>
    public void calculateValues(Character ch)
    {
        HellSettings settings = GlobalDataContainer.It.mainSettings;

        float valueToCalculate = selectedBuilding.construct.productManagement.tortureType.sufferingPerCycle;

        //Calculate bonus to torture
        float bonusFromTraits = selectedBuilding.construct.productManagement.getTortureBonusValue(ch, selectedBuilding, valueToCalculate);
        valueToCalculate += bonusFromTraits;

        //Torturer level
        float levelBonus = selectedBuilding.construct.productManagement.getTortureLevelDifferencePercBonus(ch, selectedBuilding);
        valueToCalculate *= levelBonus;

        //Light or dark
        if (selectedBuilding.construct.hasTrait(CharacterSubTrait.TRAIT_LIGHT))
        {
            // Light scales by the character's multiplier and darkness by its mirror image. For
            // example, a multiplier of 1.2 gives ×1.2 under light and ×0.8 under darkness.
            valueToCalculate *= ch.SufferingBonusMultiplier;
        }
        else
        if (selectedBuilding.construct.hasTrait(CharacterSubTrait.TRAIT_DARKNESS))
        {
            valueToCalculate *= 1.0f - (ch.SufferingBonusMultiplier - 1.0f);
        }

        float abilityModifierValue = 0;
        CharacterModifiers chMods = ch.modifiers;
        // Only the first active modifier in the order protectMe, stayStrong, superPower is
        // applied. abilityModifierValue keeps the change it makes; for example, 10 with a
        // multiplier of 1.5 becomes 15, a change of 5.
        if (chMods.hasActiveModifier(settings.modifiersData.protectMe))
        {
            abilityModifierValue = valueToCalculate;
            valueToCalculate *= settings.modifiersData.protectMe.percMultiplier;
            abilityModifierValue = (abilityModifierValue * settings.modifiersData.protectMe.percMultiplier) - abilityModifierValue;
        }
        else
        if(chMods.hasActiveModifier(settings.modifiersData.stayStrong))
        {
            abilityModifierValue = valueToCalculate;
            valueToCalculate *= settings.modifiersData.stayStrong.percMultiplier;
            abilityModifierValue = (abilityModifierValue * settings.modifiersData.stayStrong.percMultiplier) - abilityModifierValue;
        }
        else
        if (chMods.hasActiveModifier(settings.modifiersData.superPower))
        {
            abilityModifierValue = valueToCalculate;
            valueToCalculate *= settings.modifiersData.stayStrong.percMultiplier;
            abilityModifierValue = (abilityModifierValue * settings.modifiersData.stayStrong.percMultiplier) - abilityModifierValue;
        }

        // The confusion box flips the sign of the value after any ability modifier.
        if(chMods.hasActiveModifier(settings.modifiersData.confusionBox))
        {
            valueToCalculate *= -1.0f;
        }

        float simsLevelBonus = calculateSimGreed(ch, valueToCalculate);
        abilityModifierValue += simsLevelBonus;
    }

    /// <summary>
    /// Returns a negative share of value when the character has the greed sin and at least one user
    /// slot is not on break. For example, a value of 10 with a greed value of 0.2 gives -2.
    /// Otherwise it returns 0.
    /// </summary>
    private float calculateSimGreed(Character c, float value)
    {
        float sinPerc = 0;

        for (int i = 0; i < selectedBuilding.getUsersCount(); i++)
        {
            var user = selectedBuilding.getUserAtSlot(i);
            
            if (user != null && user.slotState != ConstructionObject.CharUsingConstruct.State.Break)
            {
                if (c.modifiers.hasSin(Sin.SinType.GREED))
                {
                    sinPerc = c.modifiers.getGreedValue();
                    // Once greed is found, the remaining slots add nothing, because the check is
                    // on the given character.
                    break;
                }
            }
        }

        if (sinPerc != 0) return -(value * sinPerc);
        return 0;
    }

    /// <summary>
    /// All trait slots are deactivated first, so slots beyond the new traits array or holding null
    /// stay hidden.
    /// </summary>
    public void setTraits(CharacterSubTrait[] traits)
    {
        deactvateElementsInList(_TraitSlots);

        for (int i = 0; i < traits.Length; i++)
        {
            if (traits[i] == null) continue;
                       
            setTrait(i, traits[i]);
        }
    }

    /// <summary>
    /// Kazdorazowo ustawia tylko jeden dany slot
    /// </summary>
    private void setTrait(int slot, CharacterSubTrait trait)
    {
        // Slots past the traitNames list and null traits are skipped.
        if (slot > traitNames.Count - 1 || trait == null) return;

        _TraitSlots[slot].SetActive(true);
        traitNames[slot].text = trait.subTraitName;

        // For slot 1, index is 4. Elements 4–7 get the trait image, and then element 4 is switched
        // to the disabled image.
        int index = slot * maxTraitsElements;
        if (allTraitsElements[index] == null) return;

        for (int i = index; i < index + maxTraitsElements; i++)
        {
            if (allTraitsElements[i] == null) continue;
            allTraitsElements[i].sprite = trait.traitImage;
        }

        allTraitsElements[index].sprite = trait.disabledImage;
        traitsPanel.setCharacterTrait(trait, 0, slot);
    }

    public void onStartHoverTrait(Vector2 p, int index)
    {
        traitsPanel.setTooltipForTortureTraits(tipWindow, data.characterTraitHeaderColor, data.tipWindowTextColor, index);
        tipWindow.SetActive(true);
        setTapWindowPos(p + getPercOffset(-0.023f, 0.023f));
    }

    private void setUnfittedLevelDebuff(int amount)
    {
        // The amount is coloured with the negative summary colour and shown per cycle after the
        // localized label.
        string valueString = getTextColoredString(data._SummaryNegativeColor, amount.ToString());
        modifierText.text = GlobalDataContainer.It.localizationHandler.modifierBonusText.getText() + ":";
        modifierValueText.text = valueString + "/" + GlobalDataContainer.It.localizationHandler.cycleLocalizedText.getText();
    }

    private void setNeedsDdecreasingSpeed(int amount)
    {
        string valueString = getTextColoredString(data._SummaryNegativeColor, amount.ToString());
        needsDecreasingSpeedText.text = GlobalDataContainer.It.localizationHandler.sinText.getText() + ":";
        needsDecreasingSpeedValueText.text = valueString + "/" + GlobalDataContainer.It.localizationHandler.cycleLocalizedText.getText();

    }

    /// <summary>
    /// Wyłącza wszystkie ikony traitów, w celu dalszej pracy np z wlaczaniem tych, ktore potrzebujemy
    /// </summary>
    private void disableAllTraitsElements()
    {
        deactvateElementsInList(allTraitsElements);
    }

    /// <summary>
    /// Ustawia aktywne traity, np. dla simów, ktorzy siedzą w pokoju.
    /// </summary>
    public void setActiveTortureTraits(CharacterSubTrait[] userTraits)
    {
        // Without the stored building traits or an occupant trait array there is nothing to
        // compare, so the current icons are left as they are.
        if (buildingTraits == null || userTraits == null) return;

        // Every icon is switched off first, so only the icons set below end up visible.
        disableAllTraitsElements();

        for (int bSlotIndex = 0; bSlotIndex < buildingTraits.Length; bSlotIndex++)
        {
            // Trait slot bSlotIndex maps to element bSlotIndex*4. Running past the list or meeting
            // a null element stops the whole pass, not just that slot.
            int idx = bSlotIndex * maxTraitsElements;

            if (idx >= allTraitsElements.Count) return;

            if (allTraitsElements[idx] == null) return;

            // The first icon of each building trait block is always shown.
            allTraitsElements[idx].gameObject.SetActive(true);

            for (int cTraitSIndex = 0; cTraitSIndex < userTraits.Length; cTraitSIndex++)
            {
                // When an occupant shares the trait, the second icon of the block is shown as
                // well; the first is set again.
                if (userTraits[cTraitSIndex] == buildingTraits[bSlotIndex])
                {
                    allTraitsElements[bSlotIndex * maxTraitsElements].gameObject.SetActive(true);
                    allTraitsElements[bSlotIndex * maxTraitsElements + 1].gameObject.SetActive(true);
                }
            }
        }
    }

    public override void afterUpdateCharacters(ConstructionObject.CharUsingConstruct[] charParams)
    {
        base.afterUpdateCharacters(charParams);

        // An empty occupant array clears the stored traits. A null array leaves them unchanged.
        if (charParams != null && charParams.Length == 0)
        {
            userTraits.Clear();
        }

        setActiveTortureTraits(userTraits.ToArray());
    }

    public override void onStartHoverProduct(Vector2 p, int index)
    {
        string typeToUse = _Type.ToString();
        string name = selectedBuilding.construct.productManagement.productLocalizationDescriptionCategories[index];

        // The tooltip always describes suffering, whatever product index is hovered.
        ResourceType producedRes = ResourceType.SUFFERING;
        string resourceName = resData.getResourceName(producedRes);
        float productPerCycle = resData.getValue(producedRes);
        string shortDescription = selectedBuilding.construct.productManagement.productLocalizationDescriptionName[index];

        float pointsPerCycle = selectedBuilding.construct.productManagement.tortureType.sufferingPerCycle;

        tipWindow.setTitle(resourceName, data.tipWindowHeaderColor);

        // A fixed template is used here instead of a localized one. It is filled with the
        // suffering name and the building's sufferingPerCycle.
        string wholeDesc = parseProductDescription("${product}: ${value}", resourceName, pointsPerCycle);

        tipWindow.setDesc(wholeDesc, data.tipWindowTextColor);

        tipWindow.resetParams();

        tipWindow.SetActive(true);
        setTapWindowPos(p + getPercOffset(-0.015f, 0.015f));
    }
}
