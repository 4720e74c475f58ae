/*
 * Modifier part asset with no members, so it behaves exactly as LegendModifierPart does.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Devils/DevilsModifiers/DevilsEffects/ArtifactDevilEffectPart")]
public class ArtifactDevilEffectPart : LegendModifierPart
{
    public ArtifactDevilEffectPart()
    {
    }
}
