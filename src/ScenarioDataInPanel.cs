/*
 * Empty scenario-data asset type, created from the asset menu.
 */
using UnityEngine;



[CreateAssetMenu(menuName = "HellAssets/Data/Scenario/ScenarioDataInfoInPanel")]
public class ScenarioDataInPanel : ScriptableObject
{
   
}
