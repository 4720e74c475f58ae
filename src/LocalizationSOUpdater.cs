/*
 * Refreshes a large set of serialized localized texts and localizable assets when the component
 * wakes, and answers lookups for notification and building-type texts. Awake calls initTexts,
 * which fans out to grouped helpers. Each helper calls updateText on single ObjectLocalizedText
 * fields, or initLocalization on every non-null element of an asset list. The lookup methods scan
 * the notification arrays by type, map a building role to one of the production-type texts, and
 * resolve a building category through the construction manager. initTexts is private and only
 * called from Awake, so each instance refreshes its texts once.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalvaTor.HellArchitect.Characters;


public class LocalizationSOUpdater : MonoBehaviour
{
    public LocalizationEvent languageChanged;
    public ConstructionPanelUniversalData constructionPanelData;
    /// <summary>
    /// updateNeeds skips null entries. The skills, traits, modifiers, sins and effects lists get
    /// the same null skip in their own loops.
    /// </summary>
    public List<CharacterNeed> needs;

    [Header("Sim drag texts")]
    public ObjectLocalizedText buildingIsFull;
    public ObjectLocalizedText cantDoIt;
    public ObjectLocalizedText simInCriticalState;
    public ObjectLocalizedText notEnoughResources;

    [Header("Universal")]
    public ObjectLocalizedText timeLeft;
    public ObjectLocalizedText secTimeText;
    /// <summary>
    /// Declared under Universal but refreshed by updateOverallBuildingsTexts together with the
    /// building-card texts.
    /// </summary>
    public ObjectLocalizedText skillBonusText;
    public ObjectLocalizedText noSkillNeededText;
    public ResourcesData resourcesData;

    [Header("Production type")]
    public ObjectLocalizedText tortureType;
    public ObjectLocalizedText provideType;
    public ObjectLocalizedText productionType;
    public ObjectLocalizedText manufactureType;
    public ObjectLocalizedText lightType;
    public ObjectLocalizedText movementType;
    public ObjectLocalizedText researchType;
    public ObjectLocalizedText decorationType;
    public ObjectLocalizedText crystalsType;
    public ObjectLocalizedText specialType;

    [Header("Localization in character card")]
    public List<CharacterSkill> skillsTexts;
    public List<CharacterSubTrait> traits;
    public List<CharacterModifier> modifiers;
    /// <summary>
    /// Holds CharacterModifier assets like modifiers, but is refreshed by its own loop in
    /// updateSins.
    /// </summary>
    public List<CharacterModifier> sins;

    /// <summary>
    /// Serialized privately; in this class it is only touched by the initLocalization call in
    /// initTexts.
    /// </summary>
    [SerializeField] TaskByTypeImage taskTypes;

    [ContextMenu("Get Modifiers")]
    public void updateMods()
    {
    }

    [Header("Localization in buildings card")]
    public List<EffectOnCharType> effectsOnChar;
    public ObjectLocalizedText buildingCard_waitingForFreeSinner;
    public ObjectLocalizedText buildingCard_someoneIsComming;

    [Header("Localization in crystals card")]
    public ObjectLocalizedText crystalsCard_greenCrystalsHeader;
    public ObjectLocalizedText crystalsCard_greenCrystalsDesc;
    public ObjectLocalizedText crystalsCard_blueCrystalsHeader;
    public ObjectLocalizedText crystalsCard_blueCrystalsDesc;

    [Header("Building Cards - productHover")]
    public ObjectLocalizedText productHoverProduce;
    public ObjectLocalizedText productHoverUsingProduce;
    public ObjectLocalizedText productHoverUsingProvide;

    [Header("Buildings card - Overall texts")]
    public ObjectLocalizedText cycleLocalizedText;
    public ObjectLocalizedText baseAmountText;
    public ObjectLocalizedText modifierBonusText;
    public ObjectLocalizedText sinText;
    public ObjectLocalizedText bonusText;
    public ObjectLocalizedText amountText;
    public ObjectLocalizedText currentAmountText;

    [Header("Buildings panel")]
    public ObjectLocalizedText buildButtonText;
    public ObjectLocalizedText unknownBuilding;
    public ConstructionHolderCategories categories;

    [Header("Time")]
    public ObjectLocalizedText secText;

    /// <summary>
    /// Its initLocalization runs right after the ten production-type texts in
    /// updateBuildingTypesTexts.
    /// </summary>
    public BuildingTypes types;

    public ObjectLocalizedText buildingPanelTypeBasic;
    public ObjectLocalizedText buildingPanelTypeDrink;
    public ObjectLocalizedText buildingPanelTypeFood;
    public ObjectLocalizedText buildingPanelTypeRefinement;
    public ObjectLocalizedText buildingPanelTypeResearch;
    public ObjectLocalizedText buildingPanelTypeRest;
    public ObjectLocalizedText buildingPanelTypeTorture;
    public ObjectLocalizedText buildingPanelTypeDecorations;

    [Header("Notifications")]
    public NotificationLocalizedText[] NotificationTitles;
    /// <summary>
    /// May hold several NO_RESOURCES entries, told apart by IsTwoResourcesNotifications. See
    /// GetNoResourceNotificationDescriptionText.
    /// </summary>
    public NotificationLocalizedText[] NotificationDescriptions;
    public ObjectLocalizedText NothingToShow;
    public ObjectLocalizedText NotificationFilters;
    public ObjectLocalizedText NotificationButton;

    [Header("Task panel")]
    public ObjectLocalizedText gotItText;

    /// <summary>
    /// Its name, description and value texts are the first ones refreshed by initTexts.
    /// </summary>
    public SanitySharedData sanitySharedData;

    /// <summary>
    /// Unity calls Awake once per instance, and this is the only caller of initTexts.
    /// </summary>
    private void Awake()
    {
        initTexts();
    }

    /// <summary>
    /// Sanity texts go first and notification and time texts last. Single fields are called
    /// directly without null checks, while the list helpers skip null entries.
    /// </summary>
    private void initTexts()
    {
        initSanityTexts();
        timeLeft.updateText();
        secTimeText.updateText();
        constructionPanelData.updateLocalizations();

        updateSingles();
        updateNeeds();
        updateSkills();
        updateTraits();
        updateModifiers();
        updateSins();
        updateEffectsOnChars();
        resourcesData.initLocalization();
        updateBuildingTypesTexts();
        updateOverallBuildingsTexts();
        updateBuildingDescs();
        updateBuildingPanel();

        taskTypes.initLocalization();

        gotItText.updateText();
        updateCrystalsCard();

        InitNotificationTexts();
        InitTimeTexts();
    }

    void initSanityTexts()
    {
        sanitySharedData.name_localization.updateText();
        sanitySharedData.description_localization.updateText();
        sanitySharedData.value_localization.updateText();
    }

    void InitTimeTexts()
    {
        secText.updateText();
    }

    void InitNotificationTexts()
    {
        // Both arrays are walked in full, including entries that share a type, unlike the lookups,
        // which stop at the first match.
        foreach (NotificationLocalizedText element in NotificationTitles)
            element.NotificationText.updateText();
        foreach (NotificationLocalizedText element in NotificationDescriptions)
            element.NotificationText.updateText();
        NothingToShow.updateText();
        NotificationFilters.updateText();
        NotificationButton.updateText();
    }
    void updateBuildingPanel()
    {
        unknownBuilding.updateText();
        buildButtonText.updateText();

        // Null categories are skipped, so one empty slot does not stop the others from
        // initializing.
        foreach (ConstructionHolderCategory cat in categories.categories)
        {
            if (cat == null)
                continue;

            cat.initLocalization();
        }
    }

    void updateCrystalsCard()
    {
        crystalsCard_greenCrystalsHeader.updateText();
        crystalsCard_greenCrystalsDesc.updateText();
        crystalsCard_blueCrystalsHeader.updateText();
        crystalsCard_blueCrystalsDesc.updateText();
    }
   

    void updateOverallBuildingsTexts()
    {
        cycleLocalizedText.updateText();
        baseAmountText.updateText();
        modifierBonusText.updateText();
        sinText.updateText();
        skillBonusText.updateText();
        bonusText.updateText();
        amountText.updateText();
        currentAmountText.updateText();
    }
    void updateBuildingDescs()
    {
        productHoverProduce.updateText();
        productHoverUsingProduce.updateText();
        productHoverUsingProvide.updateText();
    }
    /// <summary>
    /// Refreshes the production type texts, including those returned by getTypeLocalizedText.
    /// </summary>
    void updateBuildingTypesTexts()
    {
        tortureType.updateText();
        provideType.updateText();
        productionType.updateText();
        manufactureType.updateText();
        lightType.updateText();
        movementType.updateText();
        researchType.updateText();
        decorationType.updateText();
        crystalsType.updateText();
        specialType.updateText();

        // BuildingTypes initializes its own texts after the ten type texts above.
        types.initLocalization();
    }
    /// <summary>
    /// Groups the sim-drag texts with the two building-card waiting texts, which are declared under
    /// the building-card header.
    /// </summary>
    void updateSingles()
    {
        buildingIsFull.updateText();
        cantDoIt.updateText();
        simInCriticalState.updateText();
        notEnoughResources.updateText();

        buildingCard_someoneIsComming.updateText();
        buildingCard_waitingForFreeSinner.updateText();
    }
    void updateSkills()
    {
        foreach (CharacterSkill skill in skillsTexts)
        {
            if (skill == null)
                continue;

            skill.initLocalization();
        }
    }
    void updateModifiers()
    {
        foreach (CharacterModifier modifier in modifiers)
        {
            if (modifier == null)
                continue;

            modifier.initLocalization();
        }
    }

    void updateSins()
    {
        foreach (CharacterModifier modifier in sins)
        {
            if (modifier == null)
                continue;

            modifier.initLocalization();
        }
    }

    void updateTraits()
    {
        foreach (CharacterSubTrait trait in traits)
        {
            if (trait == null)
                continue;

            trait.initLocalization();
        }
    }

    void updateNeeds()
    {
        foreach (CharacterNeed need in needs)
        {
            if (need == null)
                continue;

            need.initLocalization();
        }
    }
    void updateEffectsOnChars()
    {
        foreach (EffectOnCharType effect in effectsOnChar)
        {
            if (effect == null)
                continue;

            effect.initLocalization();
        }
    }

    /// <summary>
    /// A linear scan in array order. It returns the first entry whose Type matches, or null when
    /// none does, so callers must handle a missing type.
    /// </summary>
    public ObjectLocalizedText GetNotificationTitleText(NotificationType type)
    {
        foreach (NotificationLocalizedText element in NotificationTitles)
            if (element.Type == type)
                return element.NotificationText;
        return null;
    } 
    /// <summary>
    /// The same first-match scan over NotificationDescriptions. For NO_RESOURCES it returns
    /// whichever entry comes first, regardless of the two-resources flag.
    /// </summary>
    public ObjectLocalizedText GetNotificationDescriptionText(NotificationType type)
    {
        foreach (NotificationLocalizedText element in NotificationDescriptions)
            if (element.Type == type)
                return element.NotificationText;
        return null;
    }
    /// <summary>
    /// Matches on both type NO_RESOURCES and the two-resources flag. For example, with a
    /// single-resource entry first and a two-resource entry second, passing true skips the first
    /// and returns the second. It returns null if no entry has that flag.
    /// </summary>
    public ObjectLocalizedText GetNoResourceNotificationDescriptionText(bool twoResources)
    {
        foreach (NotificationLocalizedText element in NotificationDescriptions)
            if (element.Type == NotificationType.NO_RESOURCES && element.IsTwoResourcesNotifications == twoResources)
                return element.NotificationText;
        return null;
    }



    /// <summary>
    /// Looks the text up on GlobalDataContainer.It.localizationHandler, not on this instance's
    /// fields. The provide variants share their base text: MANUFACTURE_PROVIDE gives
    /// manufactureType and PRODUCTION_PROVIDE gives productionType. RESEARCH, SUMMON and every
    /// unlisted role return null, so callers must null-check.
    /// </summary>
    public ObjectLocalizedText getTypeLocalizedText(BaseConstruction.BuildingRole type) {
        switch (type) {
            case BaseConstruction.BuildingRole.MANUFACTURE:
                return GlobalDataContainer.It.localizationHandler.manufactureType;
            case BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE:
                return GlobalDataContainer.It.localizationHandler.manufactureType;
            case BaseConstruction.BuildingRole.PRODUCTION:
                return GlobalDataContainer.It.localizationHandler.productionType;
            case BaseConstruction.BuildingRole.PRODUCTION_PROVIDE:
                return GlobalDataContainer.It.localizationHandler.productionType;
            case BaseConstruction.BuildingRole.PROVIDE:
                return GlobalDataContainer.It.localizationHandler.provideType;
            case BaseConstruction.BuildingRole.TORTURE:
                return GlobalDataContainer.It.localizationHandler.tortureType;
            case BaseConstruction.BuildingRole.DECORATION:
                return GlobalDataContainer.It.localizationHandler.decorationType;
            case BaseConstruction.BuildingRole.CRYSTALS:
                return GlobalDataContainer.It.localizationHandler.crystalsType;
            case BaseConstruction.BuildingRole.RESEARCH:
                return null;
            case BaseConstruction.BuildingRole.SUMMON:
                return null;
            case BaseConstruction.BuildingRole.SPECIAL:
                return GlobalDataContainer.It.localizationHandler.specialType;
            default:
                return null;
        }

    }
    /// <summary>
    /// Finds the BuildingType for the category through the construction manager and returns its
    /// getTypeText result. An unknown category yields an empty string instead of null.
    /// </summary>
    public string getBuildingCategoryLocalizedFromString(BuildingType.Type category)
    {
        string finalCategoryText = "";

        BuildingType bt = GlobalDataContainer.It.constrMgr.constructionTypes.findType(category);
        if (bt != null) finalCategoryText = bt.getTypeText();
        return finalCategoryText;
    }

    
}
