/*
 * Stores all buildable constructions as category groups, each holding level groups of
 * constructions, plus a separate gate construction. Lookups walk this nesting: by ID, by category,
 * and through a lazily built map from each construction to its category and level-group index. The
 * DLC filters build new lists from level groups, either flattened or with one group per level, and
 * leave the asset arrays untouched.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/ConstructionControl/ConstructionsHolder")]
public class ConstructionsHolder : ScriptableObject
{
   

    /// <summary>
    /// Each entry is one category. getBuildingsForCategory uses the first entry with a matching
    /// category, so a later entry with the same category is never returned.
    /// </summary>
    [SubjectNerd.Utilities.Reorderable]//Added attribute list
    public BuildingsGroup[] buildings;

    public SpriteConstruction gate;

    /// <summary>
    /// Filled by initBuildingsPageInfo and null until then. The BuildingsPageInfo property returns
    /// it as is.
    /// </summary>
    Dictionary<BaseConstruction, BuildingPageInfo> buildingsPageInfo;

    public Dictionary<BaseConstruction, BuildingPageInfo> BuildingsPageInfo {
        get {
            return buildingsPageInfo;
        }
    }

    //get building (return null if not found)
    public SpriteConstruction getConstructionByID(int id) {
        // Scans groups, levels and slots in order and returns the first construction with the ID,
        // skipping empty slots. gate is not searched here; tryGetGate handles it.
        for(int i = 0; i < buildings.Length; i++) {
            for(int j = 0; j < buildings[i].constructions.Length; j++) {
                for(int c = 0; c < buildings[i].constructions[j].constructions.Length; c++) {
                    if (buildings[i].constructions[j].constructions[c] != null) {
                        if (buildings[i].constructions[j].constructions[c].constructionID == id) {
                            return buildings[i].constructions[j].constructions[c];
                        }
                    }
                }
            }
        }
        return null;
    }

    public void initBuildingsPageInfo() {
        if(buildingsPageInfo == null) {
            buildingsPageInfo = new Dictionary<BaseConstruction, BuildingPageInfo>();
        }
        // Cleared before refilling, so a second call rebuilds from the current arrays instead of
        // adding to old entries.
        buildingsPageInfo.Clear();
        for(int g = 0; g < buildings.Length; g++) {
            for(int z = 0; z < buildings[g].constructions.Length; z++) {
                for(int y = 0; y < buildings[g].constructions[z].constructions.Length; y++) {
                    // A construction listed more than once keeps only its first position; for
                    // example, one in group 0 at levels 2 and 3 maps to index 2. index counts
                    // unfiltered levels, so it can differ from positions in lists where
                    // getLevelGroupsWithOwnedDlc dropped a level.
                    if(buildings[g].constructions[z].constructions[y] != null && !buildingsPageInfo.ContainsKey(buildings[g].constructions[z].constructions[y])) {
                        buildingsPageInfo.Add(buildings[g].constructions[z].constructions[y], new BuildingPageInfo() {
                            building = buildings[g].constructions[z].constructions[y],
                            index = z,
                            category = buildings[g].category
                        });
                    }
                }
            }
        }
    }

    public BuildingPageInfo getConstructionInfo(BaseConstruction baseConstruction) {
        // The map is built on first use and not rebuilt afterwards, so later changes to the arrays
        // need an explicit initBuildingsPageInfo call.
        if(buildingsPageInfo == null) {
            this.initBuildingsPageInfo();
        }
        if(buildingsPageInfo.ContainsKey(baseConstruction) == true) {
            return buildingsPageInfo[baseConstruction];
        }
        // Constructions absent from every group get null.
        return null;
    }

    //return group
    public List<ConstructionLevelGroup> getBuildingsForCategory(ConstructionsManager.ConstructionCategory cat, ref BuildingsGroup g) {
        var buildingsGroup = new List<ConstructionLevelGroup>();
        BuildingsGroup specifiedGroup = null;
        for(int i = 0; i < buildings.Length; i++) {
            if(buildings[i].category == cat) {
                specifiedGroup = buildings[i];
                // g is written only when a matching group exists. With no match it keeps the
                // caller's value and the returned list is empty.
                g = specifiedGroup;
                break;
            }
        }
        if(specifiedGroup != null) {
            // The list holds the asset's own level-group objects, so changing one of them changes
            // the asset data.
            foreach(ConstructionLevelGroup gr in specifiedGroup.constructions) {
                buildingsGroup.Add(gr);
            }
        }

        return buildingsGroup;
    }

    /// <summary>
    /// Like the level-group version, empty slots are skipped and a missing DLCContent counts as base content.
    /// </summary>
    public List<SpriteConstruction> getBuildingsWithOwnedDlc(List<ConstructionLevelGroup> levelGroups) {
        var buildingsGroup = new List<SpriteConstruction>();

        // The result is a flat list across all levels, in level order and then slot order.
        foreach(var blevel in levelGroups) {
            for(int i = 0; i < blevel.constructions.Length; i++) {
                if(blevel.constructions[i] != null && (blevel.constructions[i].desc.DLCContent == null || blevel.constructions[i].desc.DLCContent.canBeShowed())) {
                    buildingsGroup.Add(blevel.constructions[i]);
                }
            }
        }

        return buildingsGroup;
    }

    public List<ConstructionLevelGroup> getLevelGroupsWithOwnedDlc(List<ConstructionLevelGroup> levelGroups) {
        // Each surviving level gets a new ConstructionLevelGroup, so the asset's groups are not
        // modified.
        var modifiedGroups = new List<ConstructionLevelGroup>();

        foreach(var blevel in levelGroups) {
            var buildingsGroup = new List<SpriteConstruction>();
            for(int i = 0; i < blevel.constructions.Length; i++) {
                if (blevel.constructions[i] == null)
                    continue;
                if(blevel.constructions[i].desc.DLCContent != null && !blevel.constructions[i].desc.DLCContent.canBeShowed()) {//checking for no spesial condition building
                    continue;
                }
                buildingsGroup.Add(blevel.constructions[i]);
            }

            // A level left with no constructions is dropped, which shifts later levels up. For
            // example, levels [A,B], [C with hidden DLC], [D] yield two groups: [A,B] and [D].
            if(buildingsGroup.Count > 0) {
                var gr = new ConstructionLevelGroup();
                gr.constructions = buildingsGroup.ToArray();
                modifiedGroups.Add(gr);
            }
        }

        return modifiedGroups;
    }


    public SpriteConstruction tryGetGate(int constructionID) {


        // Returns the gate only when the gate is assigned and its ID matches.
        if(gate != null && gate.constructionID == constructionID) {

            return gate;
        }

        return null;
    }

    [UnityEngine.ContextMenu("Check for duplicates")]
    public void CheckForDuplicates() {
        
    }
    
    /// <summary>
    /// Returns true when either construction's upgradeBuildingOption is the other, or when both
    /// upgrade into the same construction. It is also true when one upgrade step lies between them:
    /// A upgrading to B and B to C makes A and C related, in either argument order.
    /// </summary>
    private bool AreUpgradesOfEachOther(SpriteConstruction lhs, SpriteConstruction rhs)
    {
		if (lhs.desc.upgradeBuildingOption == rhs)
			return true;
        if (rhs.desc.upgradeBuildingOption == lhs)
            return true;

        if (lhs.desc.upgradeBuildingOption != null)
        {
            var second = lhs.desc.upgradeBuildingOption;
            if (second.desc.upgradeBuildingOption == rhs)
                return true;
            if (rhs.desc.upgradeBuildingOption == second)
                return true;
            if (second.desc.upgradeBuildingOption != null)
            {
                var third = lhs.desc.upgradeBuildingOption;
                if (third.desc.upgradeBuildingOption == rhs)
                    return true;
                if (rhs.desc.upgradeBuildingOption == third)
                    return true;
                if (third.desc.upgradeBuildingOption != null)
                {
                    var fourth = lhs.desc.upgradeBuildingOption;
                    if (fourth.desc.upgradeBuildingOption == rhs)
                        return true;
                    if (rhs.desc.upgradeBuildingOption == fourth)
                        return true;
                }
            }
        }
        
        if (rhs.desc.upgradeBuildingOption != null)
        {
            var second = rhs.desc.upgradeBuildingOption;
            var asSpriteConstruction = (SpriteConstruction)second;
            if (lhs.desc.upgradeBuildingOption == asSpriteConstruction)
                return true;
            if (asSpriteConstruction.desc.upgradeBuildingOption == lhs)
                return true;
            if (asSpriteConstruction.desc.upgradeBuildingOption != null)
            {
                var third = rhs.desc.upgradeBuildingOption;
                var asSpriteConstuction3 = (SpriteConstruction)third;
                if (lhs.desc.upgradeBuildingOption == asSpriteConstuction3)
                    return true;
                if (asSpriteConstuction3.desc.upgradeBuildingOption == lhs)
                    return true;

                if (asSpriteConstuction3.desc.upgradeBuildingOption != null)
                {
                    var fourth = rhs.desc.upgradeBuildingOption;
                    var asSpriteConstruction4 = (SpriteConstruction)fourth;
                    if (lhs.desc.upgradeBuildingOption == asSpriteConstruction4)
                        return true;
                    if (asSpriteConstruction4.desc.upgradeBuildingOption == lhs)
                        return true;

                }
			}
        }

        return false;
        
	}
    
    /// <summary>
    /// One level of a category. Slots may be null, and each slot lookup here skips null slots.
    /// </summary>
    [System.Serializable]
    public class ConstructionLevelGroup
    {//per level
        public SpriteConstruction[] constructions;

    }
    /// <summary>
    /// One category entry. category is the key matched by getBuildingsForCategory and recorded in
    /// each BuildingPageInfo.
    /// </summary>
    [System.Serializable]
    public class BuildingsGroup
    {
        public string name;
        public string categoryName;
        public string categoryDescription;
        //if we do not have DLC this construction will not be included in this group
        public ConstructionLevelGroup[] constructions; //growing prices
        public ConstructionsManager.ConstructionCategory category;

    }
}
