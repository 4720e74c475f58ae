/*
 * Mirrors a StateController's first eight queued commands into eight task buttons on each fixed
 * update, hiding slots whose command is NONE. Clicking a button asks the controller to cancel at
 * that index.
 */
using UnityEngine;
using UnityEngine.UI;

public class TasksListUIControl : BaseObject
{

    public StateController currentController;

    public TaskElementUI[] elements;

    /// <summary>
    /// Indexed by the CommandType integer value, so the array order must follow the enum and cover
    /// every value shown.
    /// </summary>
    [Tooltip(" DEFAULT=0, WALK=1, DIG, BUILD, DESTROY,USE")]
    public Sprite[] taskSprites;



    public void setController(StateController control) {
        currentController = control;
    }

    public override void init()
    {
        base.init();
        // Requires elements to hold at least eight entries, and all of them start hidden.
        for (int i = 0; i < 8; i++) elements[i].setActive(false);

    }

    public override void onFixedUpdate(float fixedDelta)
    {
        base.onFixedUpdate(fixedDelta);

        setTasksVisuals();

    }

    public virtual void onTaskClick(int index) {
        if (currentController != null) currentController.tryCancelByMarks(index);
    }



    public virtual void setTasksVisuals() {

        // With no controller set, the buttons keep their last state.
        if (currentController != null){
            for(int i = 0; i < 8; i++)
            {
                CommandType cType = currentController.getCommandAt(i);
                if (cType != CommandType.NONE) {
                    elements[i].setActive(true);
                    elements[i].setTaskSprite(getSpriteForTask(cType));
                }
                else { elements[i].setActive(false); }
            }
        }
        
    }

    Sprite getSpriteForTask(CommandType type) {
        return taskSprites[(int)type];
    }


}
