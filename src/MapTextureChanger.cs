/*
 * Swaps the foreground and background map sprites and saves them as indices into a texture
 * container, so a load can restore the same sprites.
 */
using UnityEngine;

public class MapTextureChanger : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _foregroundSR;
    [SerializeField] private SpriteRenderer _backgroungSR;

    [SerializeField] private TexturesContainerSO _mapTexturesSO;
    private UsedMapSprites _usedMapSprites;
    


    private void Awake()
    {
        // Only the first instance to wake is registered globally.
        if (GlobalDataContainer.It.MapTextureChanger == null)
        {
            GlobalDataContainer.It.MapTextureChanger = this;
        }
    }

    public void ChangeTextures(Sprite foregroundSprite, Sprite backgroundSprite)
    {
        _foregroundSR.sprite = foregroundSprite;
        _backgroungSR.sprite = backgroundSprite;
    }

    public UsedMapSprites Save()
    {
        // A sprite missing from the container saves as -1.
        return new UsedMapSprites
        {
            BackgroundIndex = _mapTexturesSO.GetSpriteIndex(_backgroungSR.sprite),
            ForegroundIndex = _mapTexturesSO.GetSpriteIndex(_foregroundSR.sprite)
        };
    }

    public void Load(UsedMapSprites texturesToLoad)
    {
        // A missing save entry leaves the current sprites unchanged.
        if (texturesToLoad == null)
        {
            return;
        }

        _usedMapSprites = texturesToLoad;
        // Sprites are applied a hundredth of a second later through LoadInvoke; an index outside
        // the container yields a null sprite.
        Invoke(nameof(LoadInvoke), 0.01f);
    }

    private void LoadInvoke()
    {
        _backgroungSR.sprite = _mapTexturesSO.GetSprityByIndex(_usedMapSprites.BackgroundIndex);
        _foregroundSR.sprite = _mapTexturesSO.GetSprityByIndex(_usedMapSprites.ForegroundIndex);
    }
}
