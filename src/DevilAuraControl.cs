using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Aura of a summoned devil: gives the devil's modifier to the characters within its range and takes
/// it back when they leave the range or the devil leaves the map.
/// </summary>
public class DevilAuraControl : LegendModifierControl
{
    public float maxDistance;

    public DevilAuraControl(LegendModifier modifier)
    {
        legendModifier = new[] { modifier };
        charactersUnderAura[0] = new List<Character>();
        maxDistance = modifier.auraRange;
    }

    public new LegendModifier GetAuraModifier()
    {
        return legendModifier[0];
    }

    public void onUpdate(Vector2 devilPos)
    {
        var characters = GlobalDataContainer.It.charsMgr.characters;
        for (int i = 0; i < characters.Count; i++)
        {
            controlCharacterAura(characters, devilPos, i, true);
        }
    }
}
