/*
 * Latches to fulfilled once a special-object event reports the watched type in vec3Param.x with
 * vec3Param.y equal to 1. initCondition subscribes to that event and clears the flag only for a
 * new game; a loaded game keeps the flag that setFromSave restored. Only resetStateToInit clears
 * it afterwards.
 */
using UnityEngine;

using ZalvaTor.HellArchitect.Map.Types;

[CreateAssetMenu(menuName = "HellAssets/Data/CustomToDoTasks/Conditions/SpecialObjectActiveCondition")]
public class SpecialObjectActiveCondition : CustomTaskActiveCondition
{
    public MapSpecialObjectData.SpecialType typeToCheck;
    public GameEvent onSpecialObjectChangeState;
    bool isFullfiled = false;

    public override bool conditionFulfilled()
    {
        return isFullfiled;
    }

    public void onEvent(EventParams p)
    {
        // x is truncated to int before the type compare, so 3.0 matches type 3.
        if ((int)p.vec3Param.x == (int)typeToCheck && p.vec3Param.y == 1)
        {
            isFullfiled = true;
        }
    }

    public override void resetStateToInit()
    {
        base.resetStateToInit();
        isFullfiled = false;
    }

    public override void initCondition()
    {
        onSpecialObjectChangeState.addInternalListener(onEvent);

        if(!GlobalDataContainer.It.mainSettings.loadedGame)
        {
            base.initCondition();
            isFullfiled = false;

        }
    }

    public override void setForSave(ref CustomTaskConditionSave forsave)
    {
        base.setForSave(ref forsave);
        forsave.fulfilled = isFullfiled;
    }
    public override void setFromSave(CustomTaskConditionSave fromsave)
    {
        base.setFromSave(fromsave);
        isFullfiled = fromsave.fulfilled;
    }
}
