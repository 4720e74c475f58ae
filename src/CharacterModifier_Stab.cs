/*
 * Speeds up walking by a factor of 1.4 while active, adds 5 suffering to the shared resource total
 * when enabled, and shows that amount on the character. Disabling divides the speed by the same
 * factor. Update adds each frame's delta to the container's timer, and shouldBeRemoved ends the
 * modifier once that timer reaches 2 seconds.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_Stab")]
public class CharacterModifier_Stab : CharacterModifier
{
	public override void onModifierEnable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
	{
		base.onModifierEnable(ch, c);

		//walk faster
		ch.walker.moveSpeed *= 1.4f;

		//suffering boost
		var data = GlobalDataContainer.It.resourcesControl;
		data.resourceData.add(ResourceType.SUFFERING, 5f);
		// Refreshes the resource display right after the add, so it shows the new suffering total.
		data.updateUI();
		
		//display for characters
		ch.character.AddResourceInfo(ResourceType.SUFFERING, 5f);
	}

	public override void onModifierDisable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
	{
		base.onModifierDisable(ch, c);

		// Dividing by the same 1.4 undoes the enable step only if no other change touched
		// moveSpeed in between.
		ch.walker.moveSpeed /= 1.4f;
	}

	public override void onModifierUpdate(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, float delta)
	{
		base.onModifierUpdate(ch, c, delta);

		c.timer += delta;
	}

	public override bool shouldBeRemoved(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
	{
		return c.timer >= 2f;
	}
}
