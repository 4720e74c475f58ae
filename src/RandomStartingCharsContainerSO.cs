/*
 * Asset holding groups of character parameter sets for random starting characters. The container
 * and each group expose their serialized lists through read-only properties that return the lists
 * themselves.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/RandomStartingCharsContainerSO")]
public class RandomStartingCharsContainerSO : ScriptableObject
{
    [SerializeField] private List<RandomStartingCharsGroup> randomCharactersGroups;
    public List<RandomStartingCharsGroup> RandomCharactersGroups => randomCharactersGroups;
}

[System.Serializable]
public class RandomStartingCharsGroup
{
    [SerializeField] private List<CharacterParameters> characters;
    public List<CharacterParameters> Characters => characters;
}
