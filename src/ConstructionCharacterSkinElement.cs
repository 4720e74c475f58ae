/*
 * Tints each listed sprite renderer with the skin color of the given character parameters. Nothing
 * changes when the parameters or the array are null.
 */
using UnityEngine;

public class ConstructionCharacterSkinElement : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer[] _Renderers;
    public void SetCharacterParams(CharacterParameters charParams)
    {
        if (charParams != null && _Renderers != null)
        {
            for (int i = 0; i < _Renderers.Length; i++)
            {
                _Renderers[i].color = charParams.skinColor;
            }
        }
    }
}
