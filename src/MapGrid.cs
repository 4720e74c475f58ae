/*
 * Stores the map as a flat array of GroundCellHolder cells, indexed x * columnsCount + y, and
 * answers placement, digging and walking queries about it. onStart snapshots every cell and builds
 * a pool of reusable TileDynamicInfo objects, and onEnd restores the snapshots, so onStart must
 * run before getTileInfo, dig or onEnd. Digging goes through tryDig, which counts down a cell's
 * digPoints, and then dig, which clears the cell, releases any crystal blocker and recomputes
 * walkability for the whole grid. Dig-path lookups cache unreachable targets in blockedPoints
 * until the setDiggedPointsBlocked methods change them.
 */
using System.Collections.Generic;
using ZalvaTor.HellArchitect.Hell.General.DigableBuilding;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Pairs a crystal rotation with a 2D offset; these pairs fill the serialized _rotationOffsets
/// table.
/// </summary>
[System.Serializable]
public class RotationWithOffset
{
	public CrystalRotation Rotation;
	public Vector2 Offset;

	public RotationWithOffset(CrystalRotation rot, Vector2 off)
	{
		Rotation = rot;
		Offset = off;
	}
}

[System.Serializable][CreateAssetMenu(menuName = "HellAssets/Data/MapGrid")]
public class MapGrid : ScriptableObject
{
	/// <summary>
	/// Construction IDs treated as ladders by isLadderAt and as platforms by
	/// CanBuildConstructionOnHolder. The lists are static, so every MapGrid shares them.
	/// </summary>
	public static List<int> laddersConstructionIDs = new List<int> { 1, 57, 144 };
	public static List<int> platformsConstructionIDs = new List<int> { 8, 58, 59 };

	public BaseMapGenerator generator;
	public int gridCellSize = 1;
	public int columnsCount = 1;
	public int rowsCount = 1;
	public float seed;
	public RotationWithOffset[] _rotationOffsets = {
		new RotationWithOffset(CrystalRotation.Up, new Vector2(0, 1)),
		new RotationWithOffset(CrystalRotation.Left, new Vector2(1, 0)),
		new RotationWithOffset(CrystalRotation.Right, new Vector2(-1, 0)),
		new RotationWithOffset(CrystalRotation.Down, new Vector2(0, -1)),
	};
	/// <summary>
	/// Ground type written into dug cells. isEmptyAt and updateWalkable compare cells against this
	/// exact reference.
	/// </summary>
	public GroundType empty;

	private int _infosIndex;
	[SerializeField]
	private int _infosCount = 400;
	private TileDynamicInfo[] _dynamicInfos;
	[HideInInspector]
	public GroundCellHolder[] grid;
	/// <summary>
	/// Scratch buffers reused by getTileToWalkForDigAt: slots for eight neighbours plus two deeper
	/// cells below.
	/// </summary>
	private Vector2Int[] neighbours = new Vector2Int[10];
	private List<Vector2Int> points = new List<Vector2Int>();
	/// <summary>
	/// Cells already found to have no standing spot for digging. The array is fixed at 100 by 100,
	/// whatever columnsCount and rowsCount are.
	/// </summary>
	public bool[,] blockedPoints = new bool[100, 100];
	/// <summary>
	/// Returned for blocked cells. The list is shared, so callers must not add to it.
	/// </summary>
	List<Vector2Int> blankList = new List<Vector2Int>();

	/// <summary>
	/// Snapshots each cell before resetting the info pool; each saveValue call also clears that
	/// cell's construction state.
	/// </summary>
	public void onStart()
	{
		foreach (GroundCellHolder c in grid)
		{
			c.saveValue();
		}

		CreateInfosArray();
	}

	/// <summary>
	/// Allocates _infosCount fresh TileDynamicInfo objects. With the default of 400, the ring hands
	/// out 400 results before it reuses a slot.
	/// </summary>
	void CreateInfosArray()
	{
		_infosIndex = 0;
		_dynamicInfos = new TileDynamicInfo[_infosCount];
		for (int i = 0; i < _infosCount; i++)
		{
			_dynamicInfos[i] = new TileDynamicInfo();
		}
	}

