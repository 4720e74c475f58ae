/*
 * Construction asset drawn with one SpriteRenderer. Each state override first runs the base
 * behaviour, then sets the sorting order and calls a virtual getter for that stage's sprite, so
 * subclasses can change the sprite choice by overriding the getters alone. The prepare state adds
 * the renderer and later states look it up, skipping the update when none is found, so
 * setOnPrepareForBuildState has to run first.
 */
using UnityEngine;

[UnityEngine.CreateAssetMenu(menuName = "HellAssets/Data/Constructions/SpriteConstruction")]
public class SpriteConstruction : BaseConstruction
{

    [Header("Sprite Selector")]
    public DynamicConstructionSprite spriteSelector;

    [Header("Rendering info")]
    public Sprite prepareSprite;

    public Sprite constructionSprite;
    public Sprite visualSprite;
    public Sprite destroyingSprite;
    public Sprite destroyedSprite;

    /// <summary>
    /// Each default getter ignores obj and returns the matching serialized field; obj is passed so
    /// that overrides can choose per instance.
    /// </summary>
    public virtual Sprite getVisualSprite(ConstructionObject obj)
    {
        return visualSprite;
    }

    public virtual Sprite getPrepareSprite(ConstructionObject obj)
    {
        return prepareSprite;
    }

    public virtual Sprite getConstructionSprite(ConstructionObject obj)
    {
        return constructionSprite;
    }

    public virtual Sprite getDestroyingSprite(ConstructionObject obj)
    {
        return destroyingSprite;
    }

    public virtual Sprite getDestroyedSprite(ConstructionObject obj)
    {
        return destroyedSprite;
    }

    public override bool isSpriteBased()
    {
        return true;
    }

    public override void setOnPrepareForBuildState(ConstructionObject obj)
    {
        base.setOnPrepareForBuildState(obj);

        // Only this state adds the renderer; every later state reads the renderer added here.
        SpriteRenderer render = obj.gameObjectCached.AddComponent<SpriteRenderer>();
        if (render != null)
        {
            render.sortingOrder = renderLayer;
            render.sprite = getPrepareSprite(obj);
        }
    }
    public override void setOnConstructionState(ConstructionObject obj)
    {
        base.setOnConstructionState(obj);

        SpriteRenderer render = obj.gameObjectCached.GetComponentCached<SpriteRenderer>();
        if (render != null)
        {
            // -1 means no construction-specific layer: with renderLayer 5, a value of -1 gives 5
            // and a value of 8 gives 8.
            render.sortingOrder = renderLayer_construction != -1 ? renderLayer_construction : renderLayer;
            render.sprite = getConstructionSprite(obj);
        }
    }
    public override void setOnWorkingState(ConstructionObject obj)
    {
        base.setOnWorkingState(obj);

        SpriteRenderer render = obj.gameObjectCached.GetComponentCached<SpriteRenderer>();
        if (render != null)
        {
            // Resets the order to renderLayer, undoing any construction or deconstruction layer
            // set earlier.
            render.sortingOrder = renderLayer;
            render.sprite = getVisualSprite(obj);
        }
    }
    public override void setOnDestroyingState(ConstructionObject obj)
    {
        base.setOnDestroyingState(obj);

        SpriteRenderer render = obj.gameObjectCached.GetComponentCached<SpriteRenderer>();
        if (render != null)
        {
            // Uses the same -1 fallback to renderLayer as the construction state.
            render.sortingOrder = renderLayer_deconstruct != -1 ? renderLayer_deconstruct : renderLayer;
            render.sprite = getDestroyingSprite(obj);
        }
    }
    public override void setOnDestroyedState(ConstructionObject obj)
    {
        base.setOnDestroyedState(obj);

        SpriteRenderer render = obj.gameObjectCached.GetComponentCached<SpriteRenderer>();
        // The sorting order is left as set by the destroying state.
        if (render != null)
        {
            render.sprite = getDestroyedSprite(obj);
        }
    }
    /// <summary>
    /// Reapplies only the sprite that matches the object's current status and never changes the
    /// sorting order. A status not listed leaves the current sprite in place.
    /// </summary>
    public override void updateVisual(ConstructionObject obj)
    {
        SpriteRenderer render = obj.gameObjectCached.GetComponentCached<SpriteRenderer>();
        if (render != null)
        {
            if (obj.status == ConstructionObject.ConstructionStatus.CONSTRUCTING)
            {
                render.sprite = getConstructionSprite(obj);
            }
            else if (obj.status == ConstructionObject.ConstructionStatus.DESTROYED)
            {
                render.sprite = getDestroyedSprite(obj);
            }
            else if (obj.status == ConstructionObject.ConstructionStatus.DESTROYING)
            {
                render.sprite = getDestroyingSprite(obj);
            }
            else if (obj.status == ConstructionObject.ConstructionStatus.PREPARE)
            {
                render.sprite = getPrepareSprite(obj);
            }
            else if (obj.status == ConstructionObject.ConstructionStatus.WORKING)
            {
                render.sprite = getVisualSprite(obj);
            }
        }
    }
}
