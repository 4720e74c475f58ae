/*
 * Holds the look of a main map layer as an editor-made asset. It keeps the main sprite with its
 * tile, draw and mask settings, plus the sprites used for cutting blocks.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "HellAssets/Data/BaseLayerData")]
public class BaseLayerData : ScriptableObject
{
    [SerializeField]
    public MapDataInfo mapInfo;

    [Header("Visual main map"), SerializeField]
    public Sprite sprite;
    public SpriteTileMode tileMode;
    public SpriteDrawMode drawMode;
    public SpriteMaskInteraction maskInteraction;

    /// <summary>
    /// Visual for cutting block
    /// </summary>
    [Header("Visual cutting blocks"), SerializeField]
    public Sprite[] cuttingSpriteClean;

    /// <summary>
    /// Only a ground type whose getType() returns 0 gets a sprite, the first clean cutter sprite.
    /// Every other type yields null, so callers must handle null. Subclasses can override this to
    /// add more types.
    /// </summary>
    public virtual Sprite getCutterSpriteOfType(GroundType type_)
    {
        if(type_.getType() == 0)
        {
            return cuttingSpriteClean[0];
        }

        return null;
    }

}