	public void onEnd()
	{
		foreach (GroundCellHolder c in grid)
		{
			c.readCopy();
		}
	}

	public void setEmptyGround(GroundType type_)
	{
		empty = type_;
	}

    /// <summary>
    /// Returns a pooled object, not a new one: its contents are overwritten when the ring comes
    /// back to the same slot, so callers should read it right away. Coordinates are truncated to
    /// ints; for example, with columnsCount 100, (3.7, 5.2) reads grid[305].
    /// </summary>
    public TileDynamicInfo getTileInfo(Vector2 globalPos)
    {
        if (_infosIndex >= _infosCount)
        {
            _infosIndex = 0;
        }

        int xPos = (int)globalPos.x;
        int yPos = (int)globalPos.y;

        _dynamicInfos[_infosIndex].pos = new Vector2Int(xPos, yPos);

        int index = xPos * columnsCount + yPos;
        // An out-of-range index returns null without advancing the ring, although that slot's pos
        // has already been overwritten.
        if (index < 0 || index >= grid.Length) { return null; }

        _dynamicInfos[_infosIndex].cellInfo = grid[xPos * columnsCount + yPos];

        return _dynamicInfos[_infosIndex++];
    }

    /// <summary>
    /// Sets or clears the eight cells around digPoint in blockedPoints, skipping any that lie
    /// outside the map.
    /// </summary>
    internal void setDiggedPointsBlockedForNeighbors(Vector2 digPoint, bool value)
    {
        setBlockedPoint((int)digPoint.x - 1, (int)digPoint.y - 1, value);
        setBlockedPoint((int)digPoint.x - 1, (int)digPoint.y, value);
        setBlockedPoint((int)digPoint.x - 1, (int)digPoint.y + 1, value);
        setBlockedPoint((int)digPoint.x, (int)digPoint.y - 1, value);
        setBlockedPoint((int)digPoint.x, (int)digPoint.y + 1, value);
        setBlockedPoint((int)digPoint.x + 1, (int)digPoint.y - 1, value);
        setBlockedPoint((int)digPoint.x + 1, (int)digPoint.y, value);
        setBlockedPoint((int)digPoint.x + 1, (int)digPoint.y + 1, value);
    }

	/// <summary>
	/// Extends the neighbour block upward: the row at y + 2 across three columns, then the column
	/// above at y + 3 and y + 4.
	/// </summary>
	internal void setDiggedPointsBlockedForNeighborsAfterConstr(Vector2 digPoint, bool value)
	{
		setDiggedPointsBlockedForNeighbors(digPoint, value);

		setBlockedPoint((int)digPoint.x, (int)digPoint.y + 2, value);
		setBlockedPoint((int)digPoint.x - 1, (int)digPoint.y + 2, value);
		setBlockedPoint((int)digPoint.x + 1, (int)digPoint.y + 2, value);

		setBlockedPoint((int)digPoint.x, (int)digPoint.y + 3, value);
		setBlockedPoint((int)digPoint.x, (int)digPoint.y + 4, value);
	}

	private void setBlockedPoint(int x, int y,  bool value)
	{
		// The bounds come from the global map info's grid, not from this instance's counts.
		if (x < 0 || x >= GlobalDataContainer.It.mapInfo.map.columnsCount || y < 0 || y >= GlobalDataContainer.It.mapInfo.map.rowsCount)
			return;

		blockedPoints[x, y] = value;
	}

	/// <summary>
	/// True only when a finished construction with one of the ladder IDs stands at the cell;
	/// invalid positions give false.
	/// </summary>
	public bool isLadderAt(Vector2 globalPos)
	{
		int xPos = (int)globalPos.x;
		int yPos = (int)globalPos.y;

		int index = xPos * columnsCount + yPos;
		if (index < 0 || index >= grid.Length) { return false; }

		var gch = grid[xPos * columnsCount + yPos];
		return gch.hasConstruction() && gch.isConstructionBuilt() && laddersConstructionIDs.Contains(gch.constructionInfo.constructionID);
	}

