/*
 * Legend modifier part that, once per cycle, raises a random trait of the nearest other character
 * who still has a trait below the maximum from main settings. The update hook times the cycle, and
 * findClosestCharacterWithTraitBelowMax picks the target. getAvailableTraitIndexes then lists that
 * character's slots under the maximum, and one of them is picked at random and raised by
 * valueToAdd.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/LegendsModifiersParts/LegendAddTraitValuePerCycle")]
public class LegendAddTraitValuePerCycle : LegendModifierPart
{
    [SerializeField] private float cycleTimeSeconds = 1f;
    [SerializeField] private int valueToAdd;
    [SerializeField] private bool addRandom = true;
    
    [Header("Options")]
    [SerializeField] private bool countMaxIndexes;

    private float timer;

    public override void EffectOnUpdateLone(float deltaTime, Character ch)
    {
        if (timer >= cycleTimeSeconds)
        {
            var chars = GlobalDataContainer.It.charsMgr.characters;
            var closestChar = findClosestCharacterWithTraitBelowMax(ch, chars);
            // Returning here skips both the reset and the timer increment, so the search repeats
            // on every later call until a target exists.
            if (closestChar == null)
                return;
            
            // The target passed the same below-maximum test, so this list holds at least one index
            // and the random pick never sees an empty list.
            var availableIndexes = getAvailableTraitIndexes(closestChar);
            var randIndex = getRandomIndexFromList(availableIndexes);
            increaseCharacterTraitBy(closestChar, randIndex, valueToAdd);

            timer = 0f;
        }

        timer += deltaTime;
    }

    private List<int> getAvailableTraitIndexes(Character ch)
    {
        List<int> indexes = new List<int>();
        for (int i = 0; i < ch.characterTraits.traitsValue.Length; i++)
        {
            if (ch.characterTraits.traitsValue[i] < GlobalDataContainer.It.mainSettings.maxTraitValue)
                indexes.Add(i);
        }

        return indexes;
    }

    private int getRandomIndexFromList(List<int> items)
    {
        return items[Random.Range(0, items.Count)];
    }

    private void increaseCharacterTraitBy(Character character, int traitSlot, int value)
    {
        var curVal = character.characterTraits.traitsValue[traitSlot];
        // The sum is not capped here: a value of 9 with valueToAdd 3 is passed on as 12.
        character.characterTraits.changeTraitValue(traitSlot, curVal + value);
    }

    private Character findClosestCharacterWithTraitBelowMax(Character selfChar, List<Character> chars)
    {
        var selfPos = new Vector2(selfChar.MapPositionX, selfChar.MapPositionY);
        var closetDist = float.MaxValue;
        Character closestchar = null;
        
        for (int i = 0; i < chars.Count; i++)
        {
            var charPos = new Vector2(chars[i].MapPositionX, chars[i].MapPositionY);
            // Squared distance keeps the same ordering as true distance without a square root. The
            // strict less-than keeps the first of several equally close characters.
            var dist = (selfPos - charPos).sqrMagnitude;
            if (selfChar != chars[i] && checkACharactersAnyTraitPositive(chars[i]) && dist < closetDist)
            {
                closetDist = dist;
                closestchar = chars[i];
            }
        }

        return closestchar;
    }

    private bool checkACharactersAnyTraitPositive(Character ch)
    {
        bool result = false;
        
        for (int i = 0; i < ch.characterTraits.traitsValue.Length; i++)
        {
            if (ch.characterTraits.traitsValue[i] < GlobalDataContainer.It.mainSettings.maxTraitValue)
                return true;
        }

        return result;
    }
}
