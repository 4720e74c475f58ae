using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZalvaTor.HellArchitect.ResearchModule;

/// <summary>
/// Keeps the constructions placed on the map: creates them from their blueprints, updates them each
/// frame, finds them by position, role, id and type, upgrades and removes them.
/// </summary>
public class ConstructionsManager : BaseObject
{
    /// <summary>
    /// Building-panel categories. The keybindings pass them by number: 1 basic, 2 tortures, 3 food,
    /// 4 refinement, 5 drink, 6 rest, 9 research, 10 decorations.
    /// </summary>
    public enum ConstructionCategory
    {
        NONE = 0,
        FOOD = 3,
        DRINK = 5
    }

    [Header("Data")]
    public MapDataInfo map;
    public ConstructionsHolder constructionsBlueprints;
    public ConstructionHolderCategories constructionCategories;
    public BuildingTypes constructionTypes;

    [Header("Prefabs")]
    public ConstructionObject constructionPrefab;
    public DevilObject devilPrefab;
    public GameObject warningPrefab;
    public GameObject progressBarPrefab;
    public GameObject upgradeFXPrefab;

    /// <summary>
    /// The building list: these are updated each frame, saved and found by the look-ups. A
    /// construction added with addToList false stands on the map only.
    /// </summary>
    public List<ConstructionObject> constructions = new List<ConstructionObject>();
    /// <summary>
    /// Removed after the next update of all constructions, so nothing is removed while they run.
    /// </summary>
    public List<ConstructionObject> ConstructionsToRemove = new List<ConstructionObject>();
    /// <summary>
    /// Counts each summon building that was finished or began to be taken down.
    /// </summary>
    public int limboBuildingsBuilt;

    public Action<ConstructionObject> OnAddConstructionBlueprint = a => { };
    public Action<ConstructionObject> OnConstructionDeconstructed = a => { };

    public override void init()
    {
        base.init();
        if (!inited)
        {
            updateConstructionsBlueprints();
            inited = true;
        }
    }

    public override void onUpdate(float delta)
    {
        base.onUpdate(delta);

        // Count is read on each pass, so a construction added during the loop runs this frame too.
        for (int i = 0; i < constructions.Count; i++)
        {
            constructions[i].update(delta);
        }

        var toRemove = ConstructionsToRemove.Distinct().ToList();
        ConstructionsToRemove.Clear();
        toRemove.ForEach(removeConstruction);
    }

    /// <summary>
    /// Takes the blueprints of the scenario now set in the settings.
    /// </summary>
    public void updateConstructionsBlueprints()
    {
        constructionsBlueprints = ScenarioConfig.Get().availableBuildings;
    }

    #region Adding
    /// <summary>
    /// Places a construction to be built. Silent mode skips the build-request sound; the build
    /// animation is the upgrade effect played over the new construction.
    /// </summary>
    public ConstructionObject addConstruction(Vector2 pos, BaseConstruction constr, bool callBuildAnimation = false, bool silentMode = false)
    {
        ConstructionObject obj = createConstruction(pos, constr, true, !silentMode);
        if (callBuildAnimation)
        {
            playUpgradeFX(obj);
        }

        return obj;
    }

    /// <summary>
    /// Places a construction that is finished at once.
    /// </summary>
    public ConstructionObject addInstantConstruction(Vector2 pos, BaseConstruction constr, bool addToList = true)
    {
        ConstructionObject obj = createConstruction(pos, constr, addToList, false);
        obj.resetWorkPointsToMax();
        obj.setAsBuild();
        return obj;
    }

    /// <summary>
    /// Places a construction as a save describes it. The slots are applied later, once the
    /// characters are loaded.
    /// </summary>
    public ConstructionObject addSavedConstruction(Vector2 pos, SpriteConstruction constr, ConstructionObject.ConstructionStatus status,
        ConstructionObject.BuildingGameplayState gameplayState, float workPoints, bool addToList, bool isInSufferingDevilArea, bool isDisabled,
        float cycleDecreaseFromDevils, int[] charStates, int[] charInside, bool sharedPain, bool overloadSparkActive, float cleanTime)
    {
        ConstructionObject obj = createConstruction(pos, constr, addToList, false);
        obj.updateWorkPoints(workPoints);

        switch (status)
        {
            case ConstructionObject.ConstructionStatus.CONSTRUCTING:
                obj.setAsConstructing(true);
                break;
            case ConstructionObject.ConstructionStatus.WORKING:
                obj.setAsBuild();
                break;
            case ConstructionObject.ConstructionStatus.DESTROYING:
                obj.setAsDestroying(true);
                break;
        }

        obj.changeGameplayState(gameplayState);
        obj.isInSufferingDevilArea = isInSufferingDevilArea;
        obj.SetDisabled(isDisabled);
        obj.CycleDecreaseFromDevils = cycleDecreaseFromDevils;
        obj.SharedPain = sharedPain;
        obj.OverloadSparkActive = overloadSparkActive;
        obj.CleanTime = cleanTime;
        for (int i = 0; i < charStates.Length; i++)
        {
            obj.SetSlotFromSave(i, charStates[i], charInside[i]);
        }

        return obj;
    }

