using System;
using UnityEngine;

/// <summary>
/// priority - [1 : ]. Can be derived to change between executing and returning 'true' between frames
/// </summary>
public class PriorityAction : BaseAction, IComparable<PriorityAction>
{
    public int priority = 1;

    public override bool act(StateController stateController)
    {
        return true;
    }

    /// <summary>
    /// This is virtual so subclasses can compute priority. CompareTo reads this method, not the
    /// field.
    /// </summary>
    public virtual int getPriority()
    {
        return priority;
    }

    /// <summary>
    /// Higher priority sorts first: priority 5 comes before 1, the reverse of ascending order.
    /// </summary>
    public int CompareTo(PriorityAction obj)
    {
        if (obj.getPriority() < getPriority())
            return -1;
        else if (obj.getPriority() > getPriority())
            return 1;
        return 0;
    }
}