	public bool isLockedAt(Vector2 globalPos)
	{
		int xPos = (int)globalPos.x;
		int yPos = (int)globalPos.y;

		int index = xPos * columnsCount + yPos;
		if (index < 0 || index >= grid.Length) { return false; }

		return grid[xPos * columnsCount + yPos].locked;
	}

	public void setLockAt(bool isLocked, Vector2 globalPos)
	{
		int xPos = (int)globalPos.x;
		int yPos = (int)globalPos.y;

		int index = xPos * columnsCount + yPos;
		if (index < 0 || index >= grid.Length) { return; }

		grid[xPos * columnsCount + yPos].locked = isLocked;
	}

	/// <summary>
	/// A cell counts as dug here once its digPoints reach zero, for example after tryDig. A missing
	/// cell gives false.
	/// </summary>
	public bool IsDiggedAt(int x, int y)
	{
		GroundCellHolder gch = GetCell(x, y);
		if (gch == null)
			return false;
		else
			return gch.digPoints == 0;
	}

	private GroundCellHolder GetCell(int x, int y)
	{
		int index = x * columnsCount + y;
		if (index < 0 || index >= grid.Length)
			return null;
		else
			return grid[index];
	}

	/// <summary>
	/// Replacement is allowed only over a finished construction with a different ID whose
	/// ReplaceConstrGroup equals the new construction's positive group.
	/// </summary>
	public bool canBuildReplace(int x, int y, BaseConstruction c)
	{
		if (!isValidIndex(x, y)) { return false; }
		GroundCellHolder gch = grid[x * columnsCount + y];

		if(gch.hasConstruction() && (gch.constructionInfo.state == ConstructionMapInfo.ConstructState.CONSTRUCTED))
		{
			int existingStructureID = gch.constructionInfo.constructionID;
			SpriteConstruction prevStructure = GlobalDataContainer.It.mainSettings.AllBuildings.getConstructionByID(existingStructureID);
			if (prevStructure != null && c.constructionID != existingStructureID && c.desc.ReplaceConstrGroup > 0 && c.desc.ReplaceConstrGroup == prevStructure.desc.ReplaceConstrGroup)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Ground replacement applies only to locked, undug cells without a construction, only for
	/// constructions in ReplaceConstrGroup 2, and never on the border rows and columns 0 and 99.
	/// </summary>
	public bool canGroundReplace(int x, int y, BaseConstruction c)
	{
		if (!isValidIndex(x, y)) { return false; }

		if(x == 0 || y == 0 || x == 99 || y == 99)
		{
			return false;
		}

		GroundCellHolder gch = grid[x * columnsCount + y];
		if (!gch.hasConstruction() && !gch.digged && gch.locked && c.desc.ReplaceConstrGroup == 2)
			return true;

		return false;
	}

	/// <summary>
	/// Rejects battle-royale, artifact, evil-plant, locked and crystal-resource cells, and cells
	/// that are solid or already built on. With bottomElem set, the cell below (y - 1) must also
	/// support the construction, tested through CanBuildConstructionOnHolder in above-ground mode.
	/// </summary>
	public bool canBuildAboveGroundAt(int x, int y, BaseConstruction c, bool bottomElem = false)
	{
		if (!isValidIndex(x, y)) { return false; }
		GroundCellHolder gch = grid[x * columnsCount + y];

		if(gch.battleRoyaleDark > 0 || gch.battleRoyaleRed > 0)
			return false;
		if (gch.artifact || gch.evilPlant > 0)
		{
			return false;
		}
		if ((!gch.digged && !gch.isEmpty())||gch.hasConstruction())
		{
			return false;
		}
		if (gch.locked)
		{
			return false;
		}
		if (gch.hasResource())
		{
			if (gch.resource.type == GroundType.GroundTypeEnum.GTE_BLUE_CRYSTAL || gch.resource.type == GroundType.GroundTypeEnum.GTE_GREEN_CRYSTAL)
				return false;
		}

		if (!bottomElem) { return true; }//not a portal
		if (!isValidIndex(x, y - 1)) { return false; }//it is the portal and there is no bottom part

		//checking second part of the portal (bottom part)
		gch = grid[x * columnsCount + y - 1];
		return CanBuildConstructionOnHolder(c, gch, true);
	}

	/// <summary>
	/// Runs the same checks as canBuildAboveGroundAt, except that undug solid cells are not
	/// rejected; the cell below is tested in underground mode.
	/// </summary>
	public bool canBuildUndergroundAt(int x, int y, BaseConstruction c, bool bottomElem = false)
	{
		if (!isValidIndex(x, y)) { return false; }
		GroundCellHolder gch = grid[x * columnsCount + y];

		if (gch.battleRoyaleDark > 0 || gch.battleRoyaleRed > 0)
			return false;
		if (gch.artifact || gch.evilPlant > 0)
		{
			return false;
		}
		if (gch.hasConstruction())
		{
			return false;
		}
		if (gch.locked)
		{
			return false;
		}
		if (gch.hasResource())
		{
			if (gch.resource.type == GroundType.GroundTypeEnum.GTE_BLUE_CRYSTAL || gch.resource.type == GroundType.GroundTypeEnum.GTE_GREEN_CRYSTAL)
				return false;
		}

		if (!bottomElem) { return true; }//not a portal
		if (!isValidIndex(x, y - 1)) { return false; }//it is the portal and there is no bottom part

		//checking second part of the portal (bottom part)
		gch = grid[x * columnsCount + y - 1];
		return CanBuildConstructionOnHolder(c, gch, false);
	}

	public CrystalRotation? GetCrystalRotationFor(Vector2 pos)
    {
		return GetCrystalRotationFor((int)pos.x, (int)pos.y);
    }

	/// <summary>
	/// Returns null for invalid, solid-ground or built-on cells. Otherwise it returns the first
	/// rotation that FindPossibleCrystalRotations offers, or null if there is none.
	/// </summary>
	public CrystalRotation? GetCrystalRotationFor(int x, int y)
	{
		if (!isValidIndex(x, y)) return null;

		var gch = grid[x * columnsCount + y];
		if (gch.isGround() || gch.hasConstruction())
			return null;

		var possibleRotations = FindPossibleCrystalRotations(x, y);
		return (possibleRotations.Count > 0 ? possibleRotations[0] : (CrystalRotation?)null);
	}

	/// <summary>
	/// Each rotation points away from a solid-ground neighbour, checked in the order Up, Down,
	/// Right, Left: ground below (y - 1) gives Up, and ground to the right (x + 1) gives Left. A
	/// cell with ground below it and to its left yields the list Up, Right.
	/// </summary>
	private List<CrystalRotation> FindPossibleCrystalRotations(int x, int y)
	{
		var result = new List<CrystalRotation>();
		var holder = GetCellAt(x, y);
		
		if (holder.isGround())
			return result;

		holder = GetCellAt(x, y - 1);
		if (holder != null && holder.isGround())
			result.Add(CrystalRotation.Up);

		holder = GetCellAt(x, y + 1);
		if (holder != null && holder.isGround())
			result.Add(CrystalRotation.Down);

		holder = GetCellAt(x - 1, y);
		if (holder != null && holder.isGround())
			result.Add(CrystalRotation.Right);

		holder = GetCellAt(x + 1, y);
		if (holder != null && holder.isGround())
			result.Add(CrystalRotation.Left);

		return result;
	}

	public GroundCellHolder GetCellAt(int x, int y)
    {
		if (!isValidIndex(x, y)) return null;

		return grid[x * columnsCount + y];
	}

	/// <summary>
	/// Checks run in order, and the first one that matches returns true. They are: placeable
	/// anywhere; airborne over open cells (above ground this needs a dug or empty cell with no
	/// construction, underground only no construction); platform-capable over any planned,
	/// in-progress or finished construction in ReplaceConstrGroup 2; then floor, finished
	/// construction, listed platform and any construction.
	/// </summary>
	static bool CanBuildConstructionOnHolder(BaseConstruction c, GroundCellHolder holder,  bool aboveGround)
	{
		if (c.canStandEverywhere) { return true; }
		if (c.hasToBeInAir)
		{
			if (aboveGround)
			{
				if ((holder.digged || holder.isEmpty()) && !holder.hasConstruction()) { return true; }
			}
			else
			{
				if (!holder.hasConstruction()) { return true; }
			}
		}
		if ((holder.constructionInfo.state == ConstructionMapInfo.ConstructState.CONSTRUCTED ||
			 holder.constructionInfo.state == ConstructionMapInfo.ConstructState.CONSTRUCTING ||
			 holder.constructionInfo.state == ConstructionMapInfo.ConstructState.PREPARE_BUILD  ))
		{
			SpriteConstruction sc = GlobalDataContainer.It.mainSettings.AllBuildings.getConstructionByID(holder.constructionInfo.constructionID);
			if (sc != null && sc.desc.ReplaceConstrGroup == 2 && c.canStandOnPlatform)
				return true;
		}
		if (c.canStandOnFloor && !holder.digged && !holder.isEmpty() && !holder.hasConstruction()) { return true; }
		if (c.canStandOnConstructed && holder.isConstructionBuilt()) { return true; }
		if (c.canStandOnPlatform && holder.hasConstruction() && holder.isConstructionBuilt() && platformsConstructionIDs.Contains(holder.constructionInfo.constructionID)) { return true; }
		if (c.canStandOnConstruction && holder.hasConstruction()) { return true; }
		return false;
	}

    /// <summary>
    /// Only the flattened index is checked against grid.Length; x and y are not checked separately.
    /// </summary>
    public bool isValidIndex(int x, int y)
    {
        int index = x * columnsCount + y;
        if (index < 0 || index >= grid.Length) { return false; }

        return true;
    }

    /// <summary>
    /// For a crystal resource, this first removes the blocker element at the supporting cell given
    /// by the crystal's rotation. It then empties the cell and recomputes walkability for the whole
    /// grid.
    /// </summary>
    public virtual void dig(int x, int y)
    {
        Vector2 pos = new Vector2(x, y);
        TileDynamicInfo info = getTileInfo(pos);

        if (info != null && info.cellInfo != null && info.cellInfo.hasResource())
        {
            List<Vector2> addPos = new List<Vector2>();

            if (info.cellInfo.resource.type == GroundType.GroundTypeEnum.GTE_BLUE_CRYSTAL || info.cellInfo.resource.type == GroundType.GroundTypeEnum.GTE_GREEN_CRYSTAL)
            {
				//add position from where to remove block element
				Vector2 toAdd = CalculateCrystalPosToUnlock(info.cellInfo, x, y);
                if (toAdd != new Vector2(-1, -1))
                    addPos.Add(toAdd);
            }

            if (addPos.Count > 0)
                GlobalDataContainer.It.map.blockerLayer.removeBlockElement(addPos);
        }

        int index = x * columnsCount + y;

        grid[index].digged = true;
        grid[index].groundType = empty;
        grid[index].resource = empty;
        grid[index].resourceValue = 0;

        updateWalkable();
    }

	/// <summary>
	/// Inverts the rotation to find the supporting cell, so Up at (5, 7) gives (5, 6). Results
	/// outside 1..98 on either axis, and rotations other than these four, give the (-1, -1)
	/// sentinel; for example, Up at (5, 1) gives (5, 0), which is rejected.
	/// </summary>
	private Vector2 CalculateCrystalPosToUnlock(GroundCellHolder cellInfo, int x, int y)
    {
		Vector2 toAdd = new Vector2(-1, -1);
		if (cellInfo.GetRotation() == CrystalRotation.Up)
        {
			toAdd = new Vector2(x, y - 1);
		}
		else if (cellInfo.GetRotation() == CrystalRotation.Left)
        {
			toAdd = new Vector2(x + 1, y);
		}
		else if (cellInfo.GetRotation() == CrystalRotation.Right)
        {
			toAdd = new Vector2(x - 1, y);
		}
		else if (cellInfo.GetRotation() == CrystalRotation.Down)
        {
			toAdd = new Vector2(x, y + 1);
		}
		if (toAdd.x < 1 || toAdd.x > 98 || toAdd.y < 1 || toAdd.y > 98)
			return new Vector2(-1, -1);
		else
			return toAdd;
	}

    /// <summary>
    /// Makes the cell solid, with groundType as both its ground and its resource, and sets
    /// resourceValue from the type's default dig cost. digPoints is left unchanged.
    /// </summary>
    public virtual void addResource(int x, int y, GroundType groundType)
    {
        int index = x * columnsCount + y;
        grid[index].digged = false;
        grid[index].groundType = groundType;
        grid[index].resource = groundType;
        grid[index].resourceValue = groundType.workPointsToDig_Default;
    }

    /// <summary>
    /// Returns -1 for a cell that is already dug. Otherwise it returns the dig points left after
    /// subtracting workPoints, floored at zero, so 5 points minus 8 work points leaves 0.
    /// </summary>
    public virtual float tryDig(int x, int y, float workPoints)
    {
        GroundCellHolder gch = grid[x * columnsCount + y];

        if (gch.digged)
        {
            return -1;
        }
        else
        {
            gch.digPoints -= workPoints;
            if (gch.digPoints < 0){gch.digPoints = 0;}
            return gch.digPoints;
        }
    }

    public bool canStandAt(int x, int y) { return isValidIndex(x, y) && grid[x * columnsCount + y].isPassable(); }

    public virtual bool canDigAt(Vector2 pos){return canDigAt((int)pos.x,(int)pos.y);}

	/// <summary>
	/// An artifact cell blocks digging until the artifacts controller reports artifacts unlocked.
	/// </summary>
	private bool IsArtifactLocking(GroundCellHolder cell)
	{
		if (!cell.artifact)
			return false;

		return !GlobalDataContainer.It.ArtifactsController.Unlocked;
	}

    /// <summary>
    /// A diggable building at the position allows digging whatever the cell holds. Otherwise dug,
    /// artifact-locked, battle-royale and undiggable evil-plant cells are refused, crystal
    /// resources follow the resource controller's green or blue permission, and any other non-empty
    /// cell can be dug.
    /// </summary>
    public virtual bool canDigAt(int x,int y)
    {
		GroundCellHolder cell = grid[x * columnsCount + y];
		if (IsDigableConstruction(x, y))
			return true;

		if (cell.digged || IsArtifactLocking(cell) || cell.battleRoyaleDark > 0 || cell.battleRoyaleRed > 0 || (cell.evilPlant > 0 && !GlobalDataContainer.It.EvilPlantController.CanDigPlant)) { return false; }
        GroundType res = cell.resource;
        if (res != null)
        {
            if (res.type == GroundType.GroundTypeEnum.GTE_GREEN_CRYSTAL) { return GlobalDataContainer.It.resourcesControl.canDigGreenCrystals; }
            if (res.type == GroundType.GroundTypeEnum.GTE_BLUE_CRYSTAL) { return GlobalDataContainer.It.resourcesControl.canDigBlueCrystals; }
        }
        if (!cell.isEmpty()) { return true; }
        return false;
    }

	public bool IsDigableConstruction(int x, int y)
	{
		return IsDigableConstruction(new Vector2(x,y));
	}

	/// <summary>
	/// Asks the construction manager for a construction at pos. If it has a DigableBuilding
	/// component, that component decides for the position.
	/// </summary>
	public bool IsDigableConstruction(Vector2 pos)
	{
		ConstructionObject co = GlobalDataContainer.It.constrMgr.getConstructionByPos(pos);
		if (co == true)
		{
			var cd = co.GetComponent<DigableBuilding>();
			if (cd != null)
				return cd.isDiggableAt(pos);
		}

		return false;
	}

	public virtual bool isEmptyAt(int x, int y)
    {
        return grid[x * columnsCount + y].digged || grid[x * columnsCount + y].groundType == empty;
    }

    /// <summary>
    /// Keeps only the options where a worker can stand, in their input order.
    /// </summary>
    public virtual List<Vector2Int> getTileToWalkForConstructAt(Vector2Int[] possibleOptions)
    {
        List<Vector2Int> list = new List<Vector2Int>();

        foreach (Vector2Int o in possibleOptions)
        {
            int x = o.x;
            int y = o.y;
            if (canStandAt(x, y)) { list.Add(o); }
        }
        return list;
    }

    /// <summary>
    /// Returns the shared points list, which the next call clears and refills, or the shared
    /// blankList for a blocked cell. The candidates are the eight neighbours, plus (x, y - 2) when
    /// the cell below is empty and (x, y - 3) when the two cells below are empty. For example, at
    /// (10, 20) with (10, 19) and (10, 18) empty, (10, 18) and (10, 17) join the list if a worker
    /// can stand there.
    /// </summary>
    public virtual List<Vector2Int> getTileToWalkForDigAt(int x,int y)
    {
		if (blockedPoints[x,y])
		{
			return blankList;
		}

        neighbours[0] = new Vector2Int(x - 1, y + 1);
        neighbours[1] = new Vector2Int(x, y + 1);
        neighbours[2] = new Vector2Int(x + 1, y + 1);
        neighbours[3] = new Vector2Int(x - 1, y);
        neighbours[4] = new Vector2Int(x + 1, y);
        neighbours[5] = new Vector2Int(x - 1, y - 1);
        neighbours[6] = new Vector2Int(x, y - 1);
        neighbours[7] = new Vector2Int(x + 1, y - 1);

        //more options for digging dirt on a lower level for keeping the environment empty
        if (isEmptyAt(x, y - 1))
        {
            neighbours[8] = new Vector2Int(x, y - 2);
        }
        else
        {
            //some bad coords which won't be added for sure
            neighbours[8] = new Vector2Int(-1, -1);
        }
        if (isEmptyAt(x, y-1) && isEmptyAt(x, y-2))
        {
			neighbours[9] = new Vector2Int(x, y - 3);
        }
        else
        {
            //some bad coords which won't be added for sure
            neighbours[9] = new Vector2Int(-1, -1);
        }

        points.Clear();
        // The (-1, -1) placeholders give a negative flat index, so they fail isValidIndex.
        for (int i = 0; i < 10; i++)
        {
            int newX = neighbours[i].x;int newY = neighbours[i].y;
            if (isValidIndex(newX,newY) && canStandAt(newX,newY)) { 
                points.Add(neighbours[i]); 
            }
        }

		//for the optimization purposes if no positions for walking to - block this position
		if(points.Count == 0)
		{
			// The cell stays blocked on later calls until a setDiggedPointsBlocked method clears
			// it.
			blockedPoints[x, y] = true;
		}

        return points;
    }

    /// <summary>
    /// Removes every resource with the given typeID (default 4) from the grid and zeroes its
    /// resourceValue; ground types are left as they are.
    /// </summary>
    public virtual void removeResource(int id = 4)
    {
        for (int i = 0; i < columnsCount; i++)
        {
            for (int j = 0; j < rowsCount; j++)
            {
                if (grid[i * columnsCount + j].resource != null && grid[i * columnsCount + j].resource.typeID == id)
                {
                    grid[i * columnsCount + j].resource = null;
                    grid[i * columnsCount + j].resourceValue = 0;
                }
            }
        }
    }

    public void updateResources(){generator.updateResources();}

    public void clearLockedTiles(){generator.clearLockedTiles();}

    /// <summary>
    /// Recomputes walkable for every cell. A cell is walkable only if its ground is the empty
    /// asset, it is not on row 0, and either its construction is walkable with no dark marker or
    /// the cell below it (index - 1) is not empty. For example, an empty (3, 5) above soil at (3,
    /// 4) is walkable.
    /// </summary>
    public virtual void updateWalkable()
    {
        for (int i = 0; i < columnsCount; i++)
        {
            for (int j = 0; j < rowsCount; j++)
            {
                int index = i * columnsCount + j;
                if (grid[index].groundType != empty || j < 1)
                {
                    grid[index].walkable = false;
                }
                else
                {
                    grid[index].walkable = grid[index].canWalkOnConstruction() || grid[index - 1].groundType != empty;
                }
            }
        }
    }
}
