/*
 * Every _TimeToRun seconds, gives a copy of a configured modifier to a few randomly chosen
 * characters near the owner that have a required sub-trait. _Time starts at 0, so the first update
 * after the asset loads already runs a pass.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/BatoryLegendModifier")]
public class BatoryLegendModifier : LegendModifier
{
    [SerializeField]
    private float _TimeToRun;

    [SerializeField]
    private CharacterModifier _Modifier;

    [SerializeField]
    private CharacterSubTrait _RequiredTrait;

    private float _Time = 0;

    public override void onUpdate(float deltaTime, Character ch)
    {
        _Time -= deltaTime;
        if (_Time <= 0)
        {
            _Time = _TimeToRun;
            var chPos = new Vector2(ch.MapPositionX, ch.MapPositionY);
            var characters = GlobalDataContainer.It.charsMgr.characters;
            System.Collections.Generic.List<Character> characterCandidates = new System.Collections.Generic.List<Character>();
            foreach (var chtr in characters)
            {
                // A candidate must be out of limbo, must not be the owner, and must have the
                // required sub-trait, where hasTrait returning -1 counts as absent.
                if (!chtr.IsInLimbo && chtr != ch && chtr.characterTraits.hasTrait(_RequiredTrait) != -1)
                {
                    var chtrpos = new Vector2(chtr.MapPositionX, chtr.MapPositionY);
                    // Squared distances are compared to avoid a square root. With auraRange 5, a
                    // character 4 cells away qualifies (16 < 25).
                    if ((chPos - chtrpos).sqrMagnitude < auraRange * auraRange)
                    {
                        characterCandidates.Add(chtr);
                    }
                }
            }
            // Picks characters.Count / 10 + 1 targets, clamped to at most 10. For example, 25
            // characters give 3 picks and 200 give 10. Removing each pick from the list keeps a
            // character from being chosen twice.
            for (int i = Mathf.Clamp(characters.Count / 10 + 1, 1, 10); i > 0 && characterCandidates.Count > 0; i--)
            {
                var target = characterCandidates[UnityEngine.Random.Range(0, characterCandidates.Count)];
                target.modifiers.addModifier(_Modifier);
                characterCandidates.Remove(target);
            }
        }
    }
}
