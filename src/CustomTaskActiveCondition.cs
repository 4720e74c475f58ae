/*
 * Base condition asset for custom to-do tasks: it is fulfilled by default, does nothing on init or
 * reset, and saves and restores only its conditionType.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/CustomToDoTasks/Conditions/CustomTaskActiveCondition")]
public class CustomTaskActiveCondition : ScriptableObject
{
    public enum ConditionType
    {
        DEFAULT = 0,
        TIME = 1
    }
    public virtual bool conditionFulfilled() { return true; }

    public ConditionType conditionType;

    public virtual void initCondition() {}

    public virtual void resetStateToInit() {}

    public virtual void setFromSave(CustomTaskConditionSave fromsave) {
        conditionType = fromsave.typeCondition;
    }
    /// <summary>
    /// The struct is passed by ref so subclasses can call base and then add their own fields to it.
    /// </summary>
    public virtual void setForSave(ref CustomTaskConditionSave forsave) {

        forsave.typeCondition = conditionType;
    }
}
