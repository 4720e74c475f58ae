/*
 * A production devil adds DecreaseCycleValue to each production-type construction within Range
 * that carries no devil decrease yet. Ending the effect subtracts the same value from in-range
 * constructions that still hold at least that much. Both steps rebuild the target list from the
 * global construction manager at call time, so anything that moves between start and end changes
 * which constructions are touched. The overlay shows Range, never full range.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Devils/DevilsEffects/ProductionDevilEffect")]
public class ProductionDevilEffect : DevilEffect
{
    [SerializeField] int DecreaseCycleValue;
    [SerializeField] int Range;

    public override Type EffectType => Type.Production;

    protected override float OverlayRange => Range;
    public override bool FullRange => false;

    public override void StartEffect(DevilObject devil)
    {
        var objs = GetValidConstructions(devil);
        for (int i = 0; i < objs.Length; i++)
        {
            // Only an unreduced building is affected: with DecreaseCycleValue 3, a building at 0
            // goes to 3, while one already at 3 from another devil stays at 3.
            if (objs[i].CycleDecreaseFromDevils == 0)
            {
                ApplyEffect(objs[i]);
            }
        }
    }

    public void ApplyEffect(ConstructionObject obj)
    {
        obj.CycleDecreaseFromDevils += DecreaseCycleValue;
    }

    /// <summary>
    /// Subtracts from every valid construction that still carries a decrease, so an overlap never
    /// leaves a negative net decrease.
    /// </summary>
    public override void EndEffect(DevilObject devil)
    {
        var objs = GetValidConstructions(devil);
        foreach (var obj in objs)
        {
            if (obj.CycleDecreaseFromDevils >= DecreaseCycleValue)
            {
                obj.CycleDecreaseFromDevils -= DecreaseCycleValue;
            }
        }
    }

    /// <summary>
    /// Collects the matching constructions into a new array, so the callers' loops run over a
    /// snapshot.
    /// </summary>
    ConstructionObject[] GetValidConstructions(DevilObject devil)
    {
        List<ConstructionObject> objs = new List<ConstructionObject>();
        var constrMgr = GlobalDataContainer.It.constrMgr;
        for (int i = 0; i < constrMgr.constructions.Count; i++)
        {
            if (IsConstructionValid(constrMgr.constructions[i], devil))
            {
                objs.Add(constrMgr.constructions[i]);
            }
        }
        return objs.ToArray();
    }

    public bool IsConstructionValid(ConstructionObject obj, DevilObject devil)
    {
        // Only the five production, provide and manufacture roles qualify. The distance test is
        // inclusive, so a building exactly Range away counts.
        return (obj.construct.role == BaseConstruction.BuildingRole.PRODUCTION ||
               obj.construct.role == BaseConstruction.BuildingRole.PROVIDE ||
               obj.construct.role == BaseConstruction.BuildingRole.PRODUCTION_PROVIDE ||
               obj.construct.role == BaseConstruction.BuildingRole.MANUFACTURE ||
               obj.construct.role == BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE) &&
               Vector2.Distance(devil.pos, obj.pos) <= Range;
    }
}
