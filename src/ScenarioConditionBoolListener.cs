/*
 * Scenario condition bound to a shared BoolVariable asset: it passes when the variable holds the
 * wanted value. With _resetAfterUse, a passing check writes the opposite value back, so each time
 * the variable is set it satisfies one check.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition Bool Listener", menuName = "Scenario/Condition/Bool Listener")]
public class ScenarioConditionBoolListener : ScenarioCondition
{
    public BoolVariable _boolVariable;
    [Tooltip("If plugged variable is true, we will allow this condition to pass. Otherwise we allow on false to pass")]
    public bool _passOnTrue;
    /// <summary>
    /// When set, a passing check flips the variable, so later checks fail until something sets it
    /// again.
    /// </summary>
    public bool _resetAfterUse;

    public override string GetElementDescription()
    {
        string result = "";
        // Unity's implicit bool on the asset reference catches both null and destroyed references.
        if (!_boolVariable)
        {
            result = string.Format("Pleae plug in Bool Variable SO");
            return result;
        }

        result = string.Format("Will allow this condition to pass, if " + _boolVariable.name + " is set to ");
        if (_passOnTrue)
        {
            result += string.Format("true.");
        }
        else
        {
            result += string.Format("false.");
        }

        return result;        
    }

    public override string GetProgress()
    {
        return "";
    }

    public override bool IsCompleted()
    {
        bool res = CalculateResult();

        // In true mode a passing check clears the variable; a failed check never writes in either
        // mode.
        if(res && _passOnTrue && _resetAfterUse)
        {
            _boolVariable.Value = false;
        }

        // In false mode the variable is set back to true only when the check passed.
        if(res && !_passOnTrue && _resetAfterUse)
        {
            _boolVariable.Value = true;
        }

        return res;
    }

    private bool CalculateResult()
    {        
        if(_passOnTrue)        
            return _boolVariable.Value;        
        else
            return !_boolVariable.Value;
    }
}