    /// <summary>
    /// Devils get their own object; every construction gets a warning cloud of its own.
    /// </summary>
    private ConstructionObject createConstruction(Vector2 pos, BaseConstruction constr, bool addToList, bool fromGameplay)
    {
        ConstructionObject obj = Instantiate(constr.isDevil ? devilPrefab : constructionPrefab, transform);
        obj.mgr = this;
        obj.init(pos, constr, progressBarPrefab, Instantiate(warningPrefab), fromGameplay);
        if (addToList)
        {
            constructions.Add(obj);
        }

        OnAddConstructionBlueprint(obj);
        return obj;
    }

    /// <summary>
    /// Puts a construction back on the building list, e.g. after it replaced another one.
    /// </summary>
    public void AddToAllLists(ConstructionObject obj)
    {
        if (!constructions.Contains(obj))
        {
            constructions.Add(obj);
        }
    }
    #endregion

    #region Upgrading and removing
    public void upgradeConstruction(ConstructionObject obj)
    {
        obj.upgradeFromGameplay(obj.construct.desc.upgradeBuildingOption);
        playUpgradeFX(obj);
    }

    /// <summary>
    /// The effect is picked by the size the construction's visuals give, else by its footprint.
    /// </summary>
    public void playUpgradeFX(ConstructionObject obj)
    {
        GameObject fx = ObjectsPoolManager.CreatePooled(upgradeFXPrefab, obj.transform.position, Quaternion.identity);
        ConstructionUpgradeFXSize fxSize = obj.GetComponentInChildren<ConstructionUpgradeFXSize>();
        fx.GetComponentCached<ConstructionUpgradeFX>().ShowFX(fxSize != null
            ? fxSize.size
            : new Vector2Int(obj.construct.getBottomSize(), obj.construct.getHeight()));
    }

    public void QueueConstructionForRemove(ConstructionObject obj)
    {
        if (!ConstructionsToRemove.Contains(obj))
        {
            ConstructionsToRemove.Add(obj);
        }
    }

    /// <summary>
    /// Takes the construction off the map: its cells are freed and walkability and paths are
    /// computed again before its object goes.
    /// </summary>
    public void removeConstruction(ConstructionObject obj)
    {
        constructions.Remove(obj);
        obj.setAsDestroyed();
        map.map.updateWalkable();
        GlobalDataContainer.It.aStarController.updateAStarMap();
        OnConstructionDeconstructed(obj);
        Destroy(obj.gameObject);
    }

    /// <summary>
    /// Sends the users out of the construction, as a finished deconstruction does, then removes it.
    /// </summary>
    public void removeConstructionAndMoveOutCharacters(ConstructionObject obj)
    {
        obj.DeconstructFinishHandler();
        removeConstruction(obj);
    }
    #endregion

    #region Look-ups
    /// <summary>
    /// The construction whose footprint covers the cell, or null.
    /// </summary>
    public ConstructionObject getConstructionByPos(Vector2 pos)
    {
        return constructions.Find(obj => obj.isConstructedAt(pos));
    }

    public ConstructionObject getConstructionByID(int id)
    {
        return constructions.Find(obj => obj.construct.constructionID == id);
    }

    public List<ConstructionObject> getConstructionByRole(BaseConstruction.BuildingRole role)
    {
        return constructions.FindAll(obj => obj.construct.role == role);
    }

    public List<ConstructionObject> getConstructionByType(BuildingType.Type type)
    {
        return constructions.FindAll(obj => obj.construct.desc.constructionType == type);
    }

    /// <summary>
    /// Finished constructions of any kind.
    /// </summary>
    public int getConstructedCount()
    {
        return constructions.Count(obj => obj.isConstructed());
    }

