/*
 * Holds six ingredient stocks, each with a localized name, a genitive name, a float count and an
 * icon. The add methods change one count and clamp it to 0..1000000. reset, addFakeResources and
 * the percentage cut rewrite every count without clamping. initLocalization calls updateText on
 * all twelve name texts.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/ResourcesData_Ingredients")]
[Serializable]
public class IngredientsResources : ScriptableObject
{
    [Header("Roots")]
    public ObjectLocalizedText rootsNameText;
    public ObjectLocalizedText rootsNameGenitiveText;
    public float rootsCount;
    public Sprite rootsIcon;

    [Header("Meat")] 
    public ObjectLocalizedText meatNameText;
    public ObjectLocalizedText meatNameGenitiveText;
    public float meatCount;
    public Sprite meatIcon;

    [Header("Potatoes")]
    public ObjectLocalizedText potatoesNameText;
    public ObjectLocalizedText potatoesNameGenitiveText;
    public float potatoesCount;
    public Sprite potatoesIcon;

    [Header("Mushrooms")]
    public ObjectLocalizedText mushroomsNameText;
    public ObjectLocalizedText mushroomsNameGenitiveText;
    public float mushroomsCount;
    public Sprite mushroomsIcon;
    
    [Header("Excrement")]
    public ObjectLocalizedText excrementNameText;
    public ObjectLocalizedText excrementNameGenitiveText;
    public float excrementCount;
    public Sprite excrementIcon;
    
    [Header("Wheat")]
    public ObjectLocalizedText wheatNameText;
    public ObjectLocalizedText wheatNameGenitiveText;
    public float wheatCount;
    public Sprite wheatIcon;

    public void reset()
    {
        // Zeroes the counts only; names and icons are untouched.
        rootsCount = 0;
        meatCount = 0;
        potatoesCount = 0;
        mushroomsCount = 0;
        excrementCount = 0;
        wheatCount = 0;
    }
    
    /// <summary>
    /// Sets each count to exactly 1000, replacing the old amount rather than adding to it.
    /// </summary>
    public void addFakeResources()
    {
        rootsCount = 1000;
        meatCount = 1000;
        potatoesCount = 1000;
        mushroomsCount = 1000;
        excrementCount = 1000;
        wheatCount = 1000;
    }

    /// <summary>
    /// perc is a fraction, not a percent: 0.25 keeps 75%, so 400 roots become 300. A perc outside
    /// 0..1 is not clamped, so the results can leave the 0..1000000 range.
    /// </summary>
    public void decreaseAllResourcesByPercentage(float perc)
    {
        var perc2 = 1 - perc;
        rootsCount *= perc2;
        meatCount *= perc2;
        potatoesCount *= perc2;
        mushroomsCount *= perc2;
        excrementCount *= perc2;
        wheatCount *= perc2;
    }

    public void initLocalization()
    {
        rootsNameText.updateText();
        meatNameText.updateText();
        potatoesNameText.updateText();
        mushroomsNameText.updateText();
        excrementNameText.updateText();
        wheatNameText.updateText();
        rootsNameGenitiveText.updateText();
        meatNameGenitiveText.updateText();
        potatoesNameGenitiveText.updateText();
        mushroomsNameGenitiveText.updateText();
        excrementNameGenitiveText.updateText();
        wheatNameGenitiveText.updateText();
    }

    /// <summary>
    /// Plain unweighted sum of the six counts.
    /// </summary>
    public float getAllSummed()
    {
        return rootsCount + meatCount + potatoesCount + mushroomsCount + excrementCount + wheatCount;
    }

    /// <summary>
    /// A negative value subtracts. The clamp runs after the sum, so taking 50 from 30 leaves 0, and
    /// adding 20 to 999990 stops at 1000000. The other five add methods follow the same rule.
    /// </summary>
    public void addRoots(float value)
    {
        rootsCount += value;
        rootsCount = Mathf.Clamp(rootsCount, 0, 1000000);
    }

    public void addMeat(float value)
    {
        meatCount += value;
        meatCount = Mathf.Clamp(meatCount, 0, 1000000);
    }

    public void addPotatoes(float value)
    {
        potatoesCount += value;
        potatoesCount = Mathf.Clamp(potatoesCount, 0, 1000000);
    }
    
    public void addMushrooms(float value)
    {
        mushroomsCount += value;
        mushroomsCount = Mathf.Clamp(mushroomsCount, 0, 1000000);
    }
    
    public void addExcrement(float value)
    {
        excrementCount += value;
        excrementCount = Mathf.Clamp(excrementCount, 0, 1000000);
    }
    
    public void addWheat(float value)
    {
        wheatCount += value;
        wheatCount = Mathf.Clamp(wheatCount, 0, 1000000);
    }
}
