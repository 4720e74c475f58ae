/*
 * Marker modifier that adds nothing to its CharacterModifier base.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/CezarTargetModifier")]
public class CezarTargetModifier : CharacterModifier
{
}
