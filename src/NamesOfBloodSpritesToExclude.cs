/*
 * Serialized list of name fragments that BloodToggle looks for in lowercased sprite names.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Containers/BloodNamesToExclude")]
public class NamesOfBloodSpritesToExclude : ScriptableObject
{
    public List<string> Names => names;

    [SerializeField]
    private List<string> names = new List<string>();
}
