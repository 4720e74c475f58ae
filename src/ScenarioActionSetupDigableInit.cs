/*
 * On entry, looks up the live construction whose ID matches the configured construction asset and
 * attaches a GreatCrystalDiggable component to its game object. It copies the amount, dig points,
 * ground type and the shared destroyed flag into that component, and only then calls Initialize
 * with the construction.
 */
using UnityEngine;
using ZalvaTor.HellArchitect.Hell.General.DigableBuilding;

[CreateAssetMenu(fileName = "Diggable Building Init ", menuName = "Scenario/Action/Diggable Building")]
public class ScenarioActionSetupDigableInit : ScenarioAction
{
    public BoolVariable isDestroyed;
    public GroundType GroundType;
    public int AmountValue;
    public int DigPointsValue;
    public BaseConstruction Construction;
    bool completed = false;
    public override string GetElementDescription()
    {
        return "Will set Building " + Construction?.name + " as diggable";
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        // Construction is the configured asset. The lookup by its constructionID returns the
        // placed instance, whose game object receives the component.
        var construction = GlobalDataContainer.It.constrMgr.getConstructionByID(Construction.constructionID);

        var comp = construction.gameObject.AddComponent<GreatCrystalDiggable>();
        comp.value = AmountValue;
        comp.digPoints = DigPointsValue;
        comp.type = this.GroundType;
        comp.isDestroyed = isDestroyed;
        comp.Initialize(construction);
    }
}
