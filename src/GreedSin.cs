/*
 * Sin asset holding a production-loss fraction; its start hook applies nothing to the character.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Sins/GreedSin")]
public class GreedSin : Sin
{
    [Header("% of production loss")]
    public float percLoss = 0.1f;

    public override void effectOnStart(Character c)
    {
    }
}
