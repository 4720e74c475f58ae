/*
 * Task asset that succeeds once any building panel of the chosen role has been recorded as opened,
 * whatever its open count. When resetTypesOnTaskStart is set, starting the task deletes every
 * record of that role first, so earlier openings no longer satisfy it.
 */
using UnityEngine;
using ZalvaTor;

[CreateAssetMenu(menuName = "HellAssets/Data/ToDoTasks/BuildingCardTypeOpenToDo")]
public class BuildingCardTypeOpenToDo : BaseTaskToDo
{
    public bool resetTypesOnTaskStart = true;
    public BaseConstruction.BuildingRole buildingType;

    public override void onTaskStart()
    {
        base.onTaskStart();
        if (resetTypesOnTaskStart)
        {
            GlobalDataContainer.It.actionsStatusListen.removeType(buildingType);
        }
    }

    public override TaskResult isTaskFinished()
    {
        if (GlobalDataContainer.It.actionsStatusListen.wasOpenedBuildingPanelForType(buildingType))
        {
            return TaskResult.SUCCESS;
        }
        return TaskResult.WAITING;
    }

    //localization    
    public override string getTaskDesc()
    {
        DataLocalizationText dl = GlobalDataContainer.It.gameTexts.getByNameInCategory(taskDesc.Name, taskDesc.CatName);
        if (dl == null)
            return "No task info for BuildingCardTypeOpenTask";
        // No placeholder is replaced here, unlike the single-building variant.
        string a = dl.getText();        
        return a;
    }
}
