/*
 * Game-over requirement that is met when every character in the character manager's list is in
 * limbo, including when the list is empty.
 */
using UnityEngine;
using ZalvaTor.Utilities;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "HellAssets/Data/GameOverRequirements/NoSimsRequirement")]
public class NoSimRequirement : GameOverRequirement
{
	public override bool IsFulfilled()
	{
		return checkCharacters();
	}

	private bool checkCharacters()
	{
		return !checkCharListAnyNotInLimbo(GlobalDataContainer.It.charsMgr.characters);
	}

	private bool checkCharListAnyNotInLimbo(List<Character> characters)
	{
		for (int i = 0; i < characters.Count; i++)
		{
			if (!characters[i].IsInLimbo)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Runs the same test for a list of LegendCharacter.
	/// </summary>
	private bool checkCharListAnyNotInLimbo(List<LegendCharacter> characters)
	{
		for (int i = 0; i < characters.Count; i++)
		{
			if (!characters[i].IsInLimbo)
				return true;
		}
		return false;
	}
}
