/*
 * Legend modifier part that adds a fixed amount of one resource each time its cycle-end hook runs;
 * the product argument is not read.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/LegendsModifiersParts/LegendAddResourceTortureCycle")]
public class LegendAddResourceTortureCycle : LegendModifierPart
{
    [SerializeField] ResourceType _Resource;
    [SerializeField] int _Value;

    public override void EffectOnCycleEnd(ConstructionProduct p)
    {
        GlobalDataContainer.It.resourcesControl.addResource(_Value, _Resource);
    }
}
