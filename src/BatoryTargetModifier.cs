/*
 * Temporary modifier that, for _MaxTime seconds, adds suffering to the global resources and shifts
 * the carrier's four needs at whole-second steps, then asks to be removed.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/BatoryTargetModifier")]
public class BatoryTargetModifier : CharacterModifier
{
    [SerializeField]
    private float _MaxTime;
    

    [SerializeField]
    private float _SufferingValue;

    [SerializeField]
    private float _EvacuationNeedChange;
    [SerializeField]
    private float _HungerNeedChange;
    [SerializeField]
    private float _ThirstNeedChange;
    [SerializeField]
    private float _TirednessNeedChange;

    private float _Time = 0;
    private int _Sec = 0;

    public override void onModifierEnable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        _Time = _MaxTime;
    }

    public override void onModifierUpdate(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, float delta)
    {
        _Time -= delta;
        var oldSec = _Sec;
        // Truncation makes the block run whenever the whole-second part of the remaining time
        // changes. With _MaxTime 3.5 and _Sec at 0, it runs on the first update (3) and as the
        // time drops below 3, 2 and 1, four times in all.
        var timeInSec = (int)_Time;
        if (oldSec != timeInSec)
        {
            GlobalDataContainer.It.resourcesControl.addResource(_SufferingValue, ResourceType.SUFFERING);
            ch.character.needsControl.updateNeed(_EvacuationNeedChange, CharacterNeedType.EVACUATION);
            ch.character.needsControl.updateNeed(_HungerNeedChange, CharacterNeedType.HUNGER);
            ch.character.needsControl.updateNeed(_ThirstNeedChange, CharacterNeedType.THIRST);
            ch.character.needsControl.updateNeed(_TirednessNeedChange, CharacterNeedType.TIREDNESS);
            _Sec = timeInSec;
        }

        if (_Time <= 0)
        {
            // _Time is not reset here; onModifierEnable restores it to _MaxTime the next time the
            // modifier is enabled.
            ch.character.modifiers.addToRemove(this);
        }
    }
}
