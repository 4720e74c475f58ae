/*
 * Chooses which devil constructions the build panel offers. It uses the entry for the current
 * scenario if one matches, and otherwise the defaults from DevilsPerScenarioSO. It resets each
 * chosen devil's SpawnedInGame flag on init and recomputes a shared price every frame. Buying a
 * devil goes through canBuyDevil, and then setDevil switches map interaction to construction with
 * the chosen devil. setDevil is also registered as a console command handler for the lifetime of
 * the object. It also hands out devil names from a list without repeating one until the whole list
 * has been used.
 */
using Opencoding.CommandHandlerSystem;
using System.Collections.Generic;
using UnityEngine;

public class DevilsController : BaseObject
{
    [SerializeField]
    private ZalvaTor.HellArchitect.Map.Actions.MapAction_Construct _BuildAction;
    [SerializeField]
    public List<string> devilNames = new List<string>();
    public DevilsPerScenarioSO devilsPerScenario;
    public HellSettings hellSettings;

    public BaseConstruction[] DevilConstructions
    {
        get
        {
            return devilsPerScenario.DefaultDevilsForScenario;
        }
    }
    public DevilsPanelPerScenario currentDevilsForScenario;
    public bool isSetPanelPerScenario;

    /// <summary>
    /// Registers the [CommandHandler] methods on each call. OnDestroy removes them again.
    /// </summary>
    public override void init()
    {
        base.init();
        if (!inited)
        {
            inited = true;
        }
        CommandHandlers.RegisterCommandHandlers(this);

        SetDevils();
    }

    private void OnDestroy()
    {
        CommandHandlers.UnregisterCommandHandlers(this);
    }
    /// <summary>
    /// The first scenario entry that matches wins. If none matches, isSetPanelPerScenario stays
    /// false, and every other method falls back to DevilConstructions.
    /// </summary>
    public void SetDevils()
    {
        isSetPanelPerScenario = false;
        ScenarioConfig scenario = GlobalDataContainer.It.scenarioController.currentScenario;
        foreach (var item in devilsPerScenario.DevilsPerScenario)
        {
            if (item.Scenario == scenario)
            {
                isSetPanelPerScenario = true;
                currentDevilsForScenario = item;
                break;
            }
        }
        if (isSetPanelPerScenario && currentDevilsForScenario != null)
        {
            foreach (var item in currentDevilsForScenario.Devils)
            {
                item.SpawnedInGame = false;
            }
        }
        else
        {
            foreach (BaseConstruction cs in DevilConstructions)
            {
                cs.SpawnedInGame = false;
            }
        }
    }

    private void Update()
    {
        updateCosts();
    }
    [SerializeField] private int baseCost = 300;
    [SerializeField] private int increasePerDevilUsed = 50;
    /// <summary>
    /// All devils share one price: the base cost plus the increase for each devil already spawned.
    /// With 300, 50 and two spawned devils, each devil's first resource value becomes 400. This
    /// runs every frame from Update.
    /// </summary>
    public void updateCosts()
    {
        int newCost = baseCost;
        if (isSetPanelPerScenario && currentDevilsForScenario != null)
        {
            foreach (var item in currentDevilsForScenario.Devils)
            {
                if (item.SpawnedInGame == true)
                {
                    newCost += increasePerDevilUsed;
                }
            }
            foreach (var item in currentDevilsForScenario.Devils)
            {
                item.desc.cost.resourceValues[0].value = newCost;
            }

        }
        else 
        {
            foreach (BaseConstruction cs in DevilConstructions)
            {
                if (cs.SpawnedInGame == true)
                {
                    newCost += increasePerDevilUsed;
                }
            }

            foreach (BaseConstruction cs in DevilConstructions)
            {
                cs.desc.cost.resourceValues[0].value = newCost;
            }
        }
    }

    [ContextMenu("set first devil")]
    public void setFirstDevil()
    {
        setDevil(0);
    }
    /// <summary>
    /// Indexes past the end return false rather than throwing. The affordability check itself is
    /// done by the resource data.
    /// </summary>
    public bool canBuyDevil(int devilIndex)
    {
        if (isSetPanelPerScenario && currentDevilsForScenario != null)
        {
            if (devilIndex >= currentDevilsForScenario.Devils.Length)
            {
                return false;
            }
            else
            {
                return GlobalDataContainer.It.resourcesControl.resourceData.canBuildDevil(currentDevilsForScenario.Devils[devilIndex], currentDevilsForScenario.Devils[devilIndex].desc);
            }
        }
        else
        {
            if (devilIndex >= DevilConstructions.Length)
            {
                return false;
            }
            else
            {
                return GlobalDataContainer.It.resourcesControl.resourceData.canBuildDevil(DevilConstructions[devilIndex], DevilConstructions[devilIndex].desc);
            }
        }
    }
    public void tryBuyDevil(int index)
    {
        if (canBuyDevil(index))
        {
            setDevil(index);
        }
    }
    [CommandHandler]
    public void setDevil(int index)
    {
        if (isSetPanelPerScenario && currentDevilsForScenario != null)
        {
            GlobalDataContainer.It.MapInteractionController.onTryConstruct(_BuildAction.type);
            _BuildAction.setCurrentConstruction(currentDevilsForScenario.Devils[index]);
        }
        else
        {
            GlobalDataContainer.It.MapInteractionController.onTryConstruct(_BuildAction.type);
            _BuildAction.setCurrentConstruction(DevilConstructions[index]);
        }
    }
    /// <summary>
    /// Reads and edits the DevilsManager's devilNames list, not this instance's list, which must
    /// hold at least one name. Each picked name moves to usedNames. When the list empties, it is
    /// refilled from usedNames. With three names, three calls return all three in random order, and
    /// then the cycle restarts.
    /// </summary>
    public string generateNameWithoutRepeats()
    {
        int selIndex = Random.Range(0, GlobalDataContainer.It.DevilsManager.devilNames.Count);
        string res = GlobalDataContainer.It.DevilsManager.devilNames[selIndex];
        usedNames.Add(res);
        GlobalDataContainer.It.DevilsManager.devilNames.RemoveAt(selIndex);
        if (GlobalDataContainer.It.DevilsManager.devilNames.Count <= 0)
        {
            GlobalDataContainer.It.DevilsManager.devilNames = new List<string>(usedNames);
            usedNames.Clear();
        }
        return res;
    }

    List<string> usedNames = new List<string>();
}
