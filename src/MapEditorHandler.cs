/*
 * Keeps a MapDataInfo grid and a set of tilemaps in step for the map editor. Awake draws every
 * cell from the stored data, with ground on the base tilemap, resources on per-resource tilemaps
 * chosen through MapEditorLayer entries, and decor and special-object markers on their own
 * tilemaps, then selects the first editor resource. Each frame the left button paints with the
 * brush, the right button clears with ResourceEmpty and a middle click toggles a decor or marker.
 * Painting writes tiles and cell values together through delegateMapUpdateByResource and
 * setCellResourceAndGroundType. updateMap then recomputes dig points, and quitting recomputes
 * walkability.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Tilemaps;

using static  GroundType;
using UnityEngine.UI;

/// <summary>
/// Handles basic map edit functionality in the map editor.
/// Used for loading map, setting tile values, decors etc.
/// </summary>
public class MapEditorHandler : MonoBehaviour
{
    /// <summary>
    /// The order of these values matches indices 0 to 4 of tilemaps in getLayersTilemap, so that
    /// list needs at least five entries in this order.
    /// </summary>
    public enum layers
    {
        LAYER_BASE,
        LAYER_COAL,
        LAYER_METAL,
        LAYER_CRYSTALS_BLUE,
        LAYER_CRYSTALS_GREEN,
    }
    public List<Tilemap> tilemaps = new List<Tilemap>();
   
    public GroundType empty;

    public Tilemap tilemap;

    public MapDataInfo map;

    public TilemapRenderer tileRender;

    public Grid grid;

    public Tilemap tilemapOverlay;
    public MapEditorResources EditorResources;
    MapEditorResource selectedResource;

    public MapEditorResource ResourceEmpty;

    public MapEditorBrush brush;

    public Transform ToolsTransform;
    public RectTransform ToolsRectTransform;

    [Header("Decors")]
    public Tilemap decors;
    public Tilemap questionMarks;

    public int selectedDecor;
    public DecorationsContainer container;

    /// <summary>
    /// 0 makes a middle click toggle a decoration, 1 makes it toggle a special-object marker;
    /// Update sets it from LeftControl before each middle click.
    /// </summary>
    public int button3Mode;
    public TileBase specialObjectTile;

    
    // map Editor Layers are used for storing logic on it. For example - what to draw for resource
    public List<MapEditorLayer> MapEditorLayers = new List<MapEditorLayer>();
    /// <summary>
    /// Returns null when the container has no decoration with this id.
    /// </summary>
    public Sprite getDecorImage(int id)
    {
        DecorationType d = container.getDecorWithID(id);
        if(d)
        {
            return d.visual;
        }
        return null;
    }


    public void setSelectedDecor(int id)
    {
        selectedDecor = id;
    }
    void Awake()
    {
        init();
        // init must run first because it reads the map; SelectResource(0) then hands the first
        // resource to the brush, so EditorResources needs at least one entry.
        SelectResource(0);
    }

    /// <summary>
    /// Any value outside the enum leaves target null, and setTileOnLayer would then fail on it.
    /// </summary>
    Tilemap getLayersTilemap(layers layer)
    {
        Tilemap target = null;
        switch(layer)
        {
            case layers.LAYER_BASE:
                target = tilemaps[0];
                break;
            case layers.LAYER_COAL:
                target = tilemaps[1];
                break;
            case layers.LAYER_METAL:
                target = tilemaps[2];
                break;
            case layers.LAYER_CRYSTALS_BLUE:
                target = tilemaps[3];
                break;
            case layers.LAYER_CRYSTALS_GREEN:
                target = tilemaps[4];
                break;
        }
        return target;
    }
    public void setTileOnLayer(layers layer, Vector3Int pos, TileBase t)
    {
        getLayersTilemap(layer).SetTile(pos, t);
    }

    public void clearAllTilemaps()
    {
        for(int i = 0; i < tilemaps.Count; i++)
        {
            tilemaps[i].ClearAllTiles();
        }
    }

    public void setTileOnAllLayers(Vector3Int pos, TileBase t)
    {
        for (int i = 0; i < tilemaps.Count; i++)
        {
            tilemaps[i].SetTile(pos, t);
        }
    }
    public virtual void refreshTilemap()
    {
        tilemap.RefreshAllTiles();
    }

    // function loading data from map
    public virtual void init()
    {
        // Cells are read at grid[x * columnsCount + y], the same formula every method here uses;
        // with columnsCount 10, cell (2,3) is element 23.
        for (int x = 0; x < map.map.columnsCount; x++)
        {
            for (int y = 0; y < map.map.rowsCount; y++)
            {
                for(int i = 0; i < MapEditorLayers.Count; i++)
                {
                    setTile(new Vector3Int(x, y, 0), map.map.grid[x* map.map.columnsCount + y]);

                }
                DecorationType d = map.map.grid[x * map.map.columnsCount + y].decoType;
            
                if (d != null)
                {
                    decors.SetTile(new Vector3Int(x, y, 0), d.tile);
                }
                else
                {
                    decors.SetTile(new Vector3Int(x, y, 0), null);
                }

                // A specialObject above -1 marks the cell; the editor writes 1 to set and -1 to
                // clear, matching this test.
                if (map.map.grid[x * map.map.columnsCount + y].specialObject > -1)
                {
                    questionMarks.SetTile(new Vector3Int(x, y, 0), specialObjectTile);
                }
                else
                {
                    questionMarks.SetTile(new Vector3Int(x, y, 0), null);
                }
            }
        }
        // Only the tilemap field is refreshed, not every entry of tilemaps.
        refreshTilemap();
    }

    // function used for brush - sets tile based on value in brush.
    // if value is empty -> empty mode is used to empty cell
    void useBrush(Vector3Int mousePos, bool empty = false)
    {
        // The brush array is centred on the mouse cell: with a 3x3 brush and the mouse at (5,5),
        // xM and yM 0..2 map to cells 4..6 in both axes.
        for(int xM = 0; xM < brush.customBrushElements.GetLength(0); xM++)
        {
            for(int yM = 0; yM < brush.customBrushElements.GetLength(1); yM++)
            {  
                Vector3Int pos = new Vector3Int(xM + mousePos.x - brush.customBrushElements.GetLength(0)/2, yM + mousePos.y - brush.customBrushElements.GetLength(1) / 2,0);
                MapEditorResource res = brush.customBrushElements[xM, yM];
                // Every layer is cleared first so a resource painted earlier on another layer does
                // not stay visible under the new one.
                setTileOnAllLayers(pos, ResourceEmpty.usedResourceTile);
                if (empty)
                {
                    delegateMapUpdateByResource(pos, ResourceEmpty);
                }
                else
                {
                  
                    // Resources marked inGround also get the base ground tile drawn beneath them.
                    if (res.inGround)
                    {
                        setTileOnLayer(layers.LAYER_BASE, pos, EditorResources.resources[0].usedResourceTile);
                    }
                    setTileOnLayer(res.layer, pos, res.usedResourceTile);
                    delegateMapUpdateByResource(pos, res);
                }
            }
        }
    }

    void setTile(Vector3Int pos, GroundCellHolder cell)
    {
        GroundType ground = cell.groundType;
        GroundType resource = cell.resource;
        // A cell with no ground or empty ground gets no base tile; only a resource with a matching
        // MapEditorLayer is drawn.
        if (ground == null || ground.type == GroundTypeEnum.GTE_EMPTY)
        {
            setTileOnLayer(layers.LAYER_BASE, pos, null);
            if(resource != null)
            {
                layers l = getLayerFromType(resource.type);
                MapEditorLayer testerLayer = getLayerForResource(cell.resource.type);
                if(testerLayer == null)
                {
                    return;
                }
                setTileOnLayer(l, pos, testerLayer.layerData.defaultCell);
                // Every threshold the value reaches overwrites the tile, so the last one reached
                // wins; with ranges {1,2,3} a value of 2 ends on usedTiles[1].
                for (int i = 0; i < testerLayer.layerData.usedTilesRanges.Length; i++)
                {
                    if (cell.resourceValue >= testerLayer.layerData.usedTilesRanges[i])
                    {                      
                        TileGroundType t = testerLayer.layerData.usedTiles[i];

                        // Only in this empty-ground branch does a rotation other than Up take its
                        // tile from GetRotatedTileFor instead of usedTiles.
                        if(cell.GetRotation() == CrystalRotation.Up)
                        {
                            t = testerLayer.layerData.usedTiles[i];

                        } else
                        {

                            Debug.Log("Using left on layer: " + testerLayer.name);
                            t = (TileGroundType) testerLayer.layerData.GetRotatedTileFor(cell.GetRotation(), cell.resourceValue);
                        }
                        setTileOnLayer(l, pos, t);
                    }
                }
                return;
            }
        } else
        {
            // Non-empty ground is always drawn with the tile of EditorResources.resources[0],
            // which this class treats as the soil resource throughout.
            setTileOnLayer(layers.LAYER_BASE, pos, EditorResources.resources[0].usedResourceTile);
            if (resource != null)
            {
                layers l = getLayerFromType(resource.type);
                MapEditorLayer testerLayer = getLayerForResource(cell.resource.type);
                if (testerLayer == null)
                {
                    return;
                }
                setTileOnLayer(l, pos, testerLayer.layerData.defaultCell);
                for (int i = 0; i < testerLayer.layerData.usedTilesRanges.Length; i++)
                {
                    if (cell.resourceValue >= testerLayer.layerData.usedTilesRanges[i])
                    {
                        setTileOnLayer(l, pos, testerLayer.layerData.usedTiles[i]);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Metal and steel share one layer; any type not listed falls back to the base layer.
    /// </summary>
    layers getLayerFromType(GroundTypeEnum type)
    {
        switch(type)
        {
            case GroundTypeEnum.GTE_COAL:
                return layers.LAYER_COAL;
            case GroundTypeEnum.GTE_METAL:
            case GroundTypeEnum.GTE_STEEL:
                return layers.LAYER_METAL;
            case GroundTypeEnum.GTE_BLUE_CRYSTAL:
                return layers.LAYER_CRYSTALS_BLUE;
            case GroundTypeEnum.GTE_GREEN_CRYSTAL:
                return layers.LAYER_CRYSTALS_GREEN;
        }
        return layers.LAYER_BASE;
    }


    private void Update()
    {
        Vector3Int pos = getClickPosition();
        // Clearing the tile flags lets SetColor tint the hovered overlay cell, since a tile with a
        // locked colour ignores SetColor.
        tilemapOverlay.SetTileFlags(pos, TileFlags.None);
        tilemapOverlay.SetColor(pos, new Color(0.9820799f, 0.6273585f, 1f));
        // GetMouseButton is true while held, so painting and clearing repeat every frame; the
        // middle button uses GetMouseButtonDown and toggles once per press.
        if (Input.GetMouseButton(0))
        {
            clickHandler(selectedResource);
        }
        if (Input.GetMouseButton(1))
        {
            clickHandler(ResourceEmpty);
        }
        if(Input.GetMouseButtonDown(2))
        {
            if(Input.GetKey(KeyCode.LeftControl))
            {
                button3Mode = 1;
            } else
            {
                button3Mode = 0;
            }
            clickHandlerDecor();
        }
    }

    // EXTRA IN SCENE FUNCTIONS - handles value based on "button3Mode"
    public void clickHandlerDecor()
    {
        Vector3Int pos = getClickPosition();
        Vector3 mousePos = Input.mousePosition;
        // b is true when the cursor lies over the tools panel, treating ToolsTransform.position as
        // the panel's top-left corner in screen pixels.
        bool b = mousePos.x > ToolsTransform.position.x 
            && mousePos.x < ToolsTransform.position.x + ToolsRectTransform.rect.width 
            && mousePos.y < ToolsTransform.position.y 
            && mousePos.y > ToolsTransform.position.y - ToolsRectTransform.rect.height;
        // Clicks outside the map or over the tools panel do nothing.
        if(pos.x < 0 || pos.y < 0  || pos.x >  map.map.columnsCount - 1 || pos.y > map.map.rowsCount - 1 || b)
        {
            return;
        }
        if(button3Mode == 0)
        {
            // An empty decor cell receives the selected decoration; an occupied one is cleared,
            // both on the tilemap and in the map data.
            if (decors.GetTile(pos) == null)
            {
                decors.SetTile(pos, container.getDecorWithID(selectedDecor).tile);
                setMapDecor(pos, container.getDecorWithID(selectedDecor));
            }
            else
            {
                decors.SetTile(pos, null);
                setMapDecor(pos, null);
            }
        } else
        {
            if (questionMarks.GetTile(pos) == null)
            {
                questionMarks.SetTile(pos, specialObjectTile);
                setMapSpecialObject(pos, 1);
            }
            else
            {
                questionMarks.SetTile(pos, null);
                setMapSpecialObject(pos, -1);
            }
        }
    }

    private void OnApplicationQuit()
    {
        // Walkability is recomputed from the edited grid before the application closes.
        map.map.updateWalkable();
    }
    public void resetMap(bool selected)
    {
        clearAllTilemaps();
        if(selected)
        {
            setWholeMap(selectedResource);
        } else
        {
            setWholeMap(ResourceEmpty);
        }
    }

    void setWholeMap(MapEditorResource res)
    {
        for (int x = 0; x < map.map.columnsCount; x++)
        {
            for (int y = 0; y < map.map.rowsCount; y++)
            {
                Vector3Int pos = new Vector3Int(x, y, 0);
                // The cell data is written first and setTile then redraws from that updated cell,
                // so the tilemaps show the stored values.
                delegateMapUpdateByResource(pos, res);
                setTile(pos, map.map.grid[x * map.map.columnsCount+ y]);

            }
        }
    }
    void clickHandler(MapEditorResource selectedTile)
    {
        Vector3Int pos = getClickPosition();
        Vector3 mousePos = Input.mousePosition;
        bool b = mousePos.x > ToolsTransform.position.x 
            && mousePos.x < ToolsTransform.position.x + ToolsRectTransform.rect.width 
            && mousePos.y < ToolsTransform.position.y 
            && mousePos.y > ToolsTransform.position.y - ToolsRectTransform.rect.height;
        if ( pos.x < 0 || pos.y < 0 || pos.x > map.map.columnsCount - 1 || pos.y > map.map.rowsCount - 1 || b)
        {
            return;
        }
        Debug.Log("Clicked with resource: " + selectedTile.name);
        // Empty mode is chosen by reference equality with ResourceEmpty, so right-clicks clear
        // every cell the brush covers.
        useBrush(pos, selectedTile == ResourceEmpty);
    }
   
    // main update function for cell
    void updateCell(Vector3Int position, MapEditorResource selectedTile)
    {
        // Same steps as the per-cell body of useBrush, applied to one cell with a given resource.
        setTileOnAllLayers(position, ResourceEmpty.usedResourceTile);
        if (selectedTile.inGround)
        {
            setTileOnLayer(layers.LAYER_BASE, position, EditorResources.resources[0].usedResourceTile);
        }
        setTileOnLayer(selectedTile.layer, position, selectedTile.usedResourceTile);
        delegateMapUpdateByResource(position, selectedTile);
    }

    // main functions when using cell that will modify Values saved in cell based on active tile on cell
    private void delegateMapUpdateByResource(Vector3Int pos, MapEditorResource res)
    {
        // This early path stores res.Type as the ground type and removes any resource.
        if (res == null || res.Type == null || res.Type == ResourceEmpty)
        {
            setCellResourceAndGroundType(pos, res.Type, null);
            return;
        }
        // Crystals sit on empty ground, soil gets no resource, and every other type is stored as a
        // resource on the soil ground type.
        switch (res.Type.type)
        {
            case GroundTypeEnum.GTE_EMPTY:
                setCellResourceAndGroundType(pos, empty, null);
                break;
            case GroundTypeEnum.GTE_SOIL:
                setCellResourceAndGroundType(pos, EditorResources.resources[0].Type, null);
                break;
            case GroundTypeEnum.GTE_GREEN_CRYSTAL:
            case GroundTypeEnum.GTE_BLUE_CRYSTAL:
                setCellResourceAndGroundType(pos, empty, res);
                break;
            default:
                setCellResourceAndGroundType(pos, EditorResources.resources[0].Type, res);
                break;
        }
    }


    /// <summary>
    /// Index 0 is small, 1 medium and anything else big, each plus the soil default; e.g.
    /// workPointsToDig_Small 5 and default 10 give 15.
    /// </summary>
    int getPointsForType(GroundType type_, int index)
    {
        if(index == 0)
        {
            return type_.workPointsToDig_Small + EditorResources.resources[0].Type.workPointsToDig_Default;
        } else if(index == 1)
        {
            return type_.workPointsToDig_Medium + EditorResources.resources[0].Type.workPointsToDig_Default;
        } else
        {
            return type_.workPointsToDig_Big + EditorResources.resources[0].Type.workPointsToDig_Default;
        }
    }

    /// <summary>
    /// The value is matched against the layer's first and second thresholds; any other value counts
    /// as big, and -1 is returned when no layer matches.
    /// </summary>
    float getResourceIndex(GroundType resource, int value)
    {
        MapEditorLayer testerLayer = getLayerForResource(resource.type);
        if(testerLayer == null)
        {
            return -1;
        }
        if (testerLayer.layerData.usedTilesRanges[0] == value)
        {
            return resource.workPointsToDig_Small;
        }
        else if (testerLayer.layerData.usedTilesRanges[1] == value)
        {
            return resource.workPointsToDig_Medium;
        } else
        {
            return resource.workPointsToDig_Big;
        }
    }


    /// <summary>
    /// For each cell: dig and lock flags reset, soil cells get dig points from their resource size
    /// or the soil default, empty-ground cells keep only crystal resources, other ground gets 0
    /// points, and a value of 0 or less drops the resource.
    /// </summary>
    public void updateMap()
    {
        for (int x = 0; x < map.map.columnsCount; x++)
        {
            for (int y = 0; y < map.map.rowsCount; y++)
            {
                GroundCellHolder holder = map.map.grid[x * map.map.columnsCount + y];
                holder.digged = false;
                holder.locked = false;
                if (holder.groundType == EditorResources.resources[0].Type)
                {
                    if (holder.resourceValue > 0)
                    {
                        holder.digPoints = getResourceIndex(holder.resource, (int)holder.resourceValue);

                    } else
                    {
                        holder.digPoints = EditorResources.resources[0].Type.workPointsToDig_Default;
                    }
                } else if(holder.groundType == empty && holder.resourceValue > 0)
                {
                    if(holder.resource != null)
                    {
                        if (holder.resource.type == GroundTypeEnum.GTE_BLUE_CRYSTAL || holder.resource.type == GroundTypeEnum.GTE_GREEN_CRYSTAL)
                        {
                            holder.digPoints = getResourceIndex(holder.resource, (int)holder.resourceValue);
                        } else
                        {
                            // A non-crystal resource cannot stay on empty ground, so it is removed
                            // with its value.
                            holder.resource = null;
                            holder.resourceValue = 0;
                        }
                    } else
                    {
                        holder.resourceValue = 0;
                    }                 
                }
                else
                {
                 
                    holder.digPoints = 0;
                }
                if(holder.resourceValue <= 0)
                {
                    holder.resource = null;
                }
            }
        }
    }

    void setMapDecor(Vector3Int pos, DecorationType d)
    {
        if (!(pos.x < 0 || pos.y < 0 || pos.x > map.map.columnsCount || pos.y > map.map.rowsCount))
        {
            map.map.grid[(map.map.columnsCount) * pos.x + pos.y].decoType = d;
        }
    }

    public void setMapSpecialObject(Vector3Int pos, int val)
    {
        if (!(pos.x < 0 || pos.y < 0 || pos.x > map.map.columnsCount || pos.y > map.map.rowsCount))
        {
            map.map.grid[(map.map.columnsCount) * pos.x + pos.y].specialObject = val;
        }
    }

    void setCellResourceAndGroundType(Vector3Int pos, GroundType ground, MapEditorResource resource)
    {
        // Writes happen only for cells inside the map, so brush cells hanging over the edge are
        // skipped.
        if (!(pos.x < 0 || pos.y < 0 || pos.x > map.map.columnsCount - 1 || pos.y > map.map.rowsCount - 1))
        {
            map.map.grid[(map.map.columnsCount) * pos.x + pos.y].groundType = ground;
            map.map.grid[(map.map.columnsCount) * pos.x + pos.y].locked = false;
            // The rotation is stored only when the cell already held a resource, because this
            // check runs before the resource field is replaced below.
            if(resource)
            {
                if(map.map.grid[(map.map.columnsCount) * pos.x + pos.y].resource)
                {
                    map.map.grid[(map.map.columnsCount) * pos.x + pos.y].SetRotation(resource.Rotation);
                    Debug.Log("Saving map grid element with rot: " + resource.Rotation + " on position: " +pos.x + "/" +pos.y);
                }
            }          
            if (resource == null)
            {
                map.map.grid[(map.map.columnsCount) * pos.x + pos.y].resource = null;
                map.map.grid[(map.map.columnsCount) * pos.x + pos.y].resourceValue = 0;
            }
            else
            {
                map.map.grid[(map.map.columnsCount) * pos.x + pos.y].resource = resource.Type;
                // The stored value is the layer threshold for the resource's size, e.g. MEDIUM
                // gives usedTilesRanges[1], which is what getResourceIndex later matches on.
                map.map.grid[(map.map.columnsCount) * pos.x + pos.y].resourceValue = getResourceValue(resource);
            }
        }
    }

    /// <summary>
    /// Returns the first layer whose ground type matches, or null when none does.
    /// </summary>
    MapEditorLayer getLayerForResource(GroundTypeEnum resource)
    {
        for (int i = 0; i < MapEditorLayers.Count; i++)
        {
            if (MapEditorLayers[i].layerData.groundType.type == resource)
            {
                return MapEditorLayers[i];
            }
        }
        return null;
    }

    float getResourceValue(MapEditorResource resource)
    {
        MapEditorLayer testerLayer = getLayerForResource(resource.Type.type);
        if (testerLayer == null)
        {
            return -1;
        }
        return testerLayer.layerData.usedTilesRanges[(int)resource.Size];
    }

    Vector3Int getClickPosition()
    {
        Vector3 mousePos = Input.mousePosition;
        Ray ray = Camera.main.ScreenPointToRay(mousePos);
        // The ray is extended to the z = 0 plane: a camera at z = -10 looking along +z gives t =
        // 10 and a point at z = 0.
        Vector3 position = ray.GetPoint(-ray.origin.z / ray.direction.z);
        ray.GetPoint(-ray.origin.z / ray.direction.z);
        return grid.WorldToCell(position);
    }

    /// <summary>
    /// n must be a valid index into EditorResources.resources; the brush is switched to fill its
    /// whole area with that resource.
    /// </summary>
    public void SelectResource(int n)
    {
        selectedResource = EditorResources.resources[n];
        brush.selectResource(selectedResource);
    }
}
