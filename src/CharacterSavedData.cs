/*
 * A serializable record of a character that stores its parameters by asset name, plus flags for
 * legend and randomized status.
 */
using System;

[Serializable]
public class CharacterSavedData
{
    public string characterParameters;
    public bool wasRandomized;
    public bool isLegend;
    
    public CharacterSavedData(CharacterParameters characterParams, bool isLegend = false, bool randomized = false)
    {
        this.characterParameters = characterParams.name;
        this.wasRandomized = randomized;
        this.isLegend = isLegend;
    }
}
