using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Handles brushes used for terrain editting.
/// Adds ability to use a custom brush - randomize its behaviour - with custom values for each cell.
/// </summary>
public class MapEditorBrush : MonoBehaviour
{
    /// <summary>
    /// Exponent for the brush size, kept within 0..3 by ChangeBrushSizeBy.
    /// </summary>
    public int size;
    /// <summary>
    /// Brush side length in cells, always 3^size: 1, 3, 9 or 27. It is always odd, so the brush has
    /// a single centre cell.
    /// </summary>
    int RealSize = 1;
    MapEditorResource selectedResource;


    public Grid Grid;
    public Tilemap Overlay;

    public bool customBrushEnabled;
    public MapEditorResources Resources;
    public MapEditorResource[,] customBrushElements;

    public MapEditorRanges Range;

    /// <summary>
    /// Starts in random mode, so the first brush is a weighted random pattern rather than a single
    /// resource.
    /// </summary>
    private void Start()
    {
        switchCustomBrush(true);
        randomizeCustomBrush();
    }

    // resets brush
    void resetBrush()
    {
        if(customBrushEnabled)
        {
            randomizeCustomBrush();
        } else
        {
            setResourceAsWholeBrush(selectedResource);
        }
    }

    // sets custom brush as used
    void switchCustomBrush(bool status)
    {
        customBrushEnabled = status;
        randomizeCustomBrush();
    }

    // sets single resource for brush array
    void setCustomBrushTile(Vector3Int pos, MapEditorResource res)
    {
        customBrushElements[pos.x, pos.y] = res;
    }

    // changes brushes size
    public void ChangeBrushSizeBy(int value)
    {
        // Rejects any step that would leave 0..3 and keeps the old size. This caps the brush at
        // 27x27 cells.
        if (size + value < 0 || size + value > 3)
        {
            return;
        }
        size += value;
        // 3^size
        RealSize = (int)Mathf.Pow(3, size);
        resetBrush();
    }

    /// <summary> 
    /// How does it work?
    /// The ranges are summed up. Randomize on this sum gives us a value from [0, sum).
    /// We then add the ranges one by one from the beginning
    /// until the running total exceeds the random value.
    /// The resource with that index is set on the 2D array.
    /// </summary>
    void randomizeCustomBrush()
    {
        int i = 0;
        for (int t = 0; t < Range.ranges.Length; t++)
        {
            i += Range.ranges[t];
        }
        customBrushElements = new MapEditorResource[RealSize, RealSize];
        for (int y = 0; y < customBrushElements.GetLength(0); y++)
        {
            for (int x = 0; x < customBrushElements.GetLength(1); x++)
            {
                // With int arguments, Unity's Random.Range excludes the upper bound, so r is a
                // whole number in 0..i-1.
                float r = UnityEngine.Random.Range(0, i);
                int l = 0;
                for(int g = 0; g < Range.ranges.Length; g++)
                {
                    l += Range.ranges[g];
                    // The first index whose running total exceeds r gets the cell.
                    if(l > r)
                    {
                        setCustomBrushTile(new Vector3Int(x, y, 0), Resources.resources[g]);
                        break;
                    }
                }
            }
        }
    }

    // used for randomize button. Enables custom brush mode and randomizes it
    public void randomizeMode()
    {
        switchCustomBrush(true);
        randomizeCustomBrush();
    }

    // sets only single resource on whole brush array
    void setResourceAsWholeBrush(MapEditorResource res)
    {
        customBrushElements = new MapEditorResource[RealSize, RealSize];
        selectedResource = res;
        for (int y = 0; y < customBrushElements.GetLength(0); y++)
        {
            for (int x = 0; x < customBrushElements.GetLength(1); x++)
            {
                setCustomBrushTile(new Vector3Int(x, y, 0), res);
            }
        }
    }

    // selects resource
    public void selectResource(MapEditorResource res)
    {
        selectedResource = res;
        switchCustomBrush(false);
        setResourceAsWholeBrush(res);
    }

    // updates overlay
    void highlight(Vector3Int pos)
    {
        Overlay.ClearAllTiles();
        int cy = 0;
        // cx and cy walk 0..RealSize-1 alongside the world cells, so each world cell maps onto one
        // brush array entry.
        for (int y = pos.y - RealSize/2; y < pos.y + RealSize/2 + 1; y++)
        {
            int cx = 0;
            for (int x = pos.x - RealSize/2; x < pos.x + RealSize/2 + 1; x++)
            {
                highlightTile(new Vector3Int(x, y, 0), new Vector3Int(cx, cy, 0));
                cx++;
            }
            cy++;
        }
    }

    // sets overlay tile, can be used for custom brushes
    void highlightTile(Vector3Int pos, Vector3Int customBrushPos)
    {
        if(!customBrushEnabled)
        {
            Overlay.SetTile(pos, selectedResource.usedResourceTile);
            return;
        }
        Overlay.SetTile(pos, customBrushElements[customBrushPos.x, customBrushPos.y].usedResourceTile);
    }

    private void Update()
    {
        Vector3Int position = getMousePosition();
        highlight(position);
    }

    Vector3Int getMousePosition()
    {
        Vector3 mousePos = Input.mousePosition;
        Ray ray = Camera.main.ScreenPointToRay(mousePos);
        // Intersects the mouse ray with the z = 0 plane, where the grid lies.
        Vector3 position = ray.GetPoint(-ray.origin.z / ray.direction.z);
        ray.GetPoint(-ray.origin.z / ray.direction.z);
        return Grid.WorldToCell(position);
    }
}
