/*
 * Builds and queries production cycles, which are chains of buildings where one building's
 * manufactured resources are required by the next. CreateAllCycles collects every blueprint
 * construction into allConstr and, if the current scenario has a custom cycle list, copies its
 * cycles. The first call to GetUniqueResourcesForCurrent runs that setup lazily. Queries filter
 * cycles against the groups given to SetCurrentBuildings, which must be set once cycles exist
 * because the filter dereferences them. The recursive searchForCycle, createCyclesWithRepetitions
 * and removeRepetitionsFromCycles walk the same allConstr pool and collect candidate chains into
 * completedCycles.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


[System.Serializable]
public class BuildingCyclesManager
{
    /// <summary>
    /// Every non-null construction from the blueprints, refilled by CreateAllCycles; the search
    /// methods treat it as the pool of possible producers and consumers.
    /// </summary>
    private List<SpriteConstruction> allConstr = new List<SpriteConstruction>();

    private List<BuildingProductionCycle> cycles = new List<BuildingProductionCycle>();

    public List<BuildingProductionCycle> Cycles => cycles;

    /// <summary>
    /// Assigned only through SetCurrentBuildings; the constructions[0] of each group is the
    /// building compared with a cycle's provideBuilding.
    /// </summary>
    private List<ConstructionsHolder.ConstructionLevelGroup> currentBuildings;
    public bool onlyFullCycles = true;

    /// <summary>
    /// Keeps setup to one run even when it leaves cycles empty (no custom list), which the Count
    /// check alone would not do.
    /// </summary>
    private bool createdCyclesOnce = false;

    /// <summary>
    /// Filled by createCyclesWithRepetitions and keeps growing across searches; nothing in this
    /// class clears it.
    /// </summary>
    private List<List<SpriteConstruction>> completedCycles = new List<List<SpriteConstruction>>();

    /// <summary>
    /// Keeps each cycle whose provideBuilding is the first construction of some current group. The
    /// break stops at the first matching group, so a cycle is added at most once even when several
    /// groups share that building; result order follows Cycles.
    /// </summary>
    public List<BuildingProductionCycle> getCyclesForCurrenntBuildinngs()
    {
        List<BuildingProductionCycle> result = new List<BuildingProductionCycle>();

        foreach (var item in Cycles)
        {            
            for (int i = 0; i < currentBuildings.Count; i++)
            {                
                if (currentBuildings[i].constructions[0] == item.provideBuilding)
                {
                    result.Add(item);
                    break;
                }
            }
        }
        return result;
    }

    public List<Resource> GetUniqueResourcesForCurrent()
    {
        if (cycles.Count <= 0 && !createdCyclesOnce)
        {
            CreateAllCycles();
            createdCyclesOnce = true;
        }


        List<BuildingProductionCycle> tmp = getCyclesForCurrenntBuildinngs();
        List<Resource> result = new List<Resource>();

        for (int i = 0; i < tmp.Count; i++)
        {
            // Two cycles with the same desiredResource map to the same Resource, and the Contains
            // check keeps only the first, so three cycles providing X, X and Y give [X, Y].
            var res = GlobalDataContainer.It.resourcesControl.resourceData.findResource(tmp[i].desiredResource);
            if (!result.Contains(res))
            {
                result.Add(res);
            }
        }

        return result;
    }

    [SerializeField]
    private bool cycleSystemOn = true;

    public bool CycleSystemOn { get => cycleSystemOn; }

    public void CreateAllCycles()
    {
        // When the scenario has no custom list, allConstr is still refreshed but cycles keeps
        // whatever it held before.
        allConstr.Clear();
        allConstr = GetAllBuildingsInScenario();
        if (GlobalDataContainer.It.scenarioController.currentScenario.CustomCyclesList != null)
        {
            cycles = new List<BuildingProductionCycle>(GlobalDataContainer.It.scenarioController.currentScenario.CustomCyclesList.cycles);
            return;
        }
    }

    /// <summary>
    /// For each pair i, j with matching buildings, drops entry i from the copy and marks both so
    /// neither is matched again. The index is shifted by cnt because every earlier removal moves
    /// later entries one place left. Example: pairs (0,2) and (1,3) remove result[0], then
    /// result[1-1], which was originally index 1.
    /// </summary>
    private List<List<SpriteConstruction>> removeRepetitionsFromCycles(ref List<List<SpriteConstruction>> completedCycles)
    {
        List<List<SpriteConstruction>> result = new List<List<SpriteConstruction>>(completedCycles);
        
        int cnt = 0;
        List<int> toOmit = new List<int>();
        for (int i = 0; i < completedCycles.Count; i++)
        {
            for (int j = 0; j < completedCycles.Count; j++)
            {
                if (i != j && !toOmit.Contains(j) && !toOmit.Contains(i) && cyclesHaveSameBuildings(completedCycles[i], completedCycles[j]))
                {
                    result.RemoveAt(i - (cnt));
                    cnt++;
                    toOmit.Add(j);
                    toOmit.Add(i);
              
                    break;
                }
            }
        }

        return result;
    }
     /// <summary>
     /// One-directional test: true when every building of the first list also occurs in the second.
     /// Extra buildings in the second are not checked, so [A,B] against [A,B,C] is true, and an
     /// empty first list is always true.
     /// </summary>
     private bool cyclesHaveSameBuildings(List<SpriteConstruction> firstCycle, List<SpriteConstruction> secondCycle)
     {
        bool result = true;
        for (int i=0;i< firstCycle.Count;i++)
        {
            bool isExisting = false;
            for (int j=0; j< secondCycle.Count; j++)
            {
                if (firstCycle[i] == secondCycle[j])
                {
                    isExisting = true;
                }
            }
            if (!isExisting)
                result = false;
        }
        return result;
     }

    /// <summary>
    /// Depth-first walk: appends the construction to the path and recurses into each consumer with
    /// its own copy, so sibling branches do not see each other's additions. A building with no
    /// consumers ends a branch, and that full path goes to createCyclesWithRepetitions. The
    /// returned list is only the path up to this call.
    /// </summary>
    public List<SpriteConstruction> searchForCycle(SpriteConstruction construction, List<SpriteConstruction> current)
    {

        

        List<SpriteConstruction> lookedUpCycles = findBuildingsForNextCycleStage(construction);
        current.Add(construction);
    
        for (int i=0;i<lookedUpCycles.Count;i++)
        {
            searchForCycle(lookedUpCycles[i], new List<SpriteConstruction>(current));
        }
        if (lookedUpCycles.Count <= 0)
        {
            createCyclesWithRepetitions(current);
        }
        return current;
    }

    /// <summary>
    /// For each path building and each required resource that no path building makes, copies the
    /// path with one outside producer of it inserted at that building's position, ahead of its
    /// consumer. Example: path [A, B] where A needs R, made by F1 and F2 outside the path, gives
    /// [F1, A, B] and [F2, A, B]. Several missing resources give separate copies, not combined
    /// ones.
    /// </summary>
    private void createCyclesWithRepetitions(List<SpriteConstruction> current)
    {
        
        
       
        List<List<SpriteConstruction>> multiplied = new List<List<SpriteConstruction>>();

        for (int i = 0; i < current.Count; i++)
        {
            ResourceType[] requiredResources = getBuildingType(current[i]).getRequiredResources();
            if (requiredResources != null)
            {
                for (int j = 0; j < requiredResources.Length; j++)
                {
                    if (!checkRequiredResourceAlreadyProducedFor(requiredResources[j], current))
                    {
                        
                        for (int x = 0; x < allConstr.Count; x++)
                        {
                            if (!current.Contains(allConstr[x]))
                            {
                                
                                ResourceType[] manufaccturedResources = getBuildingType(allConstr[x]).getManufaccturedResources();
                                
                                if (manufaccturedResources != null)
                                {
                                    for (int m = 0; m < manufaccturedResources.Length; m++)
                                    {
                                        if (requiredResources[j] == manufaccturedResources[m])
                                        {
                                            List<SpriteConstruction> copy = new List<SpriteConstruction>(current);

                                            copy.Insert(i, allConstr[x]);
                                            
                                            multiplied.Add(copy);
                                        }
                                    }
                                }
                            }
                        }                      
                    }
                }
            }
        }
        // A path with nothing to add is stored as it is.
        if (multiplied.Count <= 0)
        {
            multiplied.Add(current);
        }

        for(int i=0;i<multiplied.Count;i++)
        {
            // The length check uses the original path, not the extended copy, so a four-building
            // path can store five-building copies.
            if (current.Count > -1 && current.Count <= 4)
            {
                completedCycles.Add(multiplied[i]);
            }          
        }

    }

    

    /// <summary>
    /// True as soon as any listed construction manufactures resType; constructions with no
    /// manufactured list are skipped.
    /// </summary>
    private bool checkRequiredResourceAlreadyProducedFor(ResourceType resType, List<SpriteConstruction> constructions)
    {
        for(int i = 0; i < constructions.Count; i++)
        {
            var types =  getBuildingType(constructions[i]).getManufaccturedResources();
            if (types != null)
            {
                for(int j = 0; j < types.Length; j++)
                {
                    if (types[j] == resType)
                    {
                        return true;
                    }
                }
            }

        }
        return false;
    }

  

    public void SetCurrentBuildings(List<ConstructionsHolder.ConstructionLevelGroup> buildings)
    {
        currentBuildings = buildings;
    }

    private ConstructionProduct.BaseType getBuildingType(SpriteConstruction constr)
    {
        return constr.productManagement.getType(constr.role);
    }

    /// <summary>
    /// Returns every pool building that requires any resource this construction manufactures. A
    /// building is added once per matching resource pair, so it can appear more than once, and the
    /// construction itself is included if it consumes its own output. A null manufactured list
    /// gives an empty result.
    /// </summary>
    public List<SpriteConstruction> findBuildingsForNextCycleStage(SpriteConstruction construction)
    {
        List<SpriteConstruction> resultConstructions = new List<SpriteConstruction>();

        var manufaccturedResources = construction.productManagement.getType(construction.role).getManufaccturedResources();


        if (manufaccturedResources == null)
            return resultConstructions;

        for (int i = 0; i < allConstr.Count; i++)
        {
            //find constructions which have one of the required resources in manufacturedResources
            ResourceType[] constrResources = allConstr[i].productManagement.getType(allConstr[i].role).getRequiredResources();

            if (constrResources != null)
                for (int j = 0; j < manufaccturedResources.Length; j++)
                {
                    for (int k = 0; k < constrResources.Length; k++)
                    {
                        if (manufaccturedResources[j] == constrResources[k])
                        {
                            resultConstructions.Add(allConstr[i]);

                        }
                    }
                }

        }
        return resultConstructions;
    }

    /// <summary>
    /// Walks the three-level blueprint nesting in order and skips empty slots, so the pool order
    /// follows the blueprint arrays.
    /// </summary>
    private List<SpriteConstruction> GetAllBuildingsInScenario()
    {
        List<SpriteConstruction> result = new List<SpriteConstruction>();

        var buildings = GlobalDataContainer.It.constrMgr.constructionsBlueprints.buildings;
        for (int i = 0; i < buildings.Length; i++)
        {
            for (int ii=0;ii< buildings[i].constructions.Length;ii++)
            {
                for(int iii=0;iii< buildings[i].constructions[ii].constructions.Length;iii++)
                {
                    var item = buildings[i].constructions[ii].constructions[iii];
                    if(item!=null)
                    result.Add(item);
                }
            }
        }

        return result;
    }

    public List<BuildingProductionCycle> GetCyclesForCurrenntResource(Resource resource)
    {
        List<BuildingProductionCycle> result = new List<BuildingProductionCycle>();
        // This local shadows the field and holds only the cycles that pass the current-buildings
        // filter.
        List<BuildingProductionCycle> cycles = getCyclesForCurrenntBuildinngs();

        foreach (var cycle in cycles)
        {
            if (cycle.desiredResource == resource.Type)
            {
                result.Add(cycle);
            }
        }

        return result;

    }
}

/// <summary>
/// Value type: copying a cycle copies the cycleBuildings reference, so copies share one list.
/// </summary>
[System.Serializable]
public struct BuildingProductionCycle
{
    /// <summary>
    /// Stores the given list by reference and scans it for a PROVIDE-role building. If several have
    /// that role, the last one wins; if none does, provideBuilding and desiredResource keep their
    /// earlier values.
    /// </summary>
    public void setBuildings(List<SpriteConstruction> constructions)
    {
        cycleBuildings = constructions;
        foreach (var constr in constructions)
        {

            if (constr.role == BaseConstruction.BuildingRole.PROVIDE)
            {                               
                provideBuilding = constr;
                desiredResource = constr.productManagement.provideType.resourceType;
            }
        }


    }

    public List<SpriteConstruction> cycleBuildings;

    public BaseConstruction provideBuilding;

    public ResourceType desiredResource;
}



/// <summary>
/// CreateAllCycles copies this asset's cycles into a new list, so adding or removing cycles at
/// runtime leaves the asset's list as it is.
/// </summary>
[CreateAssetMenu(menuName ="HellAssets/Data/BuildingPanel/CustomBuildingCycleList")]
public class CustomBuildingCycleList: ScriptableObject
{
    public List<BuildingProductionCycle> cycles;
}
