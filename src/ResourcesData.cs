/*
 * Central registry of Resource assets, looked up by type with a linear scan. add is the main write
 * path: it changes the stock, maps the type through the swap list and raises resourcesAddedEvent
 * with the mapped type. The cost helpers and addResources go through add, while addResource writes
 * directly. Building costs are halved and cast to int when ImprovedInfrastructure is active and
 * the building is flagged. Devils pay only essence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

[CreateAssetMenu(menuName = "HellAssets/Data/ResourcesData")]
public class ResourcesData : ScriptableObject
{
    [Header("Events")]
    public GameEvent resourcesAddedEvent;

    /// <summary>
    /// Returns the first resource with a matching Type, or null; if two share a type, the later one
    /// is never found.
    /// </summary>
    public Resource findResource(ResourceType type)
    {
        for (int i = 0; i < resources.Count; i++)
        {
            if (resources[i].Type == type)
            {
                return resources[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Unlike getSprite, these shortcuts do not check for null, so a type with no Resource throws
    /// NullReferenceException.
    /// </summary>
    public string getResourceName(ResourceType type) => findResource(type).GetResourceName();

    public string getResourceNameGenitive(ResourceType type) => findResource(type).GetGenitive();

    public float getValue(ResourceType type) => findResource(type).GetValue();

    public Sprite getSprite(ResourceType type)
    {
        Resource res = findResource(type);
        if (res == null)
        {
            Debug.LogError("type doesnt exist: " + type);
            return null;
        }

        return res.GetSprite();
    }
    
    /// <summary>
    /// Each entry changes only the type reported in the added event, not which stock changes. The
    /// first entry whose toSwap matches wins.
    /// </summary>
    [Header("Swap Resources")] public List<SwapResources> swapResourcesList = new List<SwapResources>();
    [Serializable] 
    public class SwapResources
    {
        public ResourceType toSwap;
        public ResourceType swapFor;
    }

    public void addToSwapList(SwapResources toswap)
    {
        swapResourcesList.Add(toswap);
    }
    
    public void removeFromSwapList(SwapResources toswap)
    {
        swapResourcesList.Remove(toswap);
    }
    
    
    [Serializable]
    public class ResourcesAddedData
    {
        public ResourceType type;
        public float value;
    }

    public List<Resource> resources = new List<Resource>();

    public static bool isDrinkType(ResourceType type)
    {
        // Fixed set of six drink types; it needs no instance.
        if (type == ResourceType.DIRTY_WATER ||
            type == ResourceType.WATER ||
            type == ResourceType.ENERGY_DRINK ||
            type == ResourceType.ROOT_BEER ||
            type == ResourceType.VODKA || 
            type == ResourceType.COFFEE)
        {
            return true;
        }

        return false;
    }

    public static bool isMealType(ResourceType type)
    {
        // Counts raw ingredients such as roots, meat and excrement as meals alongside the cooked
        // dishes.
        if (ResourceType.ROOTS == type
            || ResourceType.MEAT == type
            || ResourceType.POTATOES == type
            || ResourceType.MUSHROOMS == type
            || ResourceType.TASTELESS_GLOOP == type	
            || ResourceType.SIMPLE_MEAL == type	
            || ResourceType.TASTY_MEAL == type	
            || ResourceType.DIVINE_MEAL == type	
            || ResourceType.EXCREMENT == type
            || ResourceType.STEAK == type
        )
        {
            return true;
        }

        return false;
    }

    public void @add(ResourceType type, float value)
    {
        var res = findResource(type);
        if (res == null)
        {
            Debug.LogError("type doesnt exist: " + type);
            return;
        }

        // The stock change uses the original type. With an entry WATER to COFFEE, adding 5 water
        // raises water by 5, but the event reports COFFEE with 5.
        res.AddResource(value);

        type = swapResourceFor(type);

        // With no event asset assigned, the stock still changes and nothing is raised.
        if (resourcesAddedEvent != null)
        {
            ResourcesAddedData dat = new ResourcesAddedData();
            dat.type = type;
            dat.value = value;
            // The payload is stored on the shared event asset before Raise, so listeners read it
            // from eventParams.goParam.
            resourcesAddedEvent.eventParams.goParam = dat;
            resourcesAddedEvent.Raise();
        }
    }

    public void addResource(ResourceType type, float value)
    {
        // Skips the null check, the swap and the event that add performs; a missing type throws
        // here.
        findResource(type).AddResource(value);
    }

    public void addResources(ResourcesValues resourcesValues)
    {
        foreach (var r in resourcesValues.resourceValues)
        {
            // NONE entries are skipped, and each other entry raises its own event through add.
            if (r.type != ResourceType.NONE)
            {
                add(r.type, r.value);
            }
        }
    }
    
    public void reset()
    {
        foreach (var resource in resources)
        {
            resource.Reset();
        }
    }

    public void fakeAddResources()
    {
        foreach (var resource in resources)
        {
            resource.addFakeResource();
        }
    }

    public void initLocalization()
    {
        foreach (var resource in resources)
        {
            // A resource that throws is skipped and the loop continues with the rest.
            try
            {
                resource.InitLocalization();
            }
            catch
            {
            }
        }
    }


    public List<Resource> getResourcesByCategory(Resource.ResourceCategory category)
    {
        var list = new List<Resource>();

        foreach (var res in resources)
        {
            if (res.Category == category)
            {
                list.Add(res);
            }
        }

        return list;
    }

    public bool isAffordable(ResourcesValues values)
    {
        // A null container or list counts as affordable. Otherwise every entry must be covered,
        // the first shortfall returns false, and a type with no Resource throws.
        if (values == null || values.resourceValues == null)
            return true;

        for (int i = 0; i < values.resourceValues.Count; i++)
        {
            var r = values.resourceValues[i];
            var res = findResource(r.type);
            if (!res.IsEnough(r.value))
            {
                return false;
            }
        }

        return true;
    }

    public void decreaseResources(BaseConstruction constr)
    {
        // Devils pay their GetDevilCost in essence and never touch the normal cost list.
        if(constr.isDevil)
        {
            var cost = constr.GetDevilCost();
            add(ResourceType.ESSENCE, -cost);
            return;
        }
        // Halving needs both the building flag and the active perk. A cost of 15 becomes -7.5,
        // which is cast to -7, so 7 is removed.
        float perkDecreaseMultiplier = constr.improvedInfrastructurePerk &&
            GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.ImprovedInfrastructure) ? 0.5f : 1f;
        foreach (var r in constr.desc.cost.resourceValues)
        {
            if (r.type != ResourceType.NONE)
            {
                add(r.type, (int)(-r.value * perkDecreaseMultiplier));
            }
        }
    }

    public void decreaseResources(ResourcesValues resourcesValues, bool isLimbo = false)
    {
        foreach (var r in resourcesValues.resourceValues)
        {
            if (r.type != ResourceType.NONE)
            {
                // In limbo, RecyclingSinners halves the cost without truncation: a cost of 15
                // removes 7.5.
                if (isLimbo && GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.RecyclingSinners))
                {
                    add(r.type, -r.value * 0.5f);
                }
                else
                {
                    add(r.type, -r.value);
                }
            }
        }
    }

    public bool isAffordable(ResourceValue value)
    {
        return isAffordable(value.type, value.value);
    }

    public bool isAffordable(ResourceType type, float value)
    {
        var res = findResource(type);
        return res.IsEnough(value);
    }
    
    private ResourceType swapResourceFor(ResourceType source)
    {
        foreach (var check in swapResourcesList)
        {
            if (check.toSwap == source)
            {
                return check.swapFor;
            }
        }
        
        return source;
    }
    
    public bool canBuild(BaseConstruction constr, BaseConstruction.BuildingDesc desc)
    {
        // Mirrors the construction overload of decreaseResources: devils check essence, everything
        // else checks the perk-adjusted cost.
        if(constr.isDevil)
            return canBuildDevil(constr, desc);
        return isAffordableWithPerk(constr, desc.cost);
    }

    public bool canBuildDevil(BaseConstruction constr, BaseConstruction.BuildingDesc desc)
    {
        var cost = constr.GetDevilCost();
        return findResource(ResourceType.ESSENCE).IsEnough(cost);
    }

    public bool isAffordableWithPerk(BaseConstruction constr, ResourcesValues values)
    {
        float perkDecreaseMultiplier = constr.improvedInfrastructurePerk &&
            GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.ImprovedInfrastructure) ? 0.5f : 1f;
        for (int i = 0; i < values.resourceValues.Count; i++)
        {
            var r = values.resourceValues[i];
            var res = findResource(r.type);
            // Uses the same truncation as the spend path, so a cost of 15 with the perk asks for
            // 7, matching what decreaseResources removes.
            if (!res.IsEnough((int)(r.value * perkDecreaseMultiplier)))
            {
                return false;
            }
        }
    
        return true;
    }
    
    public void decreaseAllResourcesByPercentage(float perc)
    {
        foreach (var res in resources)
        {
            // Goes straight to Value with no clamp and no event; perc 0.1 turns 200 into 180.
            res.changeResourceByMultiplier(1 - perc);
        }
    }

    public bool canTakeSuffering(float value)
    {
        // A missing SUFFERING resource throws here.
        var res = findResource(ResourceType.SUFFERING);

        return res.canTake(value);
    }

    /// <summary>
    /// counts total value of all resources in certain category
    /// </summary>
    public float CalculateCategorySum(Resource.ResourceCategory cat)
    {
        // Filters into a new list first, then sums it; an empty category gives 0.
        var sum = 0f;
        getResourcesByCategory(cat).ForEach((c)=>
        {
            sum += c.GetValue();
        });
        return sum;
    }
}
