/*
 * A data asset tracking the stock of five drinks, each with a localized name, a genitive name
 * form, a float count and an icon. The counts live on the asset, so every object referencing it
 * reads and writes the same totals. reset, decreaseAllResourcesByPercentage, addFakeResources and
 * the add methods all change those counts in place, and getAllSummed reads them back.
 */
using UnityEngine;
using TMPro;

[System.Serializable]
[CreateAssetMenu (menuName = "HellAssets/Data/ResourcesData_Drink")]
public class DrinkResources : ScriptableObject
{
	[Header ("Dirty water")]
	public ObjectLocalizedText dirtyWaterNameText;
	public ObjectLocalizedText dirtyWaterNameGenitiveText;
	public float dirtyWaterCount = 0;
	public Sprite dirtyWaterIcon;

	[Header ("Water")]
	public ObjectLocalizedText waterNameText;
	public ObjectLocalizedText waterNameGenitiveText;
	public float waterCount = 0;
	public Sprite waterIcon;

	[Header ("Energy Drink")]
	public ObjectLocalizedText energyDrinkNameText;
	public ObjectLocalizedText energyDrinkNameGenitiveText;
	public float energyDrinkCount = 0;
	public Sprite energyDrinkIcon;

	[Header ("Root Beer")]
	public ObjectLocalizedText rootBeerNameText;
	public ObjectLocalizedText rootBeerNameGenitiveText;
	public float rootBeerCount = 0;
	public Sprite rootBeerIcon;

	[Header ("Vodka")]
	public ObjectLocalizedText vodkaNameText;
	public ObjectLocalizedText vodkaNameGenitiveText;
	public float vodkaCount = 0;
	public Sprite vodkaIcon;

	public void reset ()
	{
		dirtyWaterCount = 0;
		waterCount = 0;
		energyDrinkCount = 0;
		rootBeerCount = 0;
		vodkaCount = 0;
	}

	/// <summary>
	/// perc is the fraction taken away, so each count is multiplied by 1 - perc. With perc 0.25, a
	/// waterCount of 40 becomes 30; perc 0 changes nothing, and perc above 1 turns the counts
	/// negative.
	/// </summary>
	public void decreaseAllResourcesByPercentage (float perc)
	{
		float realPercToTaken = 1f - perc;

		dirtyWaterCount *= realPercToTaken;
		waterCount *= realPercToTaken;
		energyDrinkCount *= realPercToTaken;
		rootBeerCount *= realPercToTaken;
		vodkaCount *= realPercToTaken;
	}

	public void initLocalization ()
	{
		dirtyWaterNameText.updateText ();
		waterNameText.updateText ();
		energyDrinkNameText.updateText ();
		rootBeerNameText.updateText ();
		vodkaNameText.updateText ();
		dirtyWaterNameGenitiveText.updateText ();
		waterNameGenitiveText.updateText ();
		energyDrinkNameGenitiveText.updateText ();
		rootBeerNameGenitiveText.updateText ();
		vodkaNameGenitiveText.updateText ();
	}

	/// <summary>
	/// Overwrites every count with 1000 rather than adding to it.
	/// </summary>
	public void addFakeResources()
	{
		dirtyWaterCount= 1000;
		waterCount= 1000;
		energyDrinkCount= 1000;
		rootBeerCount= 1000;
		vodkaCount= 1000;
	}

	public float getAllSummed ()
	{
		return dirtyWaterCount + waterCount + energyDrinkCount + rootBeerCount + vodkaCount;
	}

	/// <summary>
	/// There is no clamping here, so a negative value subtracts and can leave the count below zero.
	/// </summary>
	public void addDirtyWater(float value)
	{
		dirtyWaterCount += value;
	}

	public void addWater (float value)
	{
		waterCount += value; 
	}

	public void addEnergyDrink (float value)
	{
		energyDrinkCount += value;
	}

	public void addRootBeer (float value)
	{
		rootBeerCount += value;
	}

	public void addVodka (float value)
	{
		vodkaCount += value;
	}

}
