using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/CezarLegendModifier")]
public class CezarLegendModifier : LegendModifier
{
    [SerializeField]
    private float _TimeToRun;

    [SerializeField]
    private CharacterModifier _ModifierToAdd;

    private float _Time = 0;

    //Global check: no more than one Cezar's target should be on the map at the same time.
    public static bool AnySimWithCezarTarget = false;

    public override void onUpdate(float deltaTime, Character ch)
    {
        // The timer is frozen while the flag is set, so a new target comes only after something
        // clears it.
        if (AnySimWithCezarTarget) return; //Multi-Cezar patch. can't spawn a target if there's anyone with cezar's modifier on map.
        _Time -= deltaTime;
        if (_Time <= 0)
        {
            var characters = GlobalDataContainer.It.charsMgr.characters;
            List<Character> characterCandidates = new List<Character>();
            foreach (var chtr in characters)
            {
                if (!chtr.IsInLimbo && chtr != ch)
                {
                    characterCandidates.Add(chtr);
                }
            }
            if (characterCandidates.Count > 0)
            {
                var target = characterCandidates[UnityEngine.Random.Range(0, characterCandidates.Count)];
                target.modifiers.addModifier(_ModifierToAdd);
                AnySimWithCezarTarget = true; //Multi-Cezar patch
            }
            // The timer resets even when no candidate was found, so the next attempt waits a full
            // period.
            _Time = _TimeToRun;
        }
    }
}
