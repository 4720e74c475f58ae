/*
 * A data asset holding the stock of four meal grades, each with a localized name, a genitive name
 * form, a float count and an icon. The counts are shared by everything that references the asset.
 * reset zeroes them, addFakeResources sets them to 1000, decreaseAllResourcesByPercentage scales
 * them down, getAllSummed totals them and the add methods change them one at a time.
 */
using UnityEngine;
using TMPro;

[System.Serializable]
[CreateAssetMenu (menuName = "HellAssets/Data/ResourcesData_Food")]
public class FoodResources : ScriptableObject
{
	[Header ("Tasteless gloop")]
	public ObjectLocalizedText tastelessGloopNameText;
	public ObjectLocalizedText tastelessGloopNameGenitiveText;
	public float tastelessGloopCount = 0;
	public Sprite tastelessGloopIcon;

	[Header ("Simple meal")]
	public ObjectLocalizedText simpleMealNameText;
	public ObjectLocalizedText simpleMealNameGenitiveText;
	public float simpleMealCount = 0;
	public Sprite simpleMealIcon;

	[Header ("Tasty meal")]
	public ObjectLocalizedText tastyMealNameText;
	public ObjectLocalizedText tastyMealNameGenitiveText;
	public float tastyMealCount = 0;
	public Sprite tastyMealIcon;

	[Header ("Divine Meal")]
	public ObjectLocalizedText divineMealNameText;
	public ObjectLocalizedText divineMealNameGenitiveText;
	public float divineMealCount = 0;
	public Sprite divineMealIcon;


	public void reset ()
	{
		tastelessGloopCount = 0;
		simpleMealCount = 0;
		tastyMealCount = 0;
		divineMealCount = 0;
	}

	public void addFakeResources()
	{
		tastelessGloopCount = 1000;
		simpleMealCount = 1000;
		tastyMealCount = 1000;
		divineMealCount = 1000;
	}

	/// <summary>
	/// Keeps 1 - perc of each count, so perc 0.1 turns 200 simple meals into 180.
	/// </summary>
	public void decreaseAllResourcesByPercentage (float perc)
	{
		float realPercToTaken = 1f - perc;

		tastelessGloopCount *= realPercToTaken;
		simpleMealCount *= realPercToTaken;
		tastyMealCount *= realPercToTaken;
		divineMealCount *= realPercToTaken;
	}

	public void initLocalization ()
	{
		tastelessGloopNameText.updateText ();
		simpleMealNameText.updateText ();
		tastyMealNameText.updateText ();
		divineMealNameText.updateText ();
		tastelessGloopNameGenitiveText.updateText ();
		simpleMealNameGenitiveText.updateText ();
		tastyMealNameGenitiveText.updateText ();
		divineMealNameGenitiveText.updateText ();
	}

	/// <summary>
	/// Totals all four counts, fractional amounts included.
	/// </summary>
	public float getAllSummed ()
	{
		return tastelessGloopCount + simpleMealCount + tastyMealCount + divineMealCount;
	}

	/// <summary>
	/// Adding and then clamping keeps the count within 0 to 1000000. With 10 gloop, adding -25
	/// gives -15, which clamps to 0. The other add methods follow the same rule.
	/// </summary>
	public void addTastelessGloop (float value)
	{
		tastelessGloopCount += value;
		tastelessGloopCount = Mathf.Clamp (tastelessGloopCount, 0, 1000000);
	}

	public void addSimpleMeal (float value)
	{
		simpleMealCount += value;
		simpleMealCount = Mathf.Clamp (simpleMealCount, 0, 1000000);
	}

	public void addTastyMeal (float value)
	{
		tastyMealCount += value;
		tastyMealCount = Mathf.Clamp (tastyMealCount, 0, 1000000);
	}

	public void addDivineMeal (float value)
	{
		divineMealCount += value;
		divineMealCount = Mathf.Clamp (divineMealCount, 0, 1000000);
	}
}
