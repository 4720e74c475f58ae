/*
 * Ordered list of map sprites that lets sprites be stored as list indices and looked up again.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Texture Container SO", menuName = "Settings/Texture Container SO")]
public class TexturesContainerSO : ScriptableObject
{
    [SerializeField] private List<Sprite> _allMapSprites = new();

    public int GetSpriteIndex(Sprite sprite)
    {
        // Null or unlisted sprites give -1; a sprite listed twice returns its first index.
        if (!sprite)
            return -1;
        for (int i = 0; i < _allMapSprites.Count; i++)
        {
            if (_allMapSprites[i] == sprite)
            {
                return i;
            }
        }
        return -1;
    }

    public Sprite GetSprityByIndex(int index)
    {
        // Out-of-range indices, including -1, give null.
        if (index < 0 || index >= _allMapSprites.Count)
        {
            return null;
        }

        return _allMapSprites[index];
    }
}
