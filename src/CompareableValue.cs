/*
 * Holds a serializable threshold test: a ComparisonType operator and an integer that values are
 * compared against, plus a text form such as ">= 5" for display.
 */
using UnityEngine;

[System.Serializable]
public struct CompareableValue
{
    public ComparisonType type;
    public int value;

    public bool Evaluate(float val)
    {
        // The float is cast to int, which truncates toward zero, so 4.9 tested against "== 4"
        // returns true.
        return Evaluate((int)val);
    }

    public bool Evaluate(int val)
    {
        switch (type)
        {
            case ComparisonType.equal:
                return val == value;
            case ComparisonType.less:
                return val < value;
            case ComparisonType.lessOrEqual:
                return val <= value;
            case ComparisonType.more:
                return val > value;
            case ComparisonType.moreOrEqual:
                return val >= value;
        }

        // An operator outside the five handled cases makes every test false and its text null.
        return false;
    }

    public string ToString()
    {
        return ComparisonTypeToString(type) + " " + value;
    }

    public string ComparisonTypeToString(ComparisonType comparison)
    {
        switch (comparison)
        {
            case ComparisonType.equal:
                return "==";
            case ComparisonType.less:
                return "<";
            case ComparisonType.lessOrEqual:
                return "<=";
            case ComparisonType.more:
                return ">";
            case ComparisonType.moreOrEqual:
                return ">=";
        }

        return null;
    }
}
