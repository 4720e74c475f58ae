/*
 * A suffering modifier that stays active while the character's needs are all fairly good, but not
 * all content. It returns the configured multiplier for base suffering. It also derives an extra
 * suffering amount from a base value.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_StayStrong")]
public class CharacterModifier_StayStrong : CharacterModifier
{
	[Header("Przez ile mnożymy bazowo wyliczone cierpienie")]
	public float percMultiplier = 1.0f;

	[Header("Add suuffering bonus from base multiplier")]
	public float addFromBaseMultiplier;

	/// <summary>
	/// Returns true once every need is content, or once any of needs 0 to 3 is neither quite good
	/// nor content. So it survives only while each of those four is quite good or content and not
	/// all needs are content. It indexes needs 0 to 3 directly, so the list must hold at least four
	/// entries.
	/// </summary>
	public override bool shouldBeRemoved(CharacterStateController c, CharacterModifiers.CharacterModifierContainer container)
	{
		Character character = c.character;
		var data = GlobalDataContainer.It.mainSettings;

		//check needs states
		if(character.needsControl.isAllInContentStatus())
		  return true;

		if(!character.needsControl.needs[0].isInQuiteGoodStatus() && !character.needsControl.needs[0].isInContentStatus())
		  return true;

		if(!character.needsControl.needs[1].isInQuiteGoodStatus() && !character.needsControl.needs[1].isInContentStatus())
		  return true;

		if(!character.needsControl.needs[2].isInQuiteGoodStatus() && !character.needsControl.needs[2].isInContentStatus())
         return true;

		if(!character.needsControl.needs[3].isInQuiteGoodStatus() && !character.needsControl.needs[3].isInContentStatus())
      return true;

		return false;
	}

	public override float getPercMultiplierForSuffering(Character ch)
	{
		return percMultiplier;
	}

	public override float addFromBaseValuePerc(float baseValue)
	{
		// Returns only the difference from the base. For example, base 10 with multiplier 1.5
		// gives 15 - 10 = 5. The default multiplier of 0 gives -10.
		return baseValue * addFromBaseMultiplier - baseValue;
	}
}
