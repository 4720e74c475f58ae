/*
 * On entry, instantiates a prefab at a configured position with no rotation, then invokes the
 * OnPrefabSpawned UnityEvent. It completes at once.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "Action Spawn Prefab", menuName = "Scenario/Action/Spawn Prefab")]
public class ScenarioAction_SpawnPrefab : ScenarioAction
{
    public GameObject PrefabToSpawn;
    public Vector3 PositionToSpawn = Vector3.zero;
    [Tooltip("Can be used to scale a prefab on spawn")]
    public Vector3 ScaleToSpawn = new Vector3(1, 1, 1);

    /// <summary>
    /// The event is initialised inline, so a newly created asset starts with a non-null event. It
    /// is invoked after Instantiate, so handlers run once the object exists.
    /// </summary>
    public UnityEvent OnPrefabSpawned = new UnityEvent();
    public override string GetElementDescription()
    {
        if(!PrefabToSpawn)
        {
            return string.Format("Please plug in prefab, that you would like to spawn into scene");
        }

        return string.Format(string.Format("Will spawn {0} into scene at {1} position.",PrefabToSpawn.name, PositionToSpawn));
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
         Instantiate(PrefabToSpawn, PositionToSpawn, Quaternion.identity);
        OnPrefabSpawned?.Invoke();
    }

    public override bool IsCompleted()
    {
        return true;
    }

   
}
