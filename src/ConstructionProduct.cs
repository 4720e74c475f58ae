/*
 * Runs each building's production cycle, called every frame. Every role (manufacture,
 * manufacture-provide, production, production-provide, provide and torture) keeps its serialized
 * settings in a nested BaseType subclass. updateConstruction picks a state machine by role, and
 * that state machine drives the object's ProductionState. For roles with inputs, inputs are
 * checked against the global ResourcesData and taken when a cycle starts and again at each cycle
 * end. The cycle timer grows by scaled frame time until it reaches the role's cycle length. At
 * cycle end the output passes through skill, sin, perk and aura adjustments before
 * manufactureResource stores it, and changeCharacterParamsOnEndOfCycle applies needs, modifiers,
 * skill progress and cycle counting to each working sim. The users list is shared state:
 * updateConstruction refills it before any update method or helper reads it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZalvaTor.BuildingProduction;

/// <summary>
/// Serialized production settings for one building, with one configuration object per role. The
/// update method chosen by role reads the matching object.
/// </summary>
[Serializable]
public class ConstructionProduct
{
    /// <summary>
    /// Static, so it scales cycle speed for every building at once through getCycleTimer. A value
    /// of 0 stops all cycle timers from advancing, and 2 makes every cycle finish in half the time.
    /// </summary>
    public static float globalCycleMultiplier = 1;

    //manufacture
    [Header("Manufacture Type")]
    public ManufactureType manufactureType;
    //Provide
    [Header("Provide Type")]
    public ProvideType provideType;

    [Header("Production Provide Type")]
    public ProductionProvideType productionProvideType;

    [Header("Manufacture Provide Type")]
    public ManufactureProvideType manufactureProvideType;

    [Header("Production Type")]
    public ProductionType productionType;

    [Header("Torture type")]
    public TortureType tortureType;

    /// <summary>
    /// Common base for the role settings. The virtual members return neutral defaults (zero, empty
    /// arrays, null, and -1 for cycle time and sim cycle count), so callers can query any role the
    /// same way. Subclasses override only what their role uses. The base CheckEnoughResources
    /// returns false, while CheckEnoughResourcesOfType returns true.
    /// </summary>
    [Serializable]
    public class BaseType
    {
        [Tooltip("nie ma zasobow simy wychondza z budynku")]
        public bool throwOnNoResources;
        [Tooltip("nie ma zasobow,pokazujemy warning")]
        public bool showWarningNoResources;
        [Tooltip("nie ma simow inside,pokazujemy warning")]
        public bool showWarningNoSims;
        [Tooltip("do budynku nie ma drogi od żadnego sima, pokazujemy warning ")]
        public bool showWarningNoPath = true;


        /// <summary>
        /// When set, increaseUserSkillIfNeed raises progress of UpgradeSkillType for every working
        /// occupant that has a controller, once per cycle end.
        /// </summary>
        public bool UpgradeSkillProgress;

        public CharacterSkill.SkillType UpgradeSkillType;

        /// <summary>
        /// Base amount one cycle yields. Each override chooses its own field; ProvideType derives
        /// it from an effect instead.
        /// </summary>
        public virtual float GetBaseValue() { return 0.0f; }
        public virtual List<float> GetRequiredValues() { return new List<float>(); }
        public virtual float GetEffect() { return 0.0f; }
        public virtual UsedProduct[] getRequiredResourceValues() { return new UsedProduct[0]; }
        public virtual EffectOnCharAction[] GetEffectsOfType (bool positive) { return null; }
        /// <summary>
        /// -1 means no cycle time; only the overriding roles report a usable length.
        /// </summary>
        public virtual float GetBaseCycleTime() { return -1.0f; }
        public virtual int GetSimCyclesCount() { return -1; }
        public virtual EffectOnCharAction[] GetEffectsOnCharacters() { return null; }
        public virtual ResourceType[] getRequiredResources() { return new ResourceType[] { }; }
        public virtual ResourceType[] getManufaccturedResources() { return new ResourceType[0]; }
        public virtual EffectOnCharAction getImprovedEffect() { return null; }
        public virtual ResourceType GetResourceType() { return ResourceType.DIRT; }
        /// <summary>
        /// Returns false by default, so a type without an override never reads as having enough
        /// input.
        /// </summary>
        public virtual bool CheckEnoughResources(ResourcesData resData, bool replaceFoodWithShit = false) { return false; }
        /// <summary>
        /// Does nothing by default, so takeResources changes no stock for roles without inputs.
        /// </summary>
        public virtual void TakeResources(ResourcesData resData, float multiplier, bool replaceFoodWithShit = false) {}
        /// <summary>
        /// Defaults to true, meaning the type asks for no resource of that kind.
        /// </summary>
        public virtual bool CheckEnoughResourcesOfType(ResourceType type) { return true; }
        public virtual ResourceType GetResourceType(bool replaceFoodWithShit) { return ResourceType.NONE; }
    }

    /// <summary>
    /// Settings for a building that hands a stored resource to the sims using it. Each cycle,
    /// productPerCycle of resourceType leaves the global store, and the effects change the users'
    /// needs.
    /// </summary>
    [Serializable]
    public class ProvideType : BaseType
    {
        [Tooltip("Effects dla postaci w momencie uzywania budynku i dostarczania danego zasobu")]
        public EffectOnCharAction[] effect = new EffectOnCharAction[4];

        [Tooltip("Ile cykli siedzi w budynku sim -1 == infinity")]
        public int simCyclesCount = -1;
        public ResourceType resourceType;
        [Tooltip("Ile zasobu zabiera per cykl")]
        public float productPerCycle;


        [Tooltip("Ile trwa jeden cykl")]
        public float cycleTime;

        /// <summary>
        /// Size of the need change one cycle delivers: the magnitude of the first negative-rate
        /// effect times cycleTime. For example, valuePerSec -0.5 and cycleTime 8 give 4. With no
        /// negative effect the result is 0.
        /// </summary>
        public override float GetBaseValue()
        {
            EffectOnCharAction eff = getImprovedEffect();
            if (eff == null)
                return 0.0f;

            return Mathf.Abs(eff.valuePerSec * cycleTime);
        }

        /// <summary>
        /// Wraps the single input in a UsedProduct. costPerCycle is an int, so a fractional
        /// productPerCycle is truncated here (2.7 becomes 2), while CheckEnoughResources and
        /// TakeResources use the float amount.
        /// </summary>
        public override UsedProduct[] getRequiredResourceValues()
        {
            UsedProduct up = new UsedProduct();
            up.resourceType = resourceType;
            up.costPerCycle = (int)productPerCycle;
            return new UsedProduct[] { up };
        }

        /// <summary>
        /// Returns the first non-null effect whose rate is negative, or null. When several qualify,
        /// array order decides.
        /// </summary>
        public override EffectOnCharAction getImprovedEffect()
        {
            foreach (EffectOnCharAction e in effect)
                if (e != null && e.valuePerSec < 0)
                    return e;

            return null;
        }

        /// <summary>
        /// A provide building manufactures nothing; the result is null rather than an empty array.
        /// </summary>
        public override ResourceType[] getManufaccturedResources()
        {
            return null;
        }

        public override ResourceType[] getRequiredResources()
        {
            return new ResourceType[] {resourceType};
        }

        public override float GetBaseCycleTime()
        {
            return cycleTime;
        }

        public override int GetSimCyclesCount()
        {
            return simCyclesCount;
        }

        public override ResourceType GetResourceType()
        {
            return resourceType;
        }

        public override EffectOnCharAction[] GetEffectsOnCharacters()
        {
            return effect;
        }

        /// <summary>
        /// Checks the float per-cycle amount against the resource that would actually be taken.
        /// That is EXCREMENT when the swap flag applies to a meal.
        /// </summary>
        public override bool CheckEnoughResources(ResourcesData resData, bool replaceFoodWithShit = false)
        {
            ResourceType type = GetResourceType(replaceFoodWithShit);
            return resData.isAffordable(type, productPerCycle);
        }

        /// <summary>
        /// Adds productPerCycle times multiplier. takeResources passes a negative multiplier to
        /// consume and a positive one to refund, so productPerCycle 3 with -1 removes 3.
        /// </summary>
        public override void TakeResources(ResourcesData resData, float multiplier, bool replaceFoodWithShit = false)
        {
            ResourceType type = GetResourceType(replaceFoodWithShit);
            resData.add(type, productPerCycle * multiplier);
        }

        /// <summary>
        /// Swaps the five meal types for EXCREMENT only when the flag is set. Any other resource,
        /// or a false flag, returns resourceType unchanged.
        /// </summary>
        public override ResourceType GetResourceType(bool replaceFoodWithShit)
        {
            if (replaceFoodWithShit && (resourceType == ResourceType.SIMPLE_MEAL ||
                    resourceType == ResourceType.DIVINE_MEAL ||
                    resourceType == ResourceType.TASTELESS_GLOOP ||
                    resourceType == ResourceType.TASTY_MEAL ||
                    resourceType == ResourceType.STEAK))
            {
                return ResourceType.EXCREMENT;
            }

            return resourceType;
        }
    }

    /// <summary>
    /// Adds no overrides, so it carries only the base defaults, including CheckEnoughResources
    /// returning false.
    /// </summary>
    [Serializable]
    public class ResearchType : BaseType
    {
    }

    /// <summary>
    /// Adds nothing to BaseType either, so every query returns the base default.
    /// </summary>
    [Serializable]
    public class SummonType : BaseType
    {
    }

    /// <summary>
    /// Settings for a building that consumes one input from the store (the provide part) and adds a
    /// different output (the manufacture part) each cycle. Its effects change the users' needs.
    /// </summary>
    [Serializable]
    public class ManufactureProvideType : BaseType
    {
        [Header("Provide part")]
        public ResourceType resourceType;
        [Tooltip("Ile zasobu dodaje do postaci per cykl")]
        public float productPerCycle;
        [Tooltip("Ile trwa jeden cykl")]
        public float cycleTime;

        [Header("Manufacture part")]
        public ResourceType resourceTypeManufacture;
        [Tooltip("Ile zasobu generuje per cykl")]
        public float productPerCycleManufactured;

        [Tooltip("Effects dla postaci w momencie uzywania budynku i dostarczania danego zasobu")]
        public EffectOnCharAction[] effects = new EffectOnCharAction[4];
        [Tooltip("Ile cykli siedzi w budynku sim -1 == infinity")]
        public int simCyclesCount = -1;

        

        /// <summary>
        /// The cycle value is the manufactured amount, not the consumed one.
        /// </summary>
        public override float GetBaseValue()
        {
            return productPerCycleManufactured;
        }

        public override EffectOnCharAction getImprovedEffect()
        {
            foreach (EffectOnCharAction e in effects)
                if (e != null && e.valuePerSec < 0)
                    return e;

            return null;
        }

        /// <summary>
        /// Builds a one-element array holding resourceTypeManufacture; the loop runs once.
        /// </summary>
        public override ResourceType[] getManufaccturedResources()
        {
            ResourceType[] rs = new ResourceType[1];
            for (int i = 0; i < rs.Length; ++i)
                rs[i] = resourceTypeManufacture;
            return rs;
        }

        /// <summary>
        /// The provide part's resource is the only input.
        /// </summary>
        public override ResourceType[] getRequiredResources()
        {
            return new ResourceType[] { resourceType };
        }

        public override float GetBaseCycleTime()
        {
            return cycleTime;
        }

        public override int GetSimCyclesCount()
        {
            return simCyclesCount;
        }

        public override ResourceType GetResourceType()
        {
            return resourceType;
        }

        public override EffectOnCharAction[] GetEffectsOnCharacters()
        {
            return effects;
        }

        /// <summary>
        /// Ignores the food swap flag: the check uses resourceType and the float productPerCycle in
        /// every case.
        /// </summary>
        public override bool CheckEnoughResources(ResourcesData resData, bool replaceFoodWithShit = false)
        {
            return resData.isAffordable(resourceType, productPerCycle);
        }

        /// <summary>
        /// Uses the same sign convention as the other roles: multiplier -1 removes productPerCycle
        /// of resourceType and +1 returns it. The manufactured output is added separately by
        /// manufactureResource.
        /// </summary>
        public override void TakeResources(ResourcesData resData, float multiplier, bool replaceFoodWithShit = false)
        {
            resData.add(resourceType, productPerCycle * multiplier);
        }
    }

    /// <summary>
    /// Settings for a building that turns inputs, each listed in usedProductsForCreation with a
    /// whole-number per-cycle cost, into productPerCycle of resourceType.
    /// </summary>
    [Serializable]
    public class ManufactureType : BaseType
    {
        public ResourceType resourceType;
        [Tooltip("Z czego tworzy się dany produkt i ile zasobow jest potrzebne per cykl na to")]
        public UsedProduct[] usedProductsForCreation;
        [Tooltip("Ile zasobu generuje per cykl")]
        public float productPerCycle;
        [Tooltip("Ile trwa jeden cykl")]
        public float cycleTime;
        [Tooltip("Effects dla postaci w momencie uzywania budynku i tworzenia danego zasobu")]
        public EffectOnCharAction[] effects = new EffectOnCharAction[4];
        [Tooltip("Ile cykli siedzi w budynku sim -1 == infinity")]
        public int simCyclesCount = -1;

        public override float GetBaseValue()
        {
            return productPerCycle;
        }
        public override float GetBaseCycleTime()
        {
            return cycleTime;
        }

        public override UsedProduct[] getRequiredResourceValues()
        {
            return usedProductsForCreation;
        }

        /// <summary>
        /// Lists the integer costs in the order of usedProductsForCreation, so index i matches
        /// getRequiredResources()[i].
        /// </summary>
        public override List<float> GetRequiredValues()
        {
            List<float> values = new List<float>();
            foreach (UsedProduct up in usedProductsForCreation)
            {
                values.Add(up.costPerCycle);
            }
            return values;
        }

        public override int GetSimCyclesCount()
        {
            return simCyclesCount;
        }

        public override ResourceType[] getManufaccturedResources()
        {
            return new ResourceType[] { resourceType };
        }

        public override ResourceType[] getRequiredResources()
        {
            ResourceType[] resourceTypes = new ResourceType[usedProductsForCreation.Length];
            for (int i = 0; i < resourceTypes.Length; ++i)
                resourceTypes[i] = usedProductsForCreation[i].resourceType;
            return resourceTypes;
        }

        public override ResourceType GetResourceType()
        {
            return resourceType;
        }

        public override EffectOnCharAction[] GetEffectsOnCharacters()
        {
            return effects;
        }

        /// <summary>
        /// True only if every listed input is affordable. It stops at the first input that falls
        /// short, and an empty list counts as enough.
        /// </summary>
        public override bool CheckEnoughResources(ResourcesData resData, bool replaceFoodWithShit = false)
        {
            for (int i = 0; i < usedProductsForCreation.Length; ++i)
                if (usedProductsForCreation[i].isEnough(resData) == false)
                    return false;

            return true;
        }

        /// <summary>
        /// Checks only the first entry of that type, and checks it against the global store rather
        /// than a passed-in ResourcesData. A type that is not listed returns true.
        /// </summary>
        public override bool CheckEnoughResourcesOfType(ResourceType type)
        {
            for (int i = 0; i < usedProductsForCreation.Length; ++i)
                if (usedProductsForCreation[i].resourceType == type)
                    return usedProductsForCreation[i].isEnough(GlobalDataContainer.It.resourcesControl.resourceData);

            return true; // no such resource requested
        }

        /// <summary>
        /// Applies each input's cost times multiplier, so with -1 from takeResources every input
        /// drops by its costPerCycle in one call.
        /// </summary>
        public override void TakeResources(ResourcesData resData, float multiplier, bool replaceFoodWithShit = false)
        {
            for (int i = 0; i < usedProductsForCreation.Length; ++i)
                resData.add(usedProductsForCreation[i].resourceType, (float)usedProductsForCreation[i].costPerCycle * multiplier);
        }
    }

    /// <summary>
    /// Settings for a building that creates resourceType without any input while sims use it. Its
    /// resource check always returns true, and the inherited TakeResources changes nothing.
    /// </summary>
    [Serializable]
    public class ProductionProvideType : BaseType
    {
        public ResourceType resourceType;
        [Tooltip("Ile zasobu generuje per cykl")]
        public float productPerCycle;
        [Tooltip("Ile trwa jeden cykl")]
        public float cycleTime;
        [Tooltip("Effects dla postaci w momencie uzywania budynku i dostarczania danego zasobu")]
        public EffectOnCharAction[] effects = new EffectOnCharAction[4];
        [Tooltip("Ile cykli siedzi w budynku sim -1 == infinity")]
        public int simCyclesCount = -1;

        public override float GetBaseValue()
        {
            return productPerCycle;
        }
        /// <summary>
        /// Applies the same rule as the other types: the first non-null effect with a negative rate
        /// wins.
        /// </summary>
        public override EffectOnCharAction getImprovedEffect()
        {
            foreach (EffectOnCharAction e in effects)
                if (e != null && e.valuePerSec < 0)
                    return e;

            return null;
        }

        public override float GetBaseCycleTime()
        {
            return cycleTime;
        }

        public override int GetSimCyclesCount()
        {
            return simCyclesCount;
        }
        public override ResourceType[] getManufaccturedResources()
        {
            return new ResourceType[] { resourceType };
        }

        /// <summary>
        /// Has no inputs; returns null rather than an empty array.
        /// </summary>
        public override ResourceType[] getRequiredResources()
        {
            return null;
        }

        public override ResourceType GetResourceType()
        {
            return resourceType;
        }

        public override EffectOnCharAction[] GetEffectsOnCharacters()
        {
            return effects;
        }

        public override bool CheckEnoughResources(ResourcesData resData, bool replaceFoodWithShit = false)
        {
            return true;
        }
    }

    /// <summary>
    /// Settings for a building that converts inputs to output without sims: updateProduction runs
    /// its cycle whether or not anyone is inside. It defines no effects, so GetEffectsOnCharacters
    /// returns the base null.
    /// </summary>
    [Serializable]
    public class ProductionType : BaseType
    {
        public ResourceType resourceType;
        [Tooltip("Z czego tworzy się dany produkt i ile zasobow jest potrzebne per cykl na to")]
        public UsedProduct[] usedProductsForCreation;
        [Tooltip("Ile zasobu generuje per cykl")]
        public float productPerCycle;
        [Tooltip("Ile trwa jeden cykl")]
        public float cycleTime;

        public override float GetBaseValue()
        {
            return productPerCycle;
        }

        public override UsedProduct[] getRequiredResourceValues()
        {
            return usedProductsForCreation;
        }
        public override float GetBaseCycleTime()
        {
            return cycleTime;
        }

        /// <summary>
        /// Fixed at -1, the value addCycleForCharacter treats as no cycle limit.
        /// </summary>
        public override int GetSimCyclesCount()
        {
            return -1;
        }

        public override ResourceType[] getManufaccturedResources()
        {
            return new ResourceType[] { resourceType };
        }

        public override ResourceType[] getRequiredResources()
        {
            ResourceType[] resourceTypes = new ResourceType[usedProductsForCreation.Length];
            for (int i = 0; i < resourceTypes.Length; ++i)
                resourceTypes[i] = usedProductsForCreation[i].resourceType;
            return resourceTypes;
        }

        public override ResourceType GetResourceType()
        {
            return resourceType;
        }

        /// <summary>
        /// True only if every input is affordable; an empty list counts as enough.
        /// </summary>
        public override bool CheckEnoughResources(ResourcesData resData, bool replaceFoodWithShit = false)
        {
            for (int i = 0; i < usedProductsForCreation.Length; ++i)
                if (usedProductsForCreation[i].isEnough(resData) == false)
                    return false;

            return true;
        }

        public override void TakeResources(ResourcesData resData, float multiplier, bool replaceFoodWithShit = false)
        {
            for (int i = 0; i < usedProductsForCreation.Length; ++i)
                resData.add(usedProductsForCreation[i].resourceType, (float)usedProductsForCreation[i].costPerCycle * multiplier);
        }
    }

    /// <summary>
    /// Settings for a building that generates SUFFERING. sufferingPerCycle is the base that
    /// calculateSuffering starts from, and updateTorture divides cycleTime by the number of users.
    /// </summary>
    [Serializable]
    public class TortureType : BaseType
    {
        [Tooltip("Ile cierpienia generuje per cykl")]
        public float sufferingPerCycle;
        [Tooltip("Ile trwa jeden cykl")]
        public float cycleTime;
        [Tooltip("Effects dla postaci w momencie uzywania budynku i torturowania")]
        public EffectOnCharAction[] effects = new EffectOnCharAction[4];
        [Tooltip("Ile cykli siedzi w budynku sim -1 == infinity")]
        public int simCyclesCount = -1;

        public override float GetBaseValue()
        {
            return sufferingPerCycle;
        }
        /// <summary>
        /// The output is fixed to SUFFERING; this type has no resourceType field.
        /// </summary>
        public override ResourceType[] getManufaccturedResources()
        {
            return new ResourceType[] {ResourceType.SUFFERING};
        }

        public override float GetBaseCycleTime()
        {
            return cycleTime;
        }

        public override int GetSimCyclesCount()
        {
            return simCyclesCount;
        }

        public override EffectOnCharAction[] GetEffectsOnCharacters()
        {
            return effects;
        }
    }

    /// <summary>
    /// One input entry: a resource and the whole-number amount consumed per cycle.
    /// </summary>
    [Serializable]
    public class UsedProduct
    {
        public ResourceType resourceType;
        public int costPerCycle;

        /// <summary>
        /// Asks the given store whether costPerCycle of resourceType can be paid.
        /// </summary>
        public bool isEnough(ResourcesData d)
        {
            return d.isAffordable(resourceType, costPerCycle);
        }
    }

    [Header("Product Localizations")]
    public List<string> productLocalizationDescriptionCategories;
    public List<string> productLocalizationDescriptionName;
    public List<string> productLocalizationDisplayedName;
    public List<ObjectLocalizedText> productDescriptions;
    public List<ObjectLocalizedText> productNames;

    /// <summary>
    /// Can be raised only inside this class, and it is raised only from the torture paths, with the
    /// suffering value as computed there. manufactureResource may still halve, raise or truncate
    /// the amount actually stored.
    /// </summary>
    public static event Action<ResourceType, ConstructionObject, float> OnResourceManufactured;
    /// <summary>
    /// Raised from updateType only, for constructions whose RaiseEventOnCycleEnd is set. It fires
    /// before the cycle's output is computed or stored.
    /// </summary>
    public static event Action<ConstructionObject> OnCycleEnded;

    /// <summary>
    /// Returns frame time scaled by the global multiplier, none while the game is paused. Torture
    /// buildings also apply the artifact speed multiplier; every other role uses 1.
    /// </summary>
    public float getCycleTimer(BaseConstruction construction)
    {
        // Example: a 0.02 s frame with globalCycleMultiplier 1 at a torture building whose
        // artifact multiplier is 1.5 yields 0.03. A null construction counts as non-torture.
        bool isTorture = construction != null && construction.role == BaseConstruction.BuildingRole.TORTURE;
        return Time.deltaTime * (GlobalDataContainer.It.timeController.isPaused ? 0 : 1) * globalCycleMultiplier * (isTorture ? GlobalDataContainer.It.ArtifactsController.ChangeTimeTorturesSpeedMultiplier : 1);
    }

    /// <summary>
    /// Returns the product of every working user's skill multiplier: COOKING for meal types,
    /// BARTENING for drink types, and 1 for anything else. Two cooks at 1.1 and 1.2 give 1.32. It
    /// reads the users field, so it reflects the building last passed to updateConstruction.
    /// </summary>
    private float getMultForSkill(ResourceType type)
    {
        float mult = 1;
        if (ResourcesData.isMealType(type))
        {
            for(int i = 0; i < users.Count; ++i)
                    mult *= users[i].controller.character.modifiers.Skills.GetSkillMultiplier(CharacterSkill.SkillType.COOKING);
        }else if (ResourcesData.isDrinkType(type))
        {
            for (int i = 0; i < users.Count; ++i)
                mult *= users[i].controller.character.modifiers.Skills.GetSkillMultiplier(CharacterSkill.SkillType.BARTENING);
        }

        return mult;
    }

    /// <summary>
    /// Working occupants of the construction being updated. updateConstruction rebuilds it on every
    /// call, and the update methods and cycle-end helpers read it, so the instance holds one
    /// building's users at a time.
    /// </summary>
    private List<ConstructionObject.CharUsingConstruct> users = new List<ConstructionObject.CharUsingConstruct>();

    /// <summary>
    /// Static switch. When true, calculateCycleTimerDelta skips the dalaiLama2 check and never
    /// halves cycle speed, for every building.
    /// </summary>
    public static bool lockDalaiLama2Modifier = false;
    /// <summary>
    /// Receives each user at every cycle end through handleKickNew, together with the type's
    /// effects and whether the building's role counts as sin-changing.
    /// </summary>
    public ZalvaTor.BuildingProduction.UserKickerFromBuildingHandler userKicker = new ZalvaTor.BuildingProduction.UserKickerFromBuildingHandler();

    /// <summary>
    /// Returns 1 for any argument.
    /// </summary>
    public float getMultiplierFromSkill(ConstructionObject obj)
    {
        float mult = 1;
        return mult;
    }

    /// <summary>
    /// Entry point run on every update. It keeps only slots in the Working state, runs the state
    /// machine for forRole, then lets the object raise its warnings. A role outside the six cases
    /// runs no cycle but still reaches tryWarning.
    /// </summary>
    public void updateConstruction(ConstructionObject.CharUsingConstruct[] users_, BaseConstruction.BuildingRole forRole, ConstructionObject obj)
    {
        // Cleared first so that users from an earlier call, possibly for another building, never
        // carry into this update.
        users.Clear();
        foreach (ConstructionObject.CharUsingConstruct user in users_)
        {
            if (user.slotState == ConstructionObject.CharUsingConstruct.State.Working)
            {
                users.Add(user);
            }
        }

        var resData = GlobalDataContainer.It.resourcesControl.resourceData;

        switch (forRole)
        {
            case BaseConstruction.BuildingRole.MANUFACTURE:
                updateManufacture(obj);
                break;
            case BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE:
                updateManufactureProvide(obj);
                break;
            case BaseConstruction.BuildingRole.PRODUCTION:
                updateProduction(obj);
                break;
            case BaseConstruction.BuildingRole.PRODUCTION_PROVIDE:
                updateProductionProvide(obj);
                break;
            case BaseConstruction.BuildingRole.PROVIDE:
                updateProvide(obj);
                break;
            case BaseConstruction.BuildingRole.TORTURE:
                updateTorture(obj);
                break;
        }

		// Runs after the state machine, so warnings see the ProductionState set during this call.
		obj.tryWarning();
    }

    // manufacture
    private void updateManufacture(ConstructionObject obj)
    {
        // Manufacture is the only role routed through the generic updateType. It passes the
        // settings from obj.construct rather than this instance's field.
        updateType(obj, obj.construct.productManagement.manufactureType, BaseConstruction.BuildingRole.MANUFACTURE);
    }

    /// <summary>
    /// Maps a role to its settings object. Any role not listed falls back to tortureType, whose
    /// TakeResources does nothing.
    /// </summary>
    public BaseType getType(BaseConstruction.BuildingRole role)
    {
        switch (role)
        {
            case BaseConstruction.BuildingRole.MANUFACTURE: return manufactureType;
            case BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE: return manufactureProvideType;
            case BaseConstruction.BuildingRole.PRODUCTION: return productionType;
            case BaseConstruction.BuildingRole.PRODUCTION_PROVIDE: return productionProvideType;
            case BaseConstruction.BuildingRole.PROVIDE: return provideType;
            case BaseConstruction.BuildingRole.TORTURE: return tortureType;
        }
        return tortureType;
    }

    /// <summary>
    /// Generic cycle state machine. Waiting states go through UpdateNoWorkers, which starts a cycle
    /// and takes inputs once both users and resources are present. IN_CYCLE advances the timer and,
    /// at the threshold, produces the output and applies cycle-end effects. It then either takes
    /// the next cycle's inputs or stops with NO_RESOURCES.
    /// </summary>
    private void updateType(ConstructionObject obj, BaseType usedType, BaseConstruction.BuildingRole role)
    {
        switch (obj.ProductionState)
        {
            case ConstructionObject.BuildingProductionState.NONE:
            case ConstructionObject.BuildingProductionState.NO_WORKERS:
            case ConstructionObject.BuildingProductionState.NO_RESOURCES:
                UpdateNoWorkers(obj, role, usedType);
                break;
            case ConstructionObject.BuildingProductionState.NO_WORKERS_AND_RESOURCES:
                UpdateNoWorkers(obj, role, usedType);
                break;
            case ConstructionObject.BuildingProductionState.IN_CYCLE:
                if (users.Count > 0)
                {
                    // The timer grows by scaled frame time, halved when a working user carries
                    // dalaiLama2.
                    obj.CycleTimer += calculateCycleTimerDelta(obj.construct, users);

                    // More users shorten the cycle: the threshold is (cycle time minus the devil
                    // decrease) divided by the user count, floored at 1. With cycleTime 10, a
                    // decrease of 2 and two users it is 4. Five users give 1.6, and a large
                    // decrease still leaves 1.
                    float timeMult = 1.0f / users.Count;
                    if (obj.CycleTimer >= Mathf.Max(1, (usedType.GetBaseCycleTime() - obj.CycleDecreaseFromDevils) * timeMult))
                    {
                        if (obj.construct.RaiseEventOnCycleEnd)
                            OnCycleEnded?.Invoke(obj);

                        // The output passes through the skill and sin adjustments and is rounded
                        // up before manufactureResource applies its own bonuses and truncation.
                        // Base 5 with a 1.2 skill multiplier becomes 6.
                        float value = calculateFullValueAfterSin(usedType.GetBaseValue(), obj);
                        value = Mathf.Ceil(value);

                        manufactureResource(usedType.GetResourceType(), value, obj);
                        // Effects are scaled by timeMult so each user's need change matches the
                        // shortened cycle.
                        changeCharacterParamsOnEndOfCycle(obj, timeMult, usedType);

                        // Inputs for the next cycle are paid at the end of the current one. The
                        // timer resets in both branches, so a stalled building later restarts from
                        // zero.
                        if (enoughResourcesToProduceProvide(usedType))
                        {
                            obj.CycleTimer = 0;
                            takeResources(role);
                        }
                        else
                        {
                            obj.CycleTimer = 0;
                            obj.ProductionState = ConstructionObject.BuildingProductionState.NO_RESOURCES;
                            // Optionally releases every user once the building runs dry.
                            if (usedType.throwOnNoResources)
                                throwUsersNoResources(obj);
                        }
                    }
                }
                else
                {
                    // pobieramy nawet gdy nie ma simow
                    takeResources(role, true, 1, false);
                    // The inputs paid when the cycle started have just been refunded, because the
                    // last worker left before it finished. The timer restarts and the state
                    // records whether another cycle could be paid.
                    obj.CycleTimer = 0;
                    if (enoughResourcesToProduceProvide(usedType))
                    {
                        obj.ProductionState = ConstructionObject.BuildingProductionState.NO_WORKERS;
                    }
                    else
                    {
                        obj.ProductionState = ConstructionObject.BuildingProductionState.NO_RESOURCES;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Resolves the waiting states from two facts: whether users are present and whether inputs are
    /// affordable. Both true starts a cycle and takes its inputs at once. Users without inputs
    /// gives NO_RESOURCES. No users gives NO_WORKERS or NO_WORKERS_AND_RESOURCES. Nothing is taken
    /// unless a cycle actually starts.
    /// </summary>
    void UpdateNoWorkers(ConstructionObject obj, BaseConstruction.BuildingRole role, BaseType usedType)
    {
        if (users.Count > 0)
        {
            if (enoughResourcesToProduceProvide(usedType))
            {
                obj.CycleTimer = 0;
                obj.ProductionState = ConstructionObject.BuildingProductionState.IN_CYCLE;
                takeResources(role);
            }
            else
            {
                obj.ProductionState = ConstructionObject.BuildingProductionState.NO_RESOURCES;
            }
        }
        else
        {
            if (enoughResourcesToProduceProvide(usedType))
            {
                obj.ProductionState = ConstructionObject.BuildingProductionState.NO_WORKERS;
            }
            else
            {
                obj.ProductionState = ConstructionObject.BuildingProductionState.NO_WORKERS_AND_RESOURCES;
            }
        }
    }

    /// <summary>
    /// Follows the same flow as updateType, but the output is resourceTypeManufacture, the
    /// threshold reads the cycleTime field directly, and no cycle-end event is raised. The consumed
    /// resource is the provide part's resourceType.
    /// </summary>
    private void updateManufactureProvide(ConstructionObject obj)
    {
        switch (obj.ProductionState)
        {
            case ConstructionObject.BuildingProductionState.NO_WORKERS_AND_RESOURCES:
            case ConstructionObject.BuildingProductionState.NONE:
            case ConstructionObject.BuildingProductionState.NO_WORKERS:
            case ConstructionObject.BuildingProductionState.NO_RESOURCES:
                UpdateNoWorkers(obj, BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE, manufactureProvideType);
                break;
            case ConstructionObject.BuildingProductionState.IN_CYCLE:
                if (users.Count > 0)
                {
                    obj.CycleTimer += calculateCycleTimerDelta(obj.construct, users);
                    float timeMult = 1.0f / users.Count;
                    if (obj.CycleTimer >= Mathf.Max(1, (manufactureProvideType.cycleTime - obj.CycleDecreaseFromDevils) * timeMult))
                    {
                        float value = calculateFullValueAfterSin(manufactureProvideType.productPerCycleManufactured, obj);
                        value = Mathf.Ceil(value);
                        manufactureResource(manufactureProvideType.resourceTypeManufacture, value, obj);

                        // Effects are read from the settings on obj.construct, while the value,
                        // resource and threshold come from this instance's fields.
                        changeCharacterParamsOnEndOfCycle(obj, timeMult, obj.construct.productManagement.manufactureProvideType);

                        // Reset before the resource check, so the timer restarts whether or not
                        // the next cycle can be paid.
                        obj.CycleTimer = 0;
                        if (enoughResourcesToProduceProvide(manufactureProvideType))
                        {
                            takeResources(BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE);
                        }
                        else
                        {
                            obj.ProductionState = ConstructionObject.BuildingProductionState.NO_RESOURCES;
                            if (manufactureProvideType.throwOnNoResources)
                                throwUsersNoResources(obj);
                        }
                    }
                }
                else
                {
                    // pobieramy nawet gdy nie ma simow
                    takeResources(BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE, true, 1, false);
                    // The inputs of the abandoned cycle were refunded just above. The timer
                    // restarts and the state records whether a new cycle is affordable.
                    obj.CycleTimer = 0;
                    if (enoughResourcesToProduceProvide(manufactureProvideType))
                    {
                        obj.ProductionState = ConstructionObject.BuildingProductionState.NO_WORKERS;
                    }
                    else
                    {
                        obj.ProductionState = ConstructionObject.BuildingProductionState.NO_RESOURCES;
                    }
                }
                break;
        }
    }

    // production
    private void updateProduction(ConstructionObject obj)
    {
        // Production runs without sims: a cycle starts as soon as inputs are affordable, and users
        // matter only through the dalaiLama2 check in the timer. NO_WORKERS_AND_RESOURCES moves to
        // NO_WORKERS once inputs are affordable, and this method then leaves NO_WORKERS as it is.
        switch (obj.ProductionState)
        {
            case ConstructionObject.BuildingProductionState.NO_WORKERS_AND_RESOURCES:
                if (enoughResourcesToProduceProvide(productionType))
                {
                    obj.ProductionState = ConstructionObject.BuildingProductionState.NO_WORKERS;
                }
                else
                {
                    obj.ProductionState = ConstructionObject.BuildingProductionState.NO_WORKERS_AND_RESOURCES;
                }
                break;
            case ConstructionObject.BuildingProductionState.NONE:
            case ConstructionObject.BuildingProductionState.NO_RESOURCES:
                if (enoughResourcesToProduceProvide(productionType))
                {
                    obj.CycleTimer = 0;
                    obj.ProductionState = ConstructionObject.BuildingProductionState.IN_CYCLE;
                    // The gameplay state switches to WORKING here and back to IDLE when inputs run
                    // out, so it follows whether the cycle can be fed.
                    obj.changeGameplayState(ConstructionObject.BuildingGameplayState.WORKING);
                    takeResources(BaseConstruction.BuildingRole.PRODUCTION);
                }
                else
                {
                    obj.ProductionState = ConstructionObject.BuildingProductionState.NO_RESOURCES;
                }
                break;
            case ConstructionObject.BuildingProductionState.IN_CYCLE:
                {
                    obj.CycleTimer += calculateCycleTimerDelta(obj.construct, users);
                    // The number of users does not shorten a production cycle; the threshold is
                    // max(1, cycleTime minus the devil decrease).
                    float timeMult = 1.0f;
                    if (obj.CycleTimer >= Mathf.Max(1, (productionType.cycleTime - obj.CycleDecreaseFromDevils) * timeMult))
                    {
                        float value = calculateFullValueAfterSin(productionType.productPerCycle, obj);
                        value = Mathf.Ceil(value);
                        manufactureResource(productionType.resourceType, value, obj);
                        if (enoughResourcesToProduceProvide(productionType))
                        {
                            obj.CycleTimer = 0;
                            takeResources(BaseConstruction.BuildingRole.PRODUCTION);
                        }
                        else
                        {
                            obj.CycleTimer = 0;
                            obj.ProductionState = ConstructionObject.BuildingProductionState.NO_RESOURCES;
                            obj.changeGameplayState(ConstructionObject.BuildingGameplayState.IDLE);
                        }
                    }
                }
                break;
            case ConstructionObject.BuildingProductionState.NO_WORKERS:
                break;
        }
    }

    /// <summary>
    /// Needs no inputs: NONE and NO_WORKERS both move to IN_CYCLE as soon as someone is working.
    /// Each completed cycle adds the output, applies the need effects and restarts the timer
    /// without any resource check.
    /// </summary>
    private void updateProductionProvide(ConstructionObject obj)
    {
        switch (obj.ProductionState)
        {
            case ConstructionObject.BuildingProductionState.NONE:
                if (users.Count > 0)
                {
                    obj.CycleTimer = 0;
                    obj.ProductionState = ConstructionObject.BuildingProductionState.IN_CYCLE;
                }
                else
                {
                    obj.CycleTimer = 0;
                    obj.ProductionState = ConstructionObject.BuildingProductionState.NO_WORKERS;
                }
                break;
            case ConstructionObject.BuildingProductionState.IN_CYCLE:
                if (users.Count > 0)
                {
                    obj.CycleTimer += calculateCycleTimerDelta(obj.construct, users);
                    float timeMult = 1.0f / users.Count;
                    if (obj.CycleTimer >= Mathf.Max(1, (productionProvideType.cycleTime - obj.CycleDecreaseFromDevils) * timeMult))
                    {
                        float value = calculateFullValueAfterSin(productionProvideType.productPerCycle, obj);
                        value = Mathf.Ceil(value);

                        // Excrement output gets extra rules tied to perks and the user's traits.
                        // The value is truncated after each multiplier: 3 becomes 3.75 and then 3
                        // under AccumulatedExcess, then 6 if the user's isCookieEmitter[4] flag is
                        // set.
                        if (productionProvideType.resourceType == ResourceType.EXCREMENT)
                        {
                            // Adds one SUFFERING straight to the store, outside
                            // manufactureResource, so none of that method's adjustments apply to
                            // it.
                            if (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.Dysentry))
                            {
                                var user = obj.getAnyUser();
                                // As this file uses hasTrait, a return of -1 means the trait is
                                // absent.
                                if (user != null && user.character.characterTraits.hasTrait("Blood") != -1)
                                {
                                    var resCtrl = GlobalDataContainer.It.resourcesControl;
                                    var resData = resCtrl.resourceData;

                                    resData.add(ResourceType.SUFFERING, 1);
                                    resCtrl.updateUI();
                                    user.character.AddResourceInfo(ResourceType.SUFFERING, 1);
                                }
                            }

                            if (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.AccumulatedExcess))
                            {
                                var user = obj.getAnyUser();
                                if (user != null && user.character.characterTraits.hasTrait("Cold") != -1)
                                {
                                    value *= 1.25f;
                                    value = (int)value;
                                }
                            }

                            if (obj.getAnyUser().character.isCookieEmitter[4])
                            {
                                value *= 2.0f;
                                value = (int)value;
                            }
                        }
                        
                        manufactureResource(productionProvideType.resourceType, value, obj);

                        // Effects come from obj.construct's settings; timeMult scales them to the
                        // shortened cycle.
                        changeCharacterParamsOnEndOfCycle(obj, timeMult, obj.construct.productManagement.productionProvideType);

                        obj.CycleTimer = 0;
                    }
                }
                else
                {
                    obj.CycleTimer = 0;
                    obj.ProductionState = ConstructionObject.BuildingProductionState.NO_WORKERS;
                }
                break;
            case ConstructionObject.BuildingProductionState.NO_WORKERS:
                if (users.Count > 0)
                {
                    obj.CycleTimer = 0;
                    obj.ProductionState = ConstructionObject.BuildingProductionState.IN_CYCLE;
                }
                else
                {
                    obj.CycleTimer = 0;
                    obj.ProductionState = ConstructionObject.BuildingProductionState.NO_WORKERS;
                }
                break;
        }
    }

    /// <summary>
    /// Cycle-end work for every working user. Modifiers first get their own cycle-end update. Then
    /// each user receives the construction's cycle-end modifier, skill progress, need changes worth
    /// mult times the base cycle time, a cycle count that may release them, and a pass through the
    /// kicker. With timeMult 0.5 and cycleTime 10, a rate of -2 per second changes the need by -10
    /// before the other multipliers.
    /// </summary>
    private void changeCharacterParamsOnEndOfCycle(ConstructionObject obj, float mult, BaseType type)
    {
        CycleEndHandler();

        bool isTorture = obj.construct != null && obj.construct.role == BaseConstruction.BuildingRole.TORTURE;
        var modifier = obj.construct.modifierOnCycleEnd;
        for (int i = 0; i < users.Count; ++i)
        {
            if (modifier != null)
            {
                users[i].controller.character.modifiers.addModifier(modifier, 0f).lockTime = true;
            }

            // upgrade skill progress?
            increaseUserSkillIfNeed(users[i], type);

            // change need params
            changeUserParams(users[i], type.GetEffectsOnCharacters(), mult * type.GetBaseCycleTime(), isTorture);

            // The index is the position in the filtered users list, not a slot; the user is found
            // by its controller when released.
            addCycleForCharacter(i, users[i], obj, type.GetSimCyclesCount());

            // Only production, manufacture and torture count as sin-changing roles for the kicker.
            bool buildingRoleChangesSin = obj.construct.role == BaseConstruction.BuildingRole.PRODUCTION
                                    || obj.construct.role == BaseConstruction.BuildingRole.MANUFACTURE
                                    || obj.construct.role == BaseConstruction.BuildingRole.TORTURE;

            userKicker.handleKickNew(users[i], type.GetEffectsOnCharacters(), obj, buildingRoleChangesSin);
        }
    }

    /// <summary>
    /// Provide state machine. Waiting states step toward NO_WORKERS once the resource is
    /// affordable, and UpdateNoWorkers then starts a cycle when a sim is inside. At each cycle end
    /// the need effects are applied first, then the next portion is taken, possibly as excrement
    /// instead of a meal.
    /// </summary>
    private void updateProvide(ConstructionObject obj)
    {
        ConstructionObject.BuildingProductionState state = obj.ProductionState;

        switch (obj.ProductionState)
        {
            case ConstructionObject.BuildingProductionState.NONE:
                if (enoughResourcesToProduceProvide(provideType))
                {
                    obj.ProductionState = ConstructionObject.BuildingProductionState.NO_WORKERS;
                }
                else
                {
                    obj.ProductionState = ConstructionObject.BuildingProductionState.NO_RESOURCES;
                }
                break;
            // Even with users inside, an affordable building passes through NO_WORKERS first, so
            // the cycle starts on the following call through UpdateNoWorkers.
            case ConstructionObject.BuildingProductionState.NO_RESOURCES:
                if (enoughResourcesToProduceProvide(provideType))
                {
                    obj.ProductionState = ConstructionObject.BuildingProductionState.NO_WORKERS;
                }
                else
                {
                    obj.ProductionState = ConstructionObject.BuildingProductionState.NO_RESOURCES;
                }
                break;
            case ConstructionObject.BuildingProductionState.NO_WORKERS:
                UpdateNoWorkers(obj, BaseConstruction.BuildingRole.PROVIDE, provideType);
                break;
            // An unaffordable resource leaves the state unchanged.
            case ConstructionObject.BuildingProductionState.NO_WORKERS_AND_RESOURCES:
                if (enoughResourcesToProduceProvide(provideType))
                {
                    obj.ProductionState = ConstructionObject.BuildingProductionState.NO_WORKERS;
                }
                break;
            case ConstructionObject.BuildingProductionState.IN_CYCLE:
                if (users.Count > 0)
                {
                    obj.CycleTimer += calculateCycleTimerDelta(obj.construct, users);
                    float timeMult = 1.0f / users.Count;
                    if (obj.CycleTimer >= Mathf.Max(1, (provideType.cycleTime - obj.CycleDecreaseFromDevils) * timeMult))
                    {
                        // Effects are applied before the next portion is paid, so users get this
                        // cycle's effect even if the store is now empty.
                        changeCharacterParamsOnEndOfCycle(obj, timeMult, provideType);

                        // lipa temporary
                        bool dalaiLama2 = false;
                        // The first working user found with the KingRichard modifier triggers a
                        // roll. Range over 0..99 below 33 gives a 33 in 100 chance that this
                        // portion is taken as excrement, which only changes anything when the
                        // resource is a meal.
                        if (users != null)
                        {
                            for (int i = 0; i < users.Count; ++i)
                            {
                                if (users[i].slotState == ConstructionObject.CharUsingConstruct.State.Working &&
                                    users[i].controller != null &&
                                    users[i].controller.character.modifiers.hasModifier("KingRichard"))
                                {
                                    dalaiLama2 = UnityEngine.Random.Range(0, 100) < 33;
                                    break;
                                }
                            }
                        }

                        // The swap is dropped when the excrement amount cannot be paid, so the
                        // building falls back to its normal resource instead of stopping.
                        if (dalaiLama2 && !enoughResourcesToProduceProvide(provideType, dalaiLama2))
                        {
                            dalaiLama2 = false;
                        }

                        if (enoughResourcesToProduceProvide(provideType, dalaiLama2))
                        {
                            obj.CycleTimer = 0;
                            // addResorces false turns the multiplier 1 into -1, removing
                            // productPerCycle of the chosen type.
                            takeResources(BaseConstruction.BuildingRole.PROVIDE, false, 1, dalaiLama2);

                            var resType = provideType.GetResourceType(dalaiLama2);
                            // The floating text shows the amount taken, as a negative number, for
                            // the type actually used. A zero portion adds no text.
                            if (provideType.productPerCycle != 0)
                                addInforForBuilding(resType, -provideType.productPerCycle, obj);
                        }
                        else
                        {
                            obj.CycleTimer = 0;
                            obj.ProductionState = ConstructionObject.BuildingProductionState.NO_RESOURCES;
                            if (provideType.throwOnNoResources)
                                throwUsersNoResources(obj);
                        }
                    }
                }
                else
                {
                    // when no more workers, but production has been in cycle
                    takeResources(BaseConstruction.BuildingRole.PROVIDE, true, 1, false);
                    // The timer restarts after the refund, and the state shows whether the next
                    // portion could be paid.
                    obj.CycleTimer = 0;
                    if (enoughResourcesToProduceProvide(provideType))
                    {
                        obj.ProductionState = ConstructionObject.BuildingProductionState.NO_WORKERS;
                    }
                    else
                    {
                        obj.ProductionState = ConstructionObject.BuildingProductionState.NO_RESOURCES;
                    }
                }
                break;
        }

    }

    #region torture
    /// <summary>
    /// Computes the special output for construction ID 1113. sinner is 1 when this object is
    /// USED_BY and has a user. sinners counts every torture construction in USED_BY whose ID is not
    /// 1113. value is fixed at 2, and result is the product of the three. Three busy torture rooms
    /// with a user here give 1 * 3 * 2 = 6; no user here gives 0.
    /// </summary>
    public void GetTortureBigMommaValues(ConstructionObject obj, out int sinner, out int sinners, out int value, out int result)
    {
        sinner = (obj.currentState == ConstructionObject.BuildingGameplayState.USED_BY && obj.getAnyUser() != null) ? 1 : 0;
        sinners = 0;
        value = 2;

        List<ConstructionObject> usedConstructionList = GlobalDataContainer.It.constrMgr.constructions;
        for (int i = 0; i < usedConstructionList.Count; ++i)
        {
            if (usedConstructionList[i].construct.role == BaseConstruction.BuildingRole.TORTURE)
            {
                if (usedConstructionList[i].currentState == ConstructionObject.BuildingGameplayState.USED_BY)
                {
                    if (usedConstructionList[i].construct.constructionID != 1113)
                        sinners++;
                }
            }
        }
        result = sinner * sinners * value;
    }

    /// <summary>
    /// Adds a flat 2 to the result, so the building yields 2 even when no other torture room is
    /// busy. It skips calculateSuffering and every perk in updateTorture, so only
    /// manufactureResource's adjustments apply, and the need effects use multiplier 1 instead of
    /// the per-user share.
    /// </summary>
    void updateTortureBigMomma(ConstructionObject obj)
    {
        GetTortureBigMommaValues(obj, out int sinner, out int sinners, out int value, out int result);
        result = result + 2;

        manufactureResource(ResourceType.SUFFERING, result, obj);
        OnResourceManufactured?.Invoke(ResourceType.SUFFERING, obj, result);
        changeCharacterParamsOnEndOfCycle(obj, 1.0f, obj.construct.productManagement.tortureType);
        obj.CycleTimer = 0;
    }

    /// <summary>
    /// Torture cycle: needs a user but no input. Its threshold is cycleTime divided by the user
    /// count, without the devil decrease or the floor of 1 used by the other roles; 6 seconds and
    /// three users give 2. At the threshold the suffering value is built in stages: base plus trait
    /// and modifier bonuses, then skill and greed, Hades deco bonus, MoreBlood chance, Cortes aura
    /// and the overuse event. Several perks add side effects along the way before the total is
    /// stored and announced.
    /// </summary>
    private void updateTorture(ConstructionObject obj)
    {
        switch (obj.ProductionState)
        {
            case ConstructionObject.BuildingProductionState.NONE:
            case ConstructionObject.BuildingProductionState.NO_WORKERS:
                if (users.Count > 0)
                {
                    obj.CycleTimer = 0;
                    obj.ProductionState = ConstructionObject.BuildingProductionState.IN_CYCLE;
                }
                else
                {
                    obj.ProductionState = ConstructionObject.BuildingProductionState.NO_WORKERS;
                }
                break;
            case ConstructionObject.BuildingProductionState.IN_CYCLE:
                if (users.Count > 0)
                {
                    obj.CycleTimer += calculateCycleTimerDelta(obj.construct, users);

                    float timeMult = 1.0f / users.Count;
                    if (obj.CycleTimer >= (tortureType.cycleTime * timeMult))
                    {
                        // Construction 1113 takes its own fixed-formula path and returns, skipping
                        // every step below.
                        if (obj.construct.constructionID == 1113)
                        {
                            updateTortureBigMomma(obj);
                            return;
                        }

                        // bazowy suffering
                        float value = calculateSuffering(obj);

                        // uwzg. bonusow postaci (tyle ile w calculateSufferingFromModifiers via morale)
                        float valueInc = calculateFullValueAfterSin(value, obj);
                        valueInc = Mathf.Ceil(valueInc);

                        // hades modifier, modifikuje tylko to co dostaje back... chyba
                        valueInc = calculateSufferingHadesBonus(valueInc, obj);

                        // Adds 0 or 1 from the MoreBlood perk roll.
                        valueInc += calculateSufferingBonusHellPerk();

                        // The aura removes one point, only from a positive total, and calls the
                        // handler each time it does.
                        if (valueInc > 0 && obj.IsInCortesAura)
                        {
                            valueInc--;

                            GlobalDataContainer.It.charsMgr.CortesTortureHandler();
                        }

                        // Adds one DIRTY_WATER straight to the store when a Blood-trait user works
                        // in a Blood-trait building. The suffering value is not changed.
                        if (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.WhyWasteAllThisBlood))
                        {
                            var user = obj.getAnyUser();
                            if (user != null && user.character.characterTraits.hasTrait("Blood") != -1)
                            {
                                if (obj.construct.hasTrait("Blood"))
                                {
                                    var resCtrl = GlobalDataContainer.It.resourcesControl;
                                    var resData = resCtrl.resourceData;

                                    resData.add(ResourceType.DIRTY_WATER, 1);
                                    resCtrl.updateUI();
                                    user.character.AddResourceInfo(ResourceType.DIRTY_WATER, 1);
                                }
                            }
                        }

                        if (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.Energize))
                        {
                            if (obj.construct.hasTrait("Electricity"))
                            {
                                var energizeModif = GlobalDataContainer.It.mainSettings.modifiersData.energize;

                                for (int i = 0; i < users.Count; i++)
                                {
                                    var ch = users[i].controller.character;

                                    // Removed and added again every cycle, so each user of an
                                    // Electricity building gets the energize modifier renewed.
                                    ch.modifiers.removeModifier(energizeModif);
                                    ch.modifiers.addModifier(energizeModif);
                                }
                            }
                            
                        }

                        // Each user lacking the Electricity trait spends one
                        // ElectricalInfusionCount and has trait slot 0 overwritten with
                        // Electricity, then changeTraitValue(0, 200). Users who already have it
                        // get changeTraitValue with 200 on that trait's index.
                        if (GlobalDataContainer.It.hellProgressController.ElectricalInfusionCount > 0)
                        {
                            if (obj.construct.hasTrait("Electricity"))
                            {
                                var exTrait = GlobalDataContainer.It.mainSettings.GetCharacterTrait("Electricity");
                                for (int i = 0; i < users.Count; i++)
                                {
                                    var ch = users[i].controller.character;

                                    var ind = ch.characterTraits.hasTrait("Electricity");
                                    if (ind == -1)
                                    {
                                        GlobalDataContainer.It.hellProgressController.ElectricalInfusionCount--;

                                        ch.characterTraits.traits[0] = exTrait;
                                        ch.characterTraits.changeTraitValue(0, 200);
                                    }
                                    else
                                    {
                                        ch.characterTraits.changeTraitValue(ind, 200);
                                    }
                                }
                            }

                            
                        }

                        if (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.Overload))
                        {
                            if (obj.construct.hasTrait("Electricity"))
                            {
                                // Range(0, 100) on ints yields 0 to 99, so <= 90 holds for 91 of
                                // 100 rolls.
                                if (UnityEngine.Random.Range(0, 100) <= 90)
                                {
                                    GlobalDataContainer.It.hellProgressController.RunOverloadSparks(obj);

                                    
                                }
                            }
                        }

                        // modifier komenta
                        if (obj != null && GlobalDataContainer.It.hellProgressController.RandomEventsOveruseTime > 0)
                        {
                            // Only slot 0 is checked. When its working user has overuse active and
                            // the event targets this construction's ID, the value is scaled and
                            // rounded up, e.g. 5 with 1.5 becomes 8.
                            var slot = obj.getUserAtSlot(0);
                            if (slot.slotState == ConstructionObject.CharUsingConstruct.State.Working)
                            {
                                if (slot.controller != null && slot.controller.character.OveruseActive && GlobalDataContainer.It.hellProgressController.RandomEventsOveruseID == obj.construct.constructionID)
                                {
                                    valueInc = Mathf.CeilToInt(valueInc * GlobalDataContainer.It.hellProgressController.RandomEventsOveruseValue);
                                }
                            }
                        }

                        // When the first user's isCookieEmitter[3] flag is set, one unit is added
                        // to every store entry of type DIRTY_WATER.
                        if (obj.getAnyUser().character.isCookieEmitter[3])
                        {
                            foreach (var res in GlobalDataContainer.It.resourcesControl.resourceData.resources)
                            {
                                if (res.Type == ResourceType.DIRTY_WATER)
                                {
                                    res.AddResource(1);
                                }
                            }
                        }

                        // manufactureResource may still change the stored amount, while the event
                        // reports valueInc as it stands here.
                        manufactureResource(ResourceType.SUFFERING, valueInc, obj);
                        OnResourceManufactured?.Invoke(ResourceType.SUFFERING, obj, valueInc);
                        changeCharacterParamsOnEndOfCycle(obj, timeMult, obj.construct.productManagement.tortureType);

                        obj.CycleTimer = 0;
                    }
                }
                else
                {
                    obj.CycleTimer = 0;
                    obj.ProductionState = ConstructionObject.BuildingProductionState.NO_WORKERS;
                }
                break;
        }
    }

    /// <summary>
    /// Returns frame time from getCycleTimer, halved when any working user carries dalaiLama2,
    /// unless lockDalaiLama2Modifier is set. For example 0.02 becomes 0.01, so the cycle takes
    /// twice as long. It reads the list passed in, not the field.
    /// </summary>
    public float calculateCycleTimerDelta(BaseConstruction construct, List<ConstructionObject.CharUsingConstruct> users)
    {
        // dalai lama
        bool lama = false;
        if(lockDalaiLama2Modifier == false)
        {
            for (int i = 0; i < users.Count; ++i)
            {
                if (users[i].slotState == ConstructionObject.CharUsingConstruct.State.Working &&
                    users[i].controller.character.modifiers.hasModifier("dalaiLama2"))
                {
                    lama = true;
                    break;
                }
            }
        }

        return getCycleTimer(construct) * (lama == true ? 0.5f : 1.0f);
    }

    /// <summary>
    /// Base suffering for the user in slot 0: sufferingPerCycle plus the trait bonus, plus the
    /// modifier bonus computed on that sum, times the artifact multiplier, rounded up. A
    /// LegendCharacter with the dalaiLama modifier yields 0. With base 4, trait bonus 2, modifier
    /// bonus 1 and multiplier 1.5: (4 + 2 + 1) * 1.5 = 10.5, returned as 11.
    /// </summary>
    public float calculateSuffering(ConstructionObject obj)
    {
        float baseSuffering = getBaseSuffering(tortureType);
        
        Character ch = obj.getUserAtSlot(0).controller.character;
        float bonus = getTortureBonusValue(ch, obj, baseSuffering);

        baseSuffering += bonus;

        // Computed on the trait-raised value, so modifier percentages also scale the trait bonus.
        float bonusMod = calculateSufferingFromModifiersBonus(obj, baseSuffering);

        // lipa temporary
        var legend = ch as LegendCharacter;
        if (legend != null && legend.legendModifierControl.HasModifierWithName("dalaiLama"))
        {
            return 0;
        }

        baseSuffering = baseSuffering + bonusMod;

        baseSuffering *= GlobalDataContainer.It.ArtifactsController.SufferingFromTorturesMultiplier;

        return Mathf.Ceil(baseSuffering);
    }

    /// <summary>
    /// Returns only the extra suffering that modifiers add on top of suffeeringFrom. The value is
    /// scaled by the level-difference factor and by the character's SufferingBonusMultiplier (or
    /// its mirror in a darkness building). Next come the summed percentage modifiers, then flat
    /// per-modifier additions based on the construction's sufferingPerCycle. Returns 0 when slot 0
    /// has no active user.
    /// </summary>
    public float calculateSufferingFromModifiersBonus(ConstructionObject obj, float suffeeringFrom, BaseConstruction constrOverride = null)
    {
        BaseConstruction construct = obj.construct;
        if (constrOverride != null)
            construct = constrOverride;

        float modValue = suffeeringFrom;
        if (obj == null)
            return 0.0f;

        ConstructionObject.CharUsingConstruct user = obj.getUserAtSlot(0);
        if (user == null || user.slotState == ConstructionObject.CharUsingConstruct.State.WaitingForFreeCharacter || user.slotState == ConstructionObject.CharUsingConstruct.State.Empty)
            return 0.0f;

        var c = user.controller.character;
        modValue *= getTortureLevelDifferencePercBonus(c, obj);

        if (construct.hasTrait(CharacterSubTrait.TRAIT_LIGHT))
        {
            modValue *= c.SufferingBonusMultiplier;
        }
        else if (construct.hasTrait(CharacterSubTrait.TRAIT_DARKNESS))
        {
            // Darkness mirrors the bonus around 1: a multiplier of 1.3 gives 0.7.
            modValue *= (1.0f - (c.SufferingBonusMultiplier - 1.0f));
        }

        // lipa temporary
        var legend = c as LegendCharacter;
        if (legend != null && legend.legendModifierControl.HasModifierWithName("dalaiLama"))
        {
            // Returns the negated scaled value; calculateSuffering returns 0 for the same
            // character anyway.
            return -modValue;
        }

        float before = modValue;

        // modifiers
        float percMod = 0.0f;
        // Each modifier contributes its suffering multiplier minus 1. Multipliers of 1.1 and 0.95
        // sum to 0.05 and scale the value by 1.05.
        foreach (CharacterModifiers.CharacterModifierContainer cm in c.modifiers.modifiers)
            percMod += cm.m.getPercMultiplierForSuffering(c) - 1.0f;
        modValue *= (1.0f + percMod);

        // fix for nonsense modifier (percMod = 0 or -/+0.25)
        if (percMod != 0 && Mathf.CeilToInt(modValue) == Mathf.CeilToInt(before))
        {
            // When a nonzero percentage leaves the rounded-up value unchanged, the value moves one
            // whole step in the modifier's direction. 3.2 with +10% gives 3.52; both round up to
            // 4, so the result is 5. With -5% it gives 3.04, which becomes 3.
            if (modValue < before)
            {
                modValue = Mathf.CeilToInt(modValue) - 1;
            }
            else
            {
                modValue = Mathf.CeilToInt(modValue) + 1;
            }
        }

        // The flat additions use the construction's own sufferingPerCycle, not the value passed
        // in.
        foreach (CharacterModifiers.CharacterModifierContainer cm in c.modifiers.modifiers)
            modValue += cm.m.addFromBaseValuePerc(construct.productManagement.tortureType.sufferingPerCycle);

        return modValue - suffeeringFrom;
    }

    /// <summary>
    /// For tortureType this returns sufferingPerCycle.
    /// </summary>
    public float getBaseSuffering(BaseType type)
    {
        return type.GetBaseValue();
    }

    /// <summary>
    /// Convenience overload using the first working user and this instance's tortureType.
    /// </summary>
    public float getTortureBonusValue(ConstructionObject obj)
    {
        if (users[0] == null)
            return 0.0f;

        Character c = users[0].controller.character;
        return getTortureBonusValue(c, obj, getBaseSuffering(tortureType));
    }

    /// <summary>
    /// Scales baseValue by the first working user's level-difference factor, which is 1, so the
    /// value comes back unchanged.
    /// </summary>
    public float getTortureDiffrence(float baseValue, ConstructionObject obj)
    {
        if (users[0] == null)
            return 0.0f;

        Character c = users[0].controller.character;
        return baseValue * getTortureLevelDifferencePercBonus(c, obj);
    }

    /// <summary>
    /// Returns 1.0 for any character and object, so every multiplication by it leaves its value as
    /// it is.
    /// </summary>
    public float getTortureLevelDifferencePercBonus(Character ch, ConstructionObject obj)
    {
        float percent = 1.0f;

        return percent;
    }

    /// <summary>
    /// Adds traitValue * baseSuffer / 100 for each pairing of a non-null character trait with a
    /// matching building trait slot, then rounds up at the end. Inside a suffering devil area the
    /// match test is skipped, so every trait counts once per building trait slot. A trait at 50
    /// with base 4 and two slots then gives 2 + 2 = 4.
    /// </summary>
    public float getTortureBonusValue(Character ch, ConstructionObject obj, float baseSuffer, BaseConstruction constr = null)
    {
        BaseConstruction construct = obj.construct;
        if (constr != null)
            construct = constr;

        float total = 0.0f;
        for (int i = 0; i < ch.characterTraits.traits.Length; ++i)
        {
            var trait = ch.characterTraits.traits[i];
            if (trait == null)
                continue;

            for (int j = 0; j < construct.buildingTraits.Length; ++j)
            {
                if (obj.isInSufferingDevilArea || (construct.buildingTraits[j] != null && construct.buildingTraits[j] == trait))
                {
                    total += ch.characterTraits.getTraitsValue(i) * baseSuffer * 0.01f;
                }
            }
        }

        return Mathf.Ceil(total);
    }
    #endregion

    /// <summary>
    /// Counts one finished cycle for this user and releases them with setUseAsOverFor once the
    /// count reaches cyclesCount. With 3 the user leaves after the third cycle, with 0 after the
    /// first, and -1 never releases.
    /// </summary>
    public void addCycleForCharacter(int index,ConstructionObject.CharUsingConstruct charUsing, ConstructionObject obj, int cyclesCount)
    {
        charUsing.cyclesCount++;
        if (charUsing.cyclesCount >= cyclesCount && cyclesCount != -1)
            obj.setUseAsOverFor(charUsing.controller);
    }

    /// <summary>
    /// Ends use of the building for all its users in one call.
    /// </summary>
    public void throwUsersNoResources(ConstructionObject obj)
    {
        obj.setUseAsOverForAll();
    }

    /// <summary>
    /// Grants one IncreaseProgress per cycle to the user's skill of the type's UpgradeSkillType.
    /// Users without a controller are skipped.
    /// </summary>
    public void increaseUserSkillIfNeed(ConstructionObject.CharUsingConstruct charUsing, BaseType type)
    {
        if (type.UpgradeSkillProgress)
        {
            if (charUsing.controller != null)
            {
                charUsing.controller.character.modifiers.Skills.findSkillOfType(type.UpgradeSkillType).IncreaseProgress();
            }
        }
    }

    /// <summary>
    /// Applies each non-null effect as valuePerSec * mult, multiplied by the need's sin multiplier,
    /// by the torture needs multiplier (torture only) and by the drink factor, with perk and event
    /// tweaks per need type. Example: rate -2, mult 5, need multiplier 1 and no tweaks change the
    /// need by -10.
    /// </summary>
    public void changeUserParams(ConstructionObject.CharUsingConstruct charUsing, EffectOnCharAction[] effects, float mult, bool fromTorture)
    {
        Character c = charUsing.controller.character;
        CharacterNeedsController needsController = c.needsControl;
        EffectOnCharAction action = null;
        bool randomEventsHeat = GlobalDataContainer.It.hellProgressController.RandomEventsHeatTime > 0f;
        bool warmMealActive = GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.WarmMeal) && c.characterTraits.hasTrait("Cold") != -1;
        bool usedToTheFireActive = GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.UsedToTheFire) && charUsing.construction.construct.hasTrait("Fire");
        float percMult = 1.0f; //drink

        // In torture, drinkVodka cancels need effects entirely and drinkRootBeer halves them.
        // Vodka takes precedence when both are present.
        if (fromTorture)
        {
            if (c.modifiers.hasModifier("drinkVodka"))
                percMult = 0.0f;
            else if (c.modifiers.hasModifier("drinkRootBeer"))
                percMult = 0.5f;
        }

        for (int i = 0; i < effects.Length; ++i)
        {
            action = effects[i];
            if (action != null)
            {
                // For a negative rate under active envy, mult is multiplied by the envy value
                // before val is formed.
                if (action.valuePerSec < 0 && c.modifiers.hasEnvyActivated())
                {
                    mult *= c.modifiers.getEnvyValue();
                }

                float needMult = c.needsControl.getSinOnNeedMultiplier(action.type.needType);
                float fromTortures = fromTorture ? GlobalDataContainer.It.ArtifactsController.NeedsFromTorturesMultiplier : 1.0f;
                float val = mult * needMult * fromTortures * percMult;

                // WarmMeal scales negative hunger effects by 1.2 for a Cold-trait user.
                if(warmMealActive && action.type.needType == CharacterNeedType.HUNGER && action.valuePerSec < 0)
                    val *= 1.2f;

                // UsedToTheFire scales positive thirst effects by 0.8 in Fire-trait buildings. The
                // heat event below stacks its own factor on top.
                if (usedToTheFireActive && action.type.needType == CharacterNeedType.THIRST && action.valuePerSec > 0)
                    val *= 0.8f;

                if (randomEventsHeat && action.type.needType == CharacterNeedType.THIRST && action.valuePerSec > 0)
                    val *= GlobalDataContainer.It.hellProgressController.RandomEventsHeatValue;

                needsController.updateNeed(action.valuePerSec * val, action.type.needType);
            }
        }
    }

    /// <summary>
    /// Builds the floating text for the building. Positive values get a leading '+', negatives keep
    /// their own minus, and the number is truncated to int, so 2.9 shows as +2 and -2.7 as -2.
    /// </summary>
    public void addInforForBuilding(ResourceType type, float value, ConstructionObject obj)
    {
        var resCont = GlobalDataContainer.It.resourcesControl;
        Sprite icon = resCont.resourceData.getSprite(type);
        string text = "";
        var resourceName = resCont.resourceData.getResourceName(type);

        if (value > 0)
        {
            text = "+";
        }

        text = text + ((int)value).ToString() + " " + resourceName;
        obj.addResourceAddText(text, icon);
    }

    /// <summary>
    /// Final adjustment and storage of one cycle's output. The order matters: eco-event halving,
    /// drink-to-water swap, HellsKitchen side bonus, users' drink modifiers, Cain aura, overload
    /// spark, then truncation. For example, 5 halved to 2.5, times 1.2 for an energy drink, gives
    /// 3, and a spark's +2 stores 5.
    /// </summary>
    public void manufactureResource(ResourceType type, float value, ConstructionObject obj)
    {
        if (obj.construct.desc.EcoType != BaseConstructionDescription.BuildingEcologyType.NONE && obj.construct.desc.EcoType == GlobalDataContainer.It.hellProgressController.RandomEventEcologyType)
            value *= 0.5f;

        // While the water production event runs, drink output is stored as WATER instead, at the
        // same amount.
        if (type == ResourceType.ROOT_BEER || type == ResourceType.VODKA || type == ResourceType.ENERGY_DRINK)
        {
            if (GlobalDataContainer.It.hellProgressController.RandomEventsWaterProductionTime > 0)
                type = ResourceType.WATER;
        }

        // Adds 5 SUFFERING beside the meal output when a Fire-trait sim is present. The meal
        // amount itself is unchanged.
        if (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.HellsKitchen))
        {
            if ((type == ResourceType.DIVINE_MEAL || type == ResourceType.SIMPLE_MEAL || type == ResourceType.STEAK || type == ResourceType.TASTELESS_GLOOP || type == ResourceType.TASTY_MEAL) && obj.AnySimWithTrait("Fire"))
            {
                var resCtrl = GlobalDataContainer.It.resourcesControl;
                var resData = resCtrl.resourceData;

                resData.add(ResourceType.SUFFERING, 5);
                resCtrl.updateUI();

                var user = obj.getAnyUser();
                if (user != null)
                    user.character.AddResourceInfo(ResourceType.SUFFERING, 5);
            }
        }

        // The two tiers are exclusive: an energy drink or vodka gives +20% and takes precedence
        // over coffee or root beer at +10%. Each result is truncated at once, so 4 * 1.1 = 4.4
        // becomes 4.
        if (obj.AnySimWithModifier("drinkEnergyDrink") || obj.AnySimWithModifier("drinkVodka"))
        {
            value = (int)(value * 1.2f);
        }
        else if (obj.AnySimWithModifier("drinkCoffee") || obj.AnySimWithModifier("drinkRootBeer"))
        {
            value = (int)(value * 1.1f);
        }

        // In Cain's aura a production building turns MEAT into EXCREMENT at the same amount, and
        // gives one extra unit of ROOTS or POTATOES.
        if (obj.construct.role == BaseConstruction.BuildingRole.PRODUCTION && obj.IsInCainAura)
        {
            if (type == ResourceType.MEAT)
            {
                type = ResourceType.EXCREMENT;
            }
            else if (type == ResourceType.ROOTS || type == ResourceType.POTATOES)
            {
                value += 1;
            }
        }

        if (obj.OverloadSparkActive)
        {
            // The flag is cleared here, so a spark adds its +2 to one output only.
            obj.OverloadSparkActive = false;
            value += 2;
        }

        var resController = GlobalDataContainer.It.resourcesControl;
        // Truncated before adding, so fractional output is dropped rather than accumulated.
        value = (int)value;
        resController.resourceData.add(type, value);
        resController.updateUI();

        if (value != 0)
            addInforForBuilding(type, value, obj);
    }
    #region HadesProduct
    /// <summary>
    /// With MoreBlood, returns 1 with a chance tied to base suffering: f = clamp(10 * base, 0,
    /// 100), and an integer roll from 0 to 99 must be &lt;= f. Base 3 gives f = 30 and 31 hits in
    /// 100. A base of 10 or more always hits, and base 0 still hits on a roll of 0.
    /// </summary>
    float calculateSufferingBonusHellPerk()
    {
        if (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.MoreBlood))
        {
            float baseSuffering = getBaseSuffering(tortureType);

            float f = Mathf.Clamp(10f * baseSuffering, 0, 100);

            return (UnityEngine.Random.Range(0, 100) <= f) ? 1 : 0;
        }

        return 0;
    }

    //albo produktu albo dostarczycela cierpienia w torturze
    float calculateSufferingHadesBonus(float value, ConstructionObject obj)
    {
        // While Hades is active, the highest DecoPointsAmount among working users in slots 0 to 9
        // is clamped to 0..10, and everything above 1 is added. A value of 4 adds 3, 15 clamps to
        // 10 and adds 9, and 1 or less adds nothing.
        if (HadesLegendModifier.HadesActive)
        {
            int bestDeco = 0;
            for (int i = 0; i < 10; ++i)
            {
                ConstructionObject.CharUsingConstruct user = obj.getUserAtSlot(i);

                if (user != null && user.slotState == ConstructionObject.CharUsingConstruct.State.Working && user.controller != null)
                {
                    if (user.controller.character.DecoPointsAmount > bestDeco)
                        bestDeco = user.controller.character.DecoPointsAmount;
                }
            }
            bestDeco = Mathf.Clamp(bestDeco, 0, 10);
            if (bestDeco > 1)
                value += bestDeco - 1;
        }
        return value;
    }
    #endregion

    /// <summary>
    /// Applies the slot-0 skill bonus first, then the sin adjustment on the skill-raised value,
    /// then rounds up. Base 5 with skill multiplier 1.2, in a torture room whose user has greed
    /// 0.3, gives 5 + 1 = 6, then 6 - ceil(1.8) = 4.
    /// </summary>
    public float calculateFullValueAfterSin(float value, ConstructionObject obj, BaseConstruction constrOverride = null)
    {
        BaseConstruction construct = obj.construct;
        if (constrOverride != null)
            construct = constrOverride;

        // value from skill
        value = value + calculateValueFromSkill(obj, value, construct);

        // sins
        value = value + calculateSinValue(obj, value, construct);

        return Mathf.Ceil(value);
    }

    /// <summary>
    /// Returns only the increase, (multiplier - 1) * value: 1.2 on 5 gives 1.
    /// </summary>
    public float calculateValueFromSkill(ConstructionObject obj, float value, BaseConstruction constrOverride = null)
    {
        BaseConstruction construct = obj.construct;
        if (constrOverride != null)
            construct = constrOverride;

        float bonus = calculateMultiplierFromSkill(obj, construct) * value - value;
        return bonus;
    }

    /// <summary>
    /// Skill multiplier of the user in slot 0 for the construction's buildingSkill. It is 1 when
    /// there is no user, controller or skill.
    /// </summary>
    public float calculateMultiplierFromSkill(ConstructionObject obj, BaseConstruction constrOverride = null)
    {
        BaseConstruction construct = obj.construct;
        if (constrOverride != null)
            construct = constrOverride;

        float mult = 1;
        ConstructionObject.CharUsingConstruct user = obj.getUserAtSlot(0); // dont need more users

        if (user != null && user.controller != null && construct.buildingSkill != null)
            mult = user.controller.character.modifiers.Skills.GetSkillMultiplier(construct.buildingSkill.type);
        return mult;
    }

    /// <summary>
    /// Only torture constructions are affected. The greed value of the first working user with the
    /// GREED sin becomes a percentage penalty, returned negative and rounded up in magnitude, e.g.
    /// 7 with 0.3 gives -3. Other roles get -ceil(0), which is 0.
    /// </summary>
    public float calculateSinValue(ConstructionObject obj, float value, BaseConstruction constrOverride = null)
    {
        float percBonus = 0.0f;
        BaseConstruction construct = obj.construct;

        if (constrOverride != null)
            construct = constrOverride;

        if (construct.role == BaseConstruction.BuildingRole.TORTURE)
        {
            for (int i = 0; i < obj.getUsersCount(); ++i)
            {
                ConstructionObject.CharUsingConstruct user = obj.getUserAtSlot(i);
                if (user != null && user.slotState == ConstructionObject.CharUsingConstruct.State.Working)
                if (user.controller != null)
                    if (user.controller.character.modifiers.hasSin(Sin.SinType.GREED))
                    {
                        percBonus = user.controller.character.modifiers.getGreedValue();
                        break;
                    }
            }
        }

        return -Mathf.CeilToInt(value * percBonus);
    }

    /// <summary>
    /// Lets each working user's modifiers react to the cycle end, passing this instance. It runs
    /// once per cycle, before the per-user effects.
    /// </summary>
    private void CycleEndHandler()
    {
        if (users != null)
        {
            for (int i = 0; i < users.Count; ++i)
            {
                if (users[i].slotState == ConstructionObject.CharUsingConstruct.State.Working)
                {
                    if (users[i].controller != null)
                        users[i].controller.character.modifiers.UpdateModifiersOnCycleEnd(this);
                }
            }
        }
    }

    /// <summary>
    /// Signs the multiplier: consumption uses -percMul and a refund uses +percMul. It then
    /// delegates to the role's TakeResources and refreshes the UI. Roles without inputs change no
    /// stock but still refresh the UI.
    /// </summary>
    public void takeResources(BaseConstruction.BuildingRole forRole, bool addResorces = false, float percMul = 1, bool replaceFoodWithShit = false)
    {
        var type = getType(forRole);

        // take resources
        int sign = (addResorces ? 1 : -1);

        ResourcesData resData = GlobalDataContainer.It.resourcesControl.resourceData;

        type.TakeResources(resData, percMul * sign, replaceFoodWithShit);

        GlobalDataContainer.It.resourcesControl.updateUI();
    }

    public float getCycleTime(BaseConstruction.BuildingRole forRole)
    {
        // Returns -1 for types that do not override GetBaseCycleTime.
        return getType(forRole).GetBaseCycleTime();
    }

    /// <summary>
    /// Checks the role's inputs against the global store. The flag matters only for ProvideType,
    /// where it makes the check use excrement for meals.
    /// </summary>
    public bool enoughResourcesToProduceProvide(BaseType type, bool replaceFoodWithShit = false)
    {
        ResourcesData resData = GlobalDataContainer.It.resourcesControl.resourceData;

        return type.CheckEnoughResources(resData, replaceFoodWithShit);
    }
}
