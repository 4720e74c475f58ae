/*
 * Task asset that succeeds only when every construction in constr has a constructed count other
 * than zero. The first one still at zero keeps the task WAITING, and an empty array succeeds at
 * once.
 */
using ZalvaTor;

using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/ToDoTasks/GroupBuildTaskToDo")]
public class GroupBuildTaskToDo : BaseTaskToDo
{
    public BaseConstruction[] constr;

    public override TaskResult isTaskFinished()
    {
        foreach (BaseConstruction i in constr)
        {
            if (GlobalDataContainer.It.constrMgr.getConstructedCount(i.constructionID, true) == 0)
            {
                return TaskResult.WAITING;
            }
        }
        return TaskResult.SUCCESS;
    }

    public override string getTaskDesc()
    {
        DataLocalizationText r = GlobalDataContainer.It.gameTexts.getByNameInCategory(taskDesc.Name, taskDesc.CatName);
        if (r == null)
        {
            return "No task info for BuildTask";
        }
        return r.getText();
    }
}
