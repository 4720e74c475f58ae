/*
 * Sprite construction whose working-state sprite is chosen at random from a list, with the base
 * visualSprite as fallback. updateVisualWithIndex instead returns a chosen entry by position.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[UnityEngine.CreateAssetMenu(menuName = "HellAssets/Data/Constructions/RandomSpriteSpriteConstruction")]
public class RandomSpriteSpriteConstruction : SpriteConstruction
{
    [SerializeField]
    private List<Sprite> randomVisualSprites = new List<Sprite>();
    public List<Sprite> RandomVisualSprites { get => randomVisualSprites; }
    public override Sprite getVisualSprite(ConstructionObject obj)
    {
        if (randomVisualSprites.Count <= 0)
            return base.getVisualSprite(obj);
        // The integer overload of Random.Range excludes the maximum, so three sprites give index
        // 0, 1 or 2.
        var selectIndex = Random.Range(0, randomVisualSprites.Count);
        // A null slot falls back to the base sprite instead of clearing the renderer.
        if (randomVisualSprites[selectIndex] == null)
            return base.getVisualSprite(obj);
        return randomVisualSprites[selectIndex];
    }
    public override Sprite updateVisualWithIndex(ConstructionObject obj, int index)
    {
        // Index must lie in 0..Count-1 or the list indexer throws. Null entries are returned as
        // they are, with no fallback.
        return randomVisualSprites[index];
    }
}
