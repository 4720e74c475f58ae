/*
 * An asset holding one pattern string and a list of values. The pattern can be read and set
 * through PatternToReplace, and ValuesToPutIn returns the list itself, so callers can change it.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Settings/SwapPattern")]
public class SwapTextPlaceholderSO : ScriptableObject
{
    public List<string> ValuesToPutIn => valuesToPutIn;
    [SerializeField] string patternToReplace;
    [SerializeField] List<string> valuesToPutIn = new List<string>();

    public string PatternToReplace
    {
        get => patternToReplace;
        set => patternToReplace = value;
    }
}
