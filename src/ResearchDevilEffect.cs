/*
 * On start, a research devil adds AddToMultiplierValue to the global research controller's devils
 * multiplier, and on end it subtracts the same amount, so a paired call cancels out. As a
 * full-range effect, its overlay range reports 100000.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Devils/DevilsEffects/ResearchDevilEffect")]
public class ResearchDevilEffect : DevilEffect
{
    [SerializeField] float AddToMultiplierValue;

    public override Type EffectType => Type.Research;

    protected override float OverlayRange => 0;
    public override bool FullRange => true;

    public override void StartEffect(DevilObject devil)
    {
        GlobalDataContainer.It.researchController.devilsMultiplier += AddToMultiplierValue;
    }

    public override void EndEffect(DevilObject devil)
    {
        GlobalDataContainer.It.researchController.devilsMultiplier -= AddToMultiplierValue;
    }
}
