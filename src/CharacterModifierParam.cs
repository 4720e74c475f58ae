/*
 * Names one modifier parameter, with an id and a positive or negative kind.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/CharacterModifierParam")]
public class CharacterModifierParam : ScriptableObject
{
    public int id;
    public string paramName;
    public PositNegat typeTrait;
}
