/*
 * Holds one character need's current value and a stack of multipliers, and hands value changes and
 * state checks to its CharacterNeed definition. updateNeed multiplies all five stored multipliers
 * with the caller's difficulty factor before the definition advances the value over time.
 * addNeedValue scales a one-off change by a smaller set that leaves out the modifier and sin
 * multipliers. GetFeederRatio gives the value as a fraction of the need's maximum to the sanity
 * system through ISanityFeeder.
 */
using ZalvaTor.HellArchitect.Characters;

public class CharacterNeedObject : UnityEngine.MonoBehaviour, ISanityFeeder
{
    public CharacterNeed need;
    
    public float currentNeedValue;

    public float currentNeedMultiplier = 1f;
    public float currentNeedMultiplier_Modifier = 1f;

    public float currentNeedMultiplier_Constructions = 1f;

    public float NeedMultiplierLegend = 1f;
    public float NeedMultiplierSin = 1f;

    public void updateNeed(float delta, float difficultyAndActionMult)
    {
        // Example: base 1, modifier 1.5, constructions 0.8, legend 1, sin 1 and difficulty 2 give
        // 1 × 1.5 × 0.8 × 1 × 1 × 2 = 2.4.
        float multiplier = this.currentNeedMultiplier * this.currentNeedMultiplier_Modifier * currentNeedMultiplier_Constructions * NeedMultiplierLegend * NeedMultiplierSin * difficultyAndActionMult;
        currentNeedValue = need.updateNeedValue(currentNeedValue, multiplier);
    }

    public void addNeedValue(float valueAdd)
    {
        // The modifier and sin multipliers are left out here, so they only scale the drift in
        // updateNeed. Example: valueAdd 10 with base 1, constructions 0.5 and legend 1 passes 5 to
        // tryChange.
        currentNeedValue = need.tryChange(currentNeedValue, valueAdd * currentNeedMultiplier * currentNeedMultiplier_Constructions * NeedMultiplierLegend);
    }

    public bool isInCriticalState()
    {
        return need.isInCriticalState(currentNeedValue);
    }

    public bool isInBadState()
    {
        return need.isInBadState(currentNeedValue);
    }

    public bool isInContentStatus()
    {
        return need.isInContentState(currentNeedValue); ;
    }

    public bool isInQuiteGoodStatus()
    {
        return need.isInQuiteGoodState(currentNeedValue); ;
    }

    public bool isInAcceptableStatus()
    {
        return need.isInAcceptableState(currentNeedValue); ;
    }

    public float getSufferingValue()
    {
        return need.getNeedSuffering(currentNeedValue); ;
    }

    /// <summary>
    /// Turns the critical check into 1 or 0.
    /// </summary>
    public int getCriticalStateStatus()
    {
        if (isInCriticalState())
        {
            return 1;
        }

        return 0;
    }

    public string getNeedStringInfo()
    {
        return need.getStringInfo(currentNeedValue);
    }

    public float GetFeederRatio()
    {
        // Example: a value of 30 with maxValue 100 gives 0.3.
        return currentNeedValue / need.maxValue;
    }
}
