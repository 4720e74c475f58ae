/*
 * Sets the static HadesActive flag when an owner initialises this modifier and clears it when the
 * modifier is disabled. The flag is shared by every instance.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/HadesLegendModifier")]
public class HadesLegendModifier : LegendModifier
{
    public static bool HadesActive;

    public override void onModifierDisable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        HadesActive = false;
    }

    public override void onInit(Character ch)
    {
        HadesActive = true;
    }
}
