/*
 * Tracks one skill's level and its progress toward that level's cap, which is read from
 * Skill.progressMax at index SkillLevel - 1. IncreaseProgress raises the level up to 3, and only
 * while the owner's Sum is below 12.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterUsedSkill
{
	public int SkillLevel = 1;
	public CharacterSkill Skill;
	public CharacterModifiers.CharacterSkills OwnerSkills;
	
	public int Progress;
	
	public bool Prio;

	/// <summary>
	/// For example, Progress 5 against a cap of 20 gives 0.25.
	/// </summary>
	public float GetProgressNormalized() => (float) Progress / (float) Skill.progressMax[SkillLevel - 1];

	/// <summary>
	/// Level 1 gives 0.5, level 2 gives 1.0 and level 3 gives 1.5.
	/// </summary>
	public float GetMultiplier() => 0.5f * SkillLevel;

	public int GetSkillLevel() => SkillLevel;

	public void SetSkillLevel(int newLevel)
	{
		SkillLevel = newLevel;
	}

	public void IncreaseProgress()
	{
		var maxProgress = Skill.progressMax[SkillLevel - 1];
		
		this.Progress = Mathf.Clamp(this.Progress + 1, 0, maxProgress);

		// Progress stays pinned at the cap when the level cannot rise. On a level-up, the owner's
		// sum is recalculated and progress restarts at 0.
		if (Progress == maxProgress && OwnerSkills.Sum < 12 && SkillLevel < 3)
		{
			SkillLevel++;
			OwnerSkills.CalculateSum();
			this.Progress = 0;
		}
	}

	/// <summary>
	/// Only the level and the skill are copied; Progress, OwnerSkills and Prio keep their defaults.
	/// </summary>
	public CharacterUsedSkill Clone()
	{
		return new CharacterUsedSkill()
		{
			SkillLevel = this.SkillLevel,
			Skill = this.Skill,
		};
	}
}