    /// <summary>
    /// Finished constructions of this blueprint.
    /// </summary>
    public int getConstructedCount(BaseConstruction constr)
    {
        return constructions.Count(obj => obj.construct == constr && obj.isConstructed());
    }

    /// <summary>
    /// Constructions with this id, placed or finished; only finished ones when onlyBuilded.
    /// </summary>
    public int getConstructedCount(int constructionID, bool onlyBuilded = false)
    {
        return constructions.Count(obj => obj.construct.constructionID == constructionID && (!onlyBuilded || obj.isConstructed()));
    }

    public bool CheckIfBuildingOfGivenTypeExists(BuildingType.Type type)
    {
        return getConstructionByType(type).Exists(obj => obj.isConstructed());
    }

    /// <summary>
    /// True when every blueprint of the scenario, of the add-ons owned, has a finished construction.
    /// </summary>
    public bool GetIsAllConstructionsConstructed()
    {
        foreach (var group in constructionsBlueprints.buildings)
        {
            foreach (var level in constructionsBlueprints.getLevelGroupsWithOwnedDlc(group.constructions.ToList()))
            {
                if (level.constructions.Any(constr => getConstructedCount(constr.constructionID, true) == 0))
                {
                    return false;
                }
            }
        }

        return true;
    }

    public List<SpriteConstruction> GetMissingConstructionsInCycle(BuildingProductionCycle cycle, bool onlyBuilded)
    {
        return cycle.cycleBuildings.FindAll(constr => getConstructedCount(constr.constructionID, onlyBuilded) == 0);
    }

    public bool IsAnyResearchOnMap()
    {
        return ResearchTechController.IsAnyResearchOnMap(this);
    }

    public ConstructionCategory getConstructionCategory(BaseConstruction constr)
    {
        BuildingPageInfo info = constructionsBlueprints.getConstructionInfo(constr);
        return info != null ? info.category : ConstructionCategory.NONE;
    }

    public EffectOnCharAction[] getConstructionEffects(BaseConstruction.BuildingRole role, ConstructionProduct productManagement)
    {
        return productManagement.getType(role).GetEffectsOnCharacters();
    }

    /// <summary>
    /// Finished, enabled constructions with a free slot whose effects lower this need.
    /// </summary>
    public List<ConstructionObject> getConstructionsForNeed(CharacterNeedObject need)
    {
        return constructions.FindAll(obj =>
        {
            if (!obj.canBeUsed() || obj.IsDisabled || !obj.hasFreeSlot())
                return false;

            EffectOnCharAction[] effects = getConstructionEffects(obj.construct.role, obj.construct.productManagement);
            return effects != null && effects.Any(e => e != null && e.valuePerSec < 0 && e.type.needType == need.need.needType);
        });
    }

    /// <summary>
    /// Null when no devil stands there; otherwise whether its effect is active.
    /// </summary>
    public bool? getDevilAt(Vector2 pos)
    {
        DevilObject devil = getConstructionByPos(pos) as DevilObject;
        return devil != null ? devil.IsEffectActive : (bool?)null;
    }

    public bool isCurrentlyLockedAt(Vector2 pos)
    {
        ConstructionObject obj = getConstructionByPos(pos);
        return obj != null && obj.isBuildingLocked();
    }

    public bool isInteractable(Vector2 pos)
    {
        ConstructionObject obj = getConstructionByPos(pos);
        return obj != null && !obj.construct.nonInteractive;
    }
    #endregion

    #region Map-wide updates
    public void UpdateFloorsInConstructions()
    {
        for (int i = 0; i < constructions.Count; i++)
        {
            constructions[i].UpdateFloorView();
        }
    }

    public void UpdateSharedPainOnAll()
    {
        for (int i = 0; i < constructions.Count; i++)
        {
            constructions[i].UpdateSharedPain();
        }
    }

    /// <summary>
    /// The perk's multiplier (Character.ImGladImNotThatGuyMultiplier) is read nowhere, so there is
    /// nothing to recompute.
    /// </summary>
    public void UpdateImGladImNotThatGuyMap()
    {
    }

    /// <summary>
    /// A finished volcano heats the fire-trait sinners.
    /// </summary>
    public void UpdateVolcano()
    {
        GlobalDataContainer.It.hellProgressController.VolcanoBuildHandler();
    }
    #endregion
}
