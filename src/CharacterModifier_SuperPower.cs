/*
 * A suffering modifier that lasts only while every need is in content status. It supplies a
 * configured suffering multiplier and a bonus derived from a base value.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_SuperPower")]
public class CharacterModifier_SuperPower : CharacterModifier
{
	[Header("Przez ile mnożymy bazowo wyliczone cierpienie")]
	public float percMultiplier = 1.0f;

	[Header("Add suuffering bonus from base multiplier")]
	public float addFromBaseMultiplier;

	public override bool shouldBeRemoved(CharacterStateController c, CharacterModifiers.CharacterModifierContainer container)
	{
		Character character = c.character;
		// Drops the modifier as soon as any need leaves content status. An empty needs list keeps
		// it active.
		for (int i = 0; i < character.needsControl.needs.Count; i++)
		{
			if (!character.needsControl.needs[i].isInContentStatus())
				return true;
		}
		return false;
	}

	public override float getPercMultiplierForSuffering(Character ch)
	{
		return percMultiplier;
	}

	public override float addFromBaseValuePerc(float baseValue)
	{
		// For example, base 8 with multiplier 2 returns 16 - 8 = 8, the extra on top of the base.
		return baseValue * addFromBaseMultiplier - baseValue;
	}
}
