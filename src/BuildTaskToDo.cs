/*
 * Task asset that succeeds while the construction manager reports a nonzero count for the chosen
 * construction's ID, and whose description fills the "<BuildID>" placeholder with that
 * construction asset's name.
 */
using UnityEngine;
using ZalvaTor;

[CreateAssetMenu(menuName = "HellAssets/Data/ToDoTasks/BuildTaskToDo")]
public class BuildTaskToDo : BaseTaskToDo
{
    public BaseConstruction constr;
    
    public override TaskResult isTaskFinished()
    {
        if (GlobalDataContainer.It.constrMgr.getConstructedCount(constr.constructionID, true) > 0)
        {
            return TaskResult.SUCCESS;
        }
        return TaskResult.WAITING;
    }

    //localization    
    public override string getTaskDesc()
    {
        DataLocalizationText dl = GlobalDataContainer.It.gameTexts.getByNameInCategory(taskDesc.Name, taskDesc.CatName);
        // A missing localization entry yields a fixed fallback message instead of null.
        if (dl == null)
            return "No task info for BuildTask";
        string a = dl.getText();
        a = a.Replace("<BuildID>", constr.name);
        return a;
    }
}
