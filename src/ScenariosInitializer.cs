/*
 * Component that, in Awake, passes its two configured scenario lists to ScenarioConfig.
 */
using UnityEngine;

public class ScenariosInitializer : MonoBehaviour
{    
    [SerializeField] private ScenariosListConfig _List;
    [SerializeField] private ScenariosListConfig _MenuList;

    void Awake()
    {
        ScenarioConfig.SetList(_List, _MenuList);
    }
}
