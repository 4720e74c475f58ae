/*
 * Asset that scatters sprites over a map. randomizePositions rebuilds randomizedPositions with the
 * forced elements first, then fills the remaining slots with random sprites at rounded positions
 * inside the map's grid extent. Each new element is kept away from every earlier element by
 * minDistanceRange times that earlier element's scale. addedElements counts the entries that have
 * been filled.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/MapRandomSpriteGroup")]
[Serializable]
public class MapRandomSpriteGroup : ScriptableObject
{
    public int renderOrder = -30;
    public float minDistanceRange = 1f;

    public MapDataInfo usedMap;
    public Sprite[] usedSprites;
    public int numberOfElements;
    public float minScale = 1f;
    public float maxScale = 3f;

    public int addedElements = 0;
    public SpriteGroupElement[] forcePositions;
    public SpriteGroupElement[] randomizedPositions;

    [Serializable]
    public class  SpriteGroupElement
    {
        public Sprite spr;
        public Vector2 pos;
        public int renderOrder = -20;
        public float scale = 1f;
    }

    public void randomizePositions()
    {
        var length = 0;
        addedElements = 0;
        // numberOfElements must be at least forcePositions.Length, because the forced entries are
        // placed into this array first.
        randomizedPositions = new SpriteGroupElement[numberOfElements];

        for (int i = 0; i < forcePositions.Length; i++)
        {
            randomizedPositions[i] = forcePositions[i];
            addedElements++;
        }

        for (int i = forcePositions.Length; i < numberOfElements; i++)
        {
            // These placeholders keep unfilled slots at the origin with no sprite if placement
            // stops early.
            randomizedPositions[i] = new SpriteGroupElement();
        }

        length = forcePositions.Length;
        var pos = new Vector2(0f, 0f);
        var map = usedMap.map;
        for (int i = forcePositions.Length; i < numberOfElements; i++)
        {
            var founded = false;
            var tries = 0;

            while (!founded)
            {
                // The extent is columnsCount*gridCellSize wide; for example, 20 columns of size 2
                // give x in 0..40, rounded to whole units.
                pos.x = Mathf.RoundToInt(UnityEngine.Random.Range(0f, (float)(map.columnsCount*map.gridCellSize)));
                pos.y = Mathf.RoundToInt(UnityEngine.Random.Range(0f, (float)(map.rowsCount*map.gridCellSize)));

                if (isCorrect(pos, length))
                {
                    randomizedPositions[i].pos = pos;
                    randomizedPositions[i].spr = usedSprites[UnityEngine.Random.Range(0, usedSprites.Length)];
                    randomizedPositions[i].renderOrder = renderOrder;
                    randomizedPositions[i].scale = UnityEngine.Random.Range(minScale, maxScale);
                    addedElements++;

                    founded = true;
                }

                tries++;

                // More than 20 draws for one element abandon the rest of the fill, leaving later
                // slots as placeholders.
                if(tries > 20)
                    return;
            }
            
            length++;
        }
        
        
    }

    bool isCorrect(Vector2 p, int maxLookAt)
    {
        for (int i = 0; i < maxLookAt; i++)
        {
            // Spacing scales with the earlier element: with minDistanceRange 1 and scale 2.5, a
            // candidate 2 units away is rejected.
            if(Vector2.Distance(randomizedPositions[i].pos, p) < minDistanceRange*randomizedPositions[i].scale)
                return false;
        }

        return true;
    }
}
