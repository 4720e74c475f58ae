/*
 * Task asset type that adds nothing to BaseTaskToDo and keeps all of the base behaviour.
 */
using UnityEngine;
using ZalvaTor;

[CreateAssetMenu(menuName = "HellAssets/Data/ToDoTasks/InfoTaskToDo")]
public class InfoTaskToDo : BaseTaskToDo
{
}
