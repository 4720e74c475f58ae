/*
 * Legend modifier part that grants one random resource from a configured list each time its timer
 * reaches the cycle length. The timer is a field of the asset, so every call on this instance
 * advances the same count.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/LegendsModifiersParts/LegendAddRandomResource")]
public class LegendAddRandomResource : LegendModifierPart
{
    [SerializeField][Tooltip("Czas cyllu po którym otrzymujemy zasób w sekundach")] private float cycleTimeInSeconds = 1f;
    [SerializeField][Tooltip("Ilość surowców zasób do dodania co cykl")] private float resourceToAdd;
    [SerializeField][Tooltip("Lista surowców brana pod uwagę przy dodawaniu")] List<ResourceType> resources = new List<ResourceType>();
    float timer;
    
    public override void EffectOnUpdateLone(float deltaTime, Character ch)
    {
        // The check runs before deltaTime is added. With a 1 s cycle and 0.25 s frames, the grant
        // happens on the fifth call, once the timer has reached 1.
        if (timer >= cycleTimeInSeconds)
        {
            var resource = getRandomResource();
            GlobalDataContainer.It.resourcesControl.addResource(resourceToAdd, resource);
            timer = 0;
        }

        timer += deltaTime;
    }

    ResourceType getRandomResource()
    {
        // An empty list yields NONE, and that value is still passed to addResource.
        if (resources.Count <= 0)
            return ResourceType.NONE;
        
        var index = Random.Range(0, resources.Count);
        return resources[index];
    }
}
