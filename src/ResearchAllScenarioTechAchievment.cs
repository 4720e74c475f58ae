/*
 * Achievement that listens for researched technologies and reports its API name through the
 * handler when the current scenario is the configured one and all tech is researched. Init must
 * run before events can arrive. Destroy unsubscribes, since the event is static and would
 * otherwise keep calling this asset.
 */
using UnityEngine;
using ZalvaTor.HellArchitect.ResearchModule;

[CreateAssetMenu(menuName = "Brightfield/Achievments/ResearchAllSandboxTechAchievment")]
public class ResearchAllScenarioTechAchievment : Achievment
{
    [SerializeField] ScenarioConfig _scenarioToWorkWith;
    
    public override void Destroy()
    {
        ResearchTechNodeObject.OnTechnologyResearched -= HandleTechnologyResearched;
    }
    
    public override void Init(SteamAchievmentHandler handler)
    {
        _handler = handler;
        ResearchTechNodeObject.OnTechnologyResearched += HandleTechnologyResearched;
    }

    void HandleTechnologyResearched()
    {
        if (_scenarioToWorkWith != GlobalDataContainer.It.scenarioController.currentScenario)
            return;
            
        if (GlobalDataContainer.It.researchController.IsAllTechResearched())
        {
            UnlockAchievment();
        }
    }

    private void UnlockAchievment()
    {
        // Nothing is reported while SteamManager is not initialized or once _isAchieved is set.
        if (!SteamManager.Initialized)
            return;

        if (_isAchieved)
            return;
        
        Debug.LogError("Firing all researched achievment");
        _isAchieved = false;
        _handler.SetAchievment(_apiName);
    }

    public override void OnUpdate()
    {
        
    }
}
