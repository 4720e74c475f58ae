/*
 * A suffering devil flags every construction within Range as in a suffering area on start and
 * clears the flag for in-range constructions on end. No building role is checked. The flag is a
 * bool, not a count, so when two devils cover one building, ending either clears it while the
 * other still covers it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Devils/DevilsEffects/SufferingDevilEffect")]
public class SufferingDevilEffect : DevilEffect
{
    [SerializeField] int Range;

    public override Type EffectType => Type.Suffering;

    protected override float OverlayRange => Range;
    public override bool FullRange => false;

    public override void StartEffect(DevilObject devil)
    {
        // Scans the live construction list directly rather than a snapshot.
        var objs = GlobalDataContainer.It.constrMgr.constructions;
        for (int i = 0; i < objs.Count; i++)
        {
            if (IsConstructionValid(objs[i], devil))
            {
                ApplyEffect(objs[i]);
            }
        }
    }

    public void ApplyEffect(ConstructionObject obj)
    {
        obj.isInSufferingDevilArea = true;
    }

    public override void EndEffect(DevilObject devil)
    {
        var objs = GlobalDataContainer.It.constrMgr.constructions;
        for (int i = 0; i < objs.Count; i++)
        {
            if (IsConstructionValid(objs[i], devil))
            {
                objs[i].isInSufferingDevilArea = false;
            }
        }
    }

    public bool IsConstructionValid(ConstructionObject obj, DevilObject devil)
    {
        // Inclusive distance test; a building exactly Range away counts.
        return Vector2.Distance(devil.pos, obj.pos) <= Range;
    }
}
