/*
 * Task asset that succeeds once the shared actions listener has a building panel opening recorded
 * for one construction. With resetOnTaskStart, starting the task clears an earlier record for that
 * ID, so only openings after the start count. The description substitutes the construction name
 * for "<BuildID>".
 */
using UnityEngine;
using ZalvaTor;

[CreateAssetMenu(menuName = "HellAssets/Data/ToDoTasks/BuildingCardOpenToDo")]
public class BuildingCardOpenToDo : BaseTaskToDo
{
    public bool resetOnTaskStart = true;
    public BaseConstruction constr;

    public override void onTaskStart()
    {
        base.onTaskStart();
        if(resetOnTaskStart)
        {
            // removeByID drops only the first record with this ID, whatever role it was recorded
            // under.
            GlobalDataContainer.It.actionsStatusListen.removeByID(constr.constructionID);
        }        
    }

    public override TaskResult isTaskFinished()
    {
        if (GlobalDataContainer.It.actionsStatusListen.wasOpenedBuildingPanelFor(constr.constructionID))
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
            return "No task info for BuildingCardOpenTask";
        string a = dl.getText();
        a = a.Replace("<BuildID>", constr.name);
        return a;
    }
}
