/*
 * Drives a single SpriteRenderer. Awake shows the first sprite of layersSprites, applies
 * spriteColor and fetches the main camera. Later calls change the sprite, color, position, sort
 * order and visibility. When UseOutlineColor is set, the global outline color replaces the
 * rendered color. When updateScaleByCamerSize is set, each frame scales the object uniformly by
 * the camera's orthographic size divided by half its zoom offset range.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class VisualHelper : BaseComponentCacheBehaviour
{
    public Color spriteColor = Color.white;

    private SpriteRenderer spriteRender;
    public Sprite[] layersSprites;

    public bool UseOutlineColor;

    private SimpleCamera2D mainCamera;
    
    [SerializeField] private bool updateScaleByCamerSize = false;
    
    protected virtual void Awake()
    {
        spriteRender = GetComponent<SpriteRenderer>();
        switchSpriteLayer();
        spriteRender.color = spriteColor;
        mainCamera = GlobalDataContainer.It.camsMgr.getMainCamera();
    }

    private void Update()
    {
        if (updateScaleByCamerSize)
        {
            // Example: zoom offsets of 2 and 10 give 4, so an orthographic size of 8 scales the
            // object by 2. A zero range falls back to 1, which avoids dividing by zero.
            var minMaxCoef = (mainCamera.settingsCamera.maxZoomOffset -
                              mainCamera.settingsCamera.minZoomOffset) / 2;
            if (minMaxCoef == 0)
            {
                minMaxCoef = 1;
            }
            var scaleCoef = mainCamera.usedCamera.orthographicSize / minMaxCoef;
            
            transform.localScale = new Vector3(1 * scaleCoef, 1 * scaleCoef, 1 * scaleCoef);
        }
    }

    public void setColor(Color c)
    {
        // spriteColor keeps the color passed in even when the outline color overrides what is
        // drawn.
        spriteColor = c;
        spriteRender.color = c;
        
        if (UseOutlineColor)
        {
            spriteRender.color = GlobalDataContainer.It.OutlineColor;
        }
    }

    public virtual void switchSpriteLayer(int layer = 0)
    {
        if (layersSprites != null)
        {
            // layer must be a valid index: an empty, non-null array throws
            // IndexOutOfRangeException, even during Awake. A null array skips the change.
            spriteRender.sprite = layersSprites[layer];
            if (UseOutlineColor)
            {
                spriteRender.color = GlobalDataContainer.It.OutlineColor;
            }
        }
    }

    public virtual void setPosition(Vector2 pos)
    {
        // z is forced to 0.
        transformCached.position = new Vector3(pos.x, pos.y, 0);
    }

    public virtual void setSortOrder(int order)
    {
        spriteRender.sortingOrder = order;
    }
    
    public virtual void setVisible(bool visible)
    {
        if (visible)
        {
            spriteRender.enabled = true;
        }
        else
        {
            spriteRender.enabled = false;
        }
    }
}
