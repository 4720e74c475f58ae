/*
 * Looks up sins by array position, so id must be a valid index into sins.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/SinsData")]
public class SinsContainer: ScriptableObject
{
    public Sin[] sins;

    public CharacterModifier getModifierByID(int id)
    {
        return sins[id];
    }
}
