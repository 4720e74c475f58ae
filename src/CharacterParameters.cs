/*
 * Holds one character's fixed data: portraits, name, body and colour settings, work rates,
 * starting need values, skills and traits. The trait values are kept in arrays parallel to traits.
 * The display name falls back to charName when no localized name is available.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/CharacterParameters")]
public class CharacterParameters : ScriptableObject
{
	public enum Sex
	{
		WOMAN,
		MAN
	}

	[System.Serializable]
	public class HairType
	{
		public string hairString = "";

		public CharacterVisualData.HairType_Female femaleHair = 0;
		public CharacterVisualData.HairType_Male maleHair = 0;
	}

	public bool isEveCounter = false;
	public bool isCortesCounter = false;

	public Sprite charPortrait;
	public Sprite charLimboPortrait;
	public Sprite charFigure;
	public string charName;

	[SerializeField]
	ObjectLocalizedText localizedName;

	public int age;
	public int height;
	public Sex sex;
	public float walkSpeed;

	public Sin sin;

	public Color skinColor;
	public Color skinColorFreeze;

	public Color eyeColor;

	// work points per tick for all workers
	[Header("Work points per Tick")]
	public int workPointsPerTick_Digging;
	public int workPointsPerTick_Constructing;
	public int workPointsPerTick_Deconstructing;

	[Header("Start need values")]
	public float startHunger;
	public float startTiredness;
	public float startThirst;
	public float startEvacuation;

	[Header("Sex parameters")]
	public HairType hairType;

	//Skills
	[Header("Skills")]
	[Header("New skills")]
	[Tooltip("Set skillów, z którego są pobierane wartości")]
	public CharacterSkillsListDefault characterSkills;

	/// <summary>
	/// Values here are meant to override the ones taken from characterSkills.
	/// </summary>
	[Tooltip("Wartości skillów, które powinny nadpisać powyższe")]
	public int[] skillValues;

	[Header("Traits")]
	public CharacterSubTrait[] traits;
	public int[] traitsValue;
	public float[] traitsValue_Mul;

	[Header("Sounds")]
	public SimAudioSet simCustomSet;

	/// <summary>
	/// For example, a trait value of 3 with multiplier 1.5 returns 4.5. The index must be valid in
	/// both arrays.
	/// </summary>
	public float getTraitsValue(int index)
	{
		return traitsValue[index] * traitsValue_Mul[index];
	}

	/// <summary>
	/// Matches by id, not by reference. Returns the index of the first match, or -1 when no trait
	/// matches.
	/// </summary>
	public int hasTrait(CharacterSubTrait trait)
	{
		for (int i = 0; i < traits.Length; i++)
		{
			if (traits[i].id == trait.id)
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Sets every multiplier back to 1, so getTraitsValue returns the plain trait values.
	/// </summary>
	public void resetTraitMul()
	{
		for (int i = 0; i < traitsValue_Mul.Length; i++)
		{
			traitsValue_Mul[i] = 1.0f;
		}
	}

	/// <summary>
	/// Uses charName when there is no localized asset. If the localized text is empty, it refreshes
	/// once and checks again. It returns the localized text only when that text is non-empty, and
	/// otherwise falls back to charName.
	/// </summary>
	public string GetSimName()
	{
		if(localizedName.textLocalized == null)
			return charName;
		
		if(localizedName.getText() == "")
			localizedName.updateText();

		if(localizedName.getText() != "")
		{
			localizedName.updateText();
			if(localizedName.textLocalized != null)
				return localizedName.getText();
		}

		return charName;
	}
}
