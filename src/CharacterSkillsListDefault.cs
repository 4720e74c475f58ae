/*
 * A ScriptableObject asset, created from the editor menu, that holds a default list of character
 * skills.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/CharacterSkillsListDefault")]
public class CharacterSkillsListDefault : ScriptableObject
{    
    public List<CharacterUsedSkill> skillListDefault = new List<CharacterUsedSkill>();
}
