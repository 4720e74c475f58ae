/*
 * An asset that holds an ordered array of CustomTask assets.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/CustomToDoTasks/CustomTasksData")]
public class CustomTasksData : ScriptableObject
{
    public CustomTask[] tasks;
}
