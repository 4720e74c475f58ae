/*
 * Sprite-based progress bar: the fill is drawn by stretching a child bar transform along x, with
 * render order and overall size set from outside.
 */
using UnityEngine;

public class SimpleProgressBar : BaseComponentCacheBehaviour
{
    public Transform barTransform;

    public float currentStatus = 0;
    
    public SpriteRenderer r;

    protected SpriteRenderer spriteRendererCached;
    
    protected SpriteRenderer barSpriteRendererCached;

    private bool _spriteRenderersCached;

    protected virtual void Awake()
    {
        CacheSpriteRenderers();
    }
    
    /// <summary>
    /// Guarded so setRenderOrder works even when called before Awake; the lookups run only once.
    /// </summary>
    void CacheSpriteRenderers()
    {
        if(_spriteRenderersCached) return;
        _spriteRenderersCached = true;
        spriteRendererCached = GetComponent<SpriteRenderer>();
        barSpriteRendererCached = barTransform.GetComponentCached<SpriteRenderer>();
    }

    public void reset()
    {
        // Zeroes all axes, so the bar stays invisible until update restores a y scale of 1.
        barTransform.localScale = Vector3.zero;
        currentStatus = 0;
    }

    public void show()
    {
        SetActive(true);
    }

    public void hide()
    {
        SetActive(false);
    }

    public void setRenderOrder(int order)
    {
        CacheSpriteRenderers();
        spriteRendererCached.sortingOrder = order;
        // The bar sorts one step above the background so it draws on top.
        barSpriteRendererCached.sortingOrder = order + 1;
    }

    public void setBuildingSize(float size)
    {
        // Size is divided by 50, so a size of 100 doubles the bar and 25 halves it.
        var scale = size / 50;
        transformCached.localScale = new Vector3(scale, scale,1);
    }

    public void update(float newValue)
    {
        barTransform.localScale = new Vector3(newValue, 1, 1);
    }
}
