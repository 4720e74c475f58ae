/*
 * A condition that is fulfilled once a timer of timeToStart has run out. For a new game,
 * initCondition starts that timer. For a loaded game, initCondition does nothing, and setFromSave
 * restores the flag or starts a timer for the remaining time. The saved timer value is treated as
 * time already elapsed.
 */
using UnityEngine;

[CreateAssetMenu(menuName ="HellAssets/Data/CustomToDoTasks/Conditions/TimeTaskActiveCondition")]
public class TimeTaskActiveCondition : CustomTaskActiveCondition
{
    public float timeToStart;
    bool fulfilled;
    QuickTimeEvent e;
    float usedBeforeLoad;

    public override bool conditionFulfilled()
    {
        return fulfilled;
    }

    public void onTimerEnd() {
        fulfilled = true;
    }

    public override void initCondition()
    {
        // Does nothing when a save was loaded, so that it does not override the state restored by
        // setFromSave.
        if (!GlobalDataContainer.It.mainSettings.loadedGame)
        {
            base.initCondition();
            fulfilled = false;
            usedBeforeLoad = 0;
            e = new QuickTimeEvent(1, timeToStart, onTimerEnd);
            GlobalDataContainer.It.qteController.addAndStartQTEvent(e);
        }
    }

    public override void setForSave(ref CustomTaskConditionSave forsave)
    {
        base.setForSave(ref forsave);
        if (fulfilled)
        {
            forsave.fulfilled = true;
            forsave.timer = 0;
        }
        else {
            forsave.fulfilled = false;
            // Adds the time recorded before the last load to the current timer's value. e must
            // exist here; it is set by initCondition or setFromSave.
            forsave.timer = usedBeforeLoad + e.getTimer();
        }
    }

    public override void setFromSave(CustomTaskConditionSave fromsave)
    {
        base.setFromSave(fromsave);
        if (fromsave.fulfilled)
        {
            fulfilled = true;
        }
        else {
            fulfilled = false;
            usedBeforeLoad = fromsave.timer;
            // For example, with timeToStart 60 and 20 saved, a 40 timer starts and usedBeforeLoad
            // keeps the 20 for the next save.
            e = new QuickTimeEvent(1, timeToStart-fromsave.timer, onTimerEnd);
            GlobalDataContainer.It.qteController.addAndStartQTEvent(e);
        }
    }
}
