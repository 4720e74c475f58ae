/*
 * Defines one character need: how fast it changes per second, its maximum, and an ordered list of
 * thresholds. Each threshold band maps a value to a state name, a suffering rate and a colour.
 * Tick updates and manual changes clamp the value to the range 0 to maxValue. The lookups take the
 * first threshold whose value exceeds the current value, so the thresholds are expected in
 * ascending order. The description builders fill placeholders in the localized text with the
 * value, the maximum and the state.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;
using System.Text;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/CharacterNeed")]
public class CharacterNeed : ScriptableObject
{
	public CharacterNeedType needType;
	public string needName;
	public float changePerSecond;
	public int maxValue;

	[SerializeField]
	private float fontSize = -15f;
	[SerializeField][Range(0, 100)]
	private float lineHeight = 80;
	[SerializeField, Tooltip("No niestety trzeba wpisywać ręcznie :(")]
	private string fontName = "RUBA SDF";
	public List<NeedThreshold> thresholds;
	public CharacterNeedsColors NeedColors;
	public Sprite sprite;

	[Header("Doc loc updated")]
	public ObjectLocalizedText localizedName;
	public ObjectLocalizedText description;
	public ObjectLocalizedText valueText;
	public ObjectLocalizedText stateText;
	public Sprite[] coloredSprites;

	public void initLocalization()
	{
		localizedName.updateText();
		description.updateText();
		valueText.updateText();
		stateText.updateText();
		foreach (var t in thresholds)
		{
			t.initLocalization();
		}
	}

	/// <summary>
	/// Returns the index of the threshold at or below the value, or -1 when the value is below the
	/// first one. For thresholds 20, 50 and 80, the value 10 gives -1, 30 gives 0, and 90 gives 2.
	/// </summary>
	public int getThresholdIndex(float currentValue)
	{
		for (var index = 0; index < thresholds.Count; index++)
		{
			var t = thresholds[index];
			if (currentValue < t.value)
			{
				// this means the value between previous threshold and this threshold
				return index - 1;
			}
		}

		// this does mean the value is above the highest threshold
		return thresholds.Count - 1;
	}

	/// <summary>
	/// Returns the threshold that bounds the band from above. For thresholds 20, 50 and 80, the
	/// value 30 gives the 50 threshold, and any value of 80 or more gives the last one.
	/// </summary>
	public NeedThreshold getCurrent(float currentValue)
	{
		foreach (var t in thresholds)
		{
			if (currentValue < t.value)
			{
				return t;
			}
		}

		return thresholds[thresholds.Count - 1];
	}

	public Color getCurrentColor(float currentValue)
	{
		var threshold = getCurrent(currentValue);
		// Passing the threshold's own value returns that threshold's position. For thresholds 20,
		// 50 and 80, the 50 threshold gives index 1, so Table[2] is used. The last threshold gives
		// Table[3], so Table needs one more entry than there are thresholds.
		var index = getThresholdIndex(threshold.value);
		
		return NeedColors.Table[index + 1];
	}

	public float tryChange(float current, float offset)
	{
		current += offset;
		current = Mathf.Clamp(current, 0, this.maxValue);
		return current;
	}

	public float updateNeedValue(float currentValue, float multiplier = 1f)
	{
		// Moves the value by one tick's worth of change. A multiplier of 0 leaves it unchanged
		// apart from clamping.
		currentValue = Mathf.Clamp(currentValue + changePerSecond * Constants.TICK_MULTIPLIER * multiplier, 0, this.maxValue);
		return currentValue;
	}

	/// <summary>
	/// Uses the same band lookup as getCurrent and returns that threshold's suffering rate.
	/// </summary>
	public float getNeedSuffering(float currentValue)
	{
		foreach (var t in thresholds)
		{
			if (currentValue < t.value)
			{
				return t.sufferingPerMin;
			}
		}

		return thresholds[thresholds.Count - 1].sufferingPerMin;
	}

	/* 	Sample Description
	Your Character is <color=#6e2f00> ${state},</color> 
	Value = ${value}, Max = ${max}
		*/
	public string GetPetParsedDescription(CharacterNeedObject needObj, bool valueReversed)
	{
		float max = maxValue;
		float current = needObj.currentNeedValue;
		float stateValue = needObj.currentNeedValue;

		// Only the displayed number is reversed. The state name still uses the raw value held in
		// stateValue.
		if (valueReversed)
			current = max - current;

		StringBuilder text = new StringBuilder(description.getText());

		// CHANGING
		text
			.Replace("${value}", current.ToString("0"))
			.Replace("${max}", max.ToString("0"))
			.Replace("${state}", ((string)needObj.need.getCurrent(stateValue).localizedName.getText()).ToString());


		return text.ToString();
	}

	public string getFormatedDescriptionWithValues(float currentNeedValue, bool valueReversed)
	{
		float max = maxValue;
		float current = currentNeedValue;
		float stateValue = currentNeedValue;

		if (valueReversed)
			current = max - current;

		StringBuilder text = new StringBuilder(description.getText());
		// Switches the following lines to the configured font, line height (as a percent) and size
		// for the value and state rows.
		text.Append($"<br><font=\"{fontName}\"><line-height={lineHeight}%><size={fontSize}>");
		text.Append("\n" + valueText.getText());
		text.Append("\n" + stateText.getText());

		// The colour comes from the displayed value, which is reversed when valueReversed is set.
		// The state name comes from the raw value.
		Color color = getCurrentColor(current);
		var colorCode = "<color=#" + ColorUtility.ToHtmlStringRGB(color) + "> ";
		var needValue = colorCode + current.ToString("0") + "/" + max.ToString("0") + " </color>";
		var needStateColored = colorCode + " " + getCurrent(stateValue).localizedName.getText();
		text.Replace("${value}", needValue)
			.Replace("${state}", needStateColored);

		return text.ToString();
	}

	/// <summary>
	/// Returns null for indexes past the end of the array, rather than reading outside it.
	/// </summary>
	public Sprite getColoredSprite(int index)
	{
		if (index >= coloredSprites.Length)
			return null;

		return coloredSprites[index];
	}

	/// <summary>
	/// The state checks split the value by threshold values: content is at or below the first
	/// threshold, quite good is above the first and at or below the second, and acceptable is above
	/// the second and at or below the third. Critical is above the second-to-last threshold, and
	/// bad is strictly between the third-to-last and second-to-last. These checks need at least
	/// three thresholds.
	/// </summary>
	public bool isInContentState(float currentValue)
	{
		return currentValue <= thresholds[0].value;
	}

	public bool isInQuiteGoodState(float currentValue)
	{
		return currentValue <= thresholds[1].value && !isInContentState(currentValue);
	}

	public bool isInAcceptableState(float currentValue)
	{
		return currentValue <= thresholds[2].value && currentValue > thresholds[1].value;
	}

	public bool isInCriticalState(float currentValue)
	{
		return currentValue > thresholds[thresholds.Count - 2].value;
	}

	public bool isInBadState(float currentValue)
	{
		return currentValue > thresholds[thresholds.Count - 3].value && currentValue < thresholds[thresholds.Count - 2].value;
	}

	/// <summary>
	/// Same band lookup as getCurrent, returning the threshold's nameID.
	/// </summary>
	public string getStringInfo(float currentValue)
	{
		foreach(var t in thresholds)
		{
			if(currentValue < t.value)
			{
				return t.nameID;
			}
		}

		return thresholds[thresholds.Count - 1].nameID;
	}
}
