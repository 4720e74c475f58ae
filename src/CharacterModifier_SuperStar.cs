/*
 * A timed modifier that freezes need changes. On enable it sets every need's multiplier to 0, and
 * on disable it sets them back to 1. Update adds frame deltas to the container timer, and the
 * modifier is removed once the timer reaches activeTime seconds. Its description appends the
 * remaining time as minutes and seconds.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_SuperStar")]
public class CharacterModifier_SuperStar : CharacterModifier
{
	public ObjectLocalizedText timeLeftText;

	[Header("SuperStar")]
	public string beforeTimeLeft = "<br><color =#6e2f00>";

	[Tooltip("Active time in seconds")]
	public float activeTime = 100f;

	public override void initLocalization()
	{
		base.initLocalization();

		timeLeftText.updateText();
	}

	public override string getDesc(CharacterStateController ch = null, CharacterModifiers.CharacterModifierContainer c = null)
	{
		// The remaining time is truncated to whole seconds. For example, 100 - 37.6 = 62.4 becomes
		// 62, shown as "1 min 2 s". The container c is dereferenced here.
		return base.getDesc(null, null) + GlobalDataContainer.It.localizationHandler.timeLeft.getText() + secondsToMinutes((int)(activeTime - c.timer));
	}

	private string secondsToMinutes(int time)
	{
		// For example, 125 seconds gives seconds = 5 and min = (125 - 5) / 60 = 2.
		int seconds = time % 60;
		int min = (time - seconds) / 60;
		return min.ToString() + " min " + seconds + " s";
	}

	public override void onModifierEnable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
	{
		base.onModifierEnable(ch, c);

		ch.character.needsControl.setMultiplierForAll(0);
	}

	public override void onModifierDisable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
	{
		base.onModifierDisable(ch, c);

		// Every multiplier is set to 1 here, whatever its value was before enable.
		ch.character.needsControl.setMultiplierForAll(1);
	}

	public override void onModifierUpdate(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, float delta)
	{
		base.onModifierUpdate(ch, c, delta);

		c.timer += delta;
	}

	public override bool shouldBeRemoved(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
	{
		return c.timer >= activeTime;
	}
}
