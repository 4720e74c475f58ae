/*
 * Describes a buildable structure as a Unity asset and maps its 8×8 footprint masks onto map
 * tiles. ConstructionDataInfo holds 64-entry masks indexed row*8+column, where the row adds to y
 * and the column adds to x from a start tile. BaseConstruction walks these masks to list occupied,
 * walk-to and use-from tiles, and to size and centre the building. Each setOn...State method
 * passes a lifecycle stage to setStateForConstructOnMap, which writes state, ID, walkability and
 * passability onto the shared map and then refreshes the A* grid. Production queries go to
 * productManagement keyed by role.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-cell masks for an 8×8 footprint, read as index i*8+j with i as the y offset and j as the x
/// offset from the start tile, so every array is expected to hold at least 64 entries.
/// </summary>
[System.Serializable]
public class ConstructionDataInfo
{
	[SerializeField]
	public bool[] constructionSize;
	[SerializeField]
	public bool[] constructionSizeWalkable;
	[SerializeField]
	public bool[] constructionWalkable;
	/// <summary>
	/// A true entry makes the tile impassable once the building is placed; the passability flag is
	/// written as the negation of this value.
	/// </summary>
	[SerializeField]
	public bool[] constructionBlockmap;
	/// <summary>
	/// Per-cell directions from which a character may act on the cell, used to build the list of
	/// walk-to tiles.
	/// </summary>
	[SerializeField]
	public MapTileAllowActionDirection[] constructionActionDirections;
	/// <summary>
	/// Same shape as constructionActionDirections, but read when collecting the tiles from which
	/// use of the building starts.
	/// </summary>
	[SerializeField]
	public MapTileAllowActionDirection[] startUseConstructioAllowedPositions;
	[SerializeField]
	public bool[] electricityConnectionAllowedPositions;
	[SerializeField]
	public bool[] waterConnectionAllowedPositions;
}

[System.Serializable]
public class BuildingType
{
    public enum Type
    {
        MANUFACTURE,
        PRODUCTION,
        LIGHT,
        MOVEMENT,
        PROVIDE,
        TORTURE,
        RESEARCH,
        MAGAZINE,
        DECORATION,
        DEVIL,
        SPECIAL,
        SKILLS
    }

    public Type type;
    public ObjectLocalizedText typeLocalizedText;

    public string getTypeText()
    {
	    return typeLocalizedText.getText();
    }

    public void initLocalization()
    {
	    typeLocalizedText.updateText();
    }

}

[CreateAssetMenu(menuName = "HellAssets/Data/Constructions/ConstructionTypes")]
[System.Serializable]
public class BuildingTypes : ScriptableObject
{
    public List<BuildingType> types = new List<BuildingType>();
    private bool localizationInited = false;

    /// <summary>
    /// List.Find returns the first entry with a matching enum value, or null when no entry matches.
    /// </summary>
    public BuildingType findType(BuildingType.Type type)
    {
        return types.Find(typeL => typeL.type == type);
    }

    public void initLocalization()
    {
        if (localizationInited == true)
        {
            return;
        }

        foreach (var typeL in types)
        {
            typeL.initLocalization();
        }

        localizationInited = false;
    }
}

[System.Serializable]

public class BaseConstruction : ScriptableObject, ISerializationCallbackReceiver, INotifier
{
    [SerializeField]
    protected ConstructionDataInfo elements = new ConstructionDataInfo();
    private NoResourcesParams _noResParams;
    [System.Serializable]
    public class BuildingDesc
    {
	    [Header("Name")] 
        public string name;
        public ResourcesValues cost;
        
        /// <summary>
        /// Null when no upgrade asset is assigned, because of the null-conditional access.
        /// </summary>
        public ResourcesValues upgradeCost { get { return upgradeBuildingOption?.desc.cost; } }
	    [Header("Upgrade building")]
        public BaseConstruction upgradeBuildingOption;
        public int ReplaceConstrGroup;
        public int EcoType;
        public HellProgressPerk lockedByPerk;

	    [Header("Description")]
        public string desc;
        public string constructionTypeString;
        public BuildingType.Type constructionType;

	    [Header("Visual")]
        public Sprite outlineBuildingCard;
        public Sprite outlineBuildingsPanel;
        public Sprite iconBuildingPanel_BuildingType;
        
	    [Header("Localization")]
        public ObjectLocalizedText buildingName;
        public ObjectLocalizedText buildingDescription;
        public ObjectLocalizedText buildingDescriptionInBuildingPaneel;
        public string localization_desc_category;
        public string localization_desc_name;
        public string localization_name_displayedName;
        public bool showTextOnHover;
        public ObjectLocalizedText HoverText;
        public string CachedHoverText;
        
        public  DlcContent DLCContent;
        public bool needSimToBuild = true;
        public bool needSimToDeconstruct = true;
        public List<BuildingCategory> categoriesInBuildingPanel = new List<BuildingCategory>();
    }
    [System.Serializable]
    public class FloorSegmentModule
    {
	    public bool active;
	    public Sprite leftSprite;
	    public Sprite centerSprite;
	    public Sprite singleSprite;
	    public Sprite rightSprite;
	    public string rendererPath;
    }
        
    public enum BuildingRole
    {
	    DEFAULT,
	    PRODUCTION,
	    TORTURE,
	    SUMMON,
	    RESEARCH,
	    MANUFACTURE,
	    MANUFACTURE_PROVIDE,
	    PRODUCTION_PROVIDE,
	    PROVIDE,
	    DECORATION,
	    MONUMENT,
	    CRYSTALS,
	    DEVIL,
	    SUMMON_DEVIL,
	    SPECIAL,
	    ARTIFACTS,
	    FUSE,
	    CRYSTAL_LENS,
	    MONUMENT_LUCIFER,
	    MARKET,
	    LIGHT,
	    WALLOFLEGENDS,
	    HELLPROGRESS,
	    REPLACE_SINNER,
	    OVEN,
	    FLOOR,
	    LESS_EXPENSIVE,
    }
   
    [Header("Add to building List")]
    public bool addToBuildingList = true; 

    [Header("Construction Level")]
    public int constructionLevel = 1;
    public int minNeedToSatisfy = 500;
    public int targetContentValue = 200;

	[Header("Gameplay data")]
    public BuildingDesc desc;
    [Header("Floor segment data")]
    public FloorSegmentModule floorSegment;
    [Header("Building Traits")]
    public CharacterSubTrait[] buildingTraits = new CharacterSubTrait[8];

	[Header("Is Non interactive building")]
	public bool nonInteractive;
	[Header("Should sim back to construction after needs")]
	public bool simShouldComeBack;
	[Header("Construction Task Type")]
	public TaskByTypeImage.TaskByType constructionTaskType;
	
	[Header("Construction Production")]
	public BuildingRole role;
	[Tooltip("Shall this building raise an event on completing cycle?")]
	public bool RaiseEventOnCycleEnd;
	
	public ConstructionProduct productManagement;
    public CharacterSkill buildingSkill;

    [Header("Render Order")]
    public int renderLayer;
    public int renderLayer_construction = -1;
    public int renderLayer_deconstruct = -1;
    public int renderLayer_ProgressBar_Build = -1;
    public int renderLayer_ProgressBar_Deconstruct = -1;

	[Header("Base Construction")]
	public RuntimeAnimatorController mainAnimator;
	public bool canBeBuildByDrag;
	public bool buildByDragVerticalLock;
	public bool buildByDragHorizontalLock;
	public int buildAnimType;
	public float sizeSquare;
	public Vector2 centerPoint;
	public Vector2 localOffset;
	[Tooltip("Offset dla położenia dymku z warningiem nad budynkiem")]
	public Vector2 warningCloudOffset;
	
	public Vector2 warningCloudOffsetNoSinners;
	public Vector2 warningCloudOffsetNoPath;
	
	[Tooltip("Offset dla położenia znacznika zaznaczenia nad budynkiem")]
	public Vector2 seletionIndicatorOffset;
	public int constructionID;
	[Header("Decoration overlay radius")]
	public float decorationImpactRadius = 5;
	public string constructionName = "Construction";
	public int workPointsToBuild = 400;
	

	public ConstructionDataInfo getConstrElements()
	{
		return elements;
	}
	/// <summary>
	/// Counts only the first eight mask entries, which is footprint row 0, the bottom row. For
	/// example, if cells 2, 3 and 4 of that row are set, the result is 3.
	/// </summary>
	public int getBottomSize()
	{
		int ret = 0;
		for (int i = 0; i < 8; i++)
			if (elements.constructionSize[i])
				ret++;

		return ret;
	}

	/// <summary>
	/// Builds the resource list once from the role's required resources and caches it, then
	/// refreshes each IsAvailable flag on every call. The serialization callbacks clear the cache,
	/// so it is rebuilt from the current production data.
	/// </summary>
	public NoResourcesParams GetNoResourceParams()
	{
		if (_noResParams == null)
		{
			_noResParams = new NoResourcesParams();
			_noResParams.ResourcesToProduce = productManagement.getType(role).getManufaccturedResources();
			ResourceType[] resources =  productManagement.getType(role).getRequiredResources();
			_noResParams.Resources = new AvailableResource[resources.Length];
			for (int i = 0; i < resources.Length; i++)
			{
				_noResParams.Resources[i].Type = resources[i];
			}
		}

		for (int i = 0; i < _noResParams.Resources.Length; i++)
		{
			_noResParams.Resources[i].IsAvailable =
				productManagement.getType(role).CheckEnoughResourcesOfType(_noResParams.Resources[i].Type);
		}

		return _noResParams;
	}

	/// <summary>
	/// Returns the highest occupied row index plus one. The rows are scanned in increasing order,
	/// so each occupied row overwrites ret with its index. For example, if rows 0 and 2 are
	/// occupied, ret ends at 2 and the method returns 3. A footprint with no occupied cell gives 1.
	/// </summary>
	public int getHeight()
	{
		int ret = 0;
		for (int i = 0; i < 8; i++)
			for (int j = 0; j < 8; j++)
				if (elements.constructionSize[i * 8 + j]) 
					if (i + 1 >= ret)
						ret = i;
		return ret+1;
	}

	public ConstructionLayerData[] layers;
	[Header("Usage")]
	public ConstructionLayerData[] layersForCharUse;

	public int maxCountOnMap;
	public int maxCharsUsingObject = 1;
	
	public bool canBeUsedByCharacter;
	public bool canByUsedDirectlyByPlayer;
	public bool useOffsetOnUse = false;

	public CharacterModifier modifierOnCycleEnd;

    [Header("Flags")]
    public bool hasToBeInAir;
    public bool canStandEverywhere;
    public bool canStandOnConstructed;
    public bool canStandOnPlatform;
    public bool canStandOnConstruction;
    public bool canStandOnFloor = true;
    public bool lockGround = true;
    public bool treatAsGround;
    public bool isSpecialBuilding;
    public bool changeWalkables;
    public bool lockBuildInDirt;
    public bool lockDeconstruction;
    public bool improvedInfrastructurePerk;

    [Header("Sounds")] public BuildingAudioSet BuildingAudioSet;

    [Header("Devil's settings")]
    public float devilTimeMin;
    public float devilTimeMax;
    public float devilTime;

    public bool isDevil = false;
    public LegendModifier devilModifier;
    public DevilEffect devilEffect;

    public bool DevilNameGenerated = false;
    public ObjectLocalizedText DevilGenericName;
    public ObjectLocalizedText DevilDescText;
    public string DevilNameGeneratedString;
    public Sprite DevilAvatar;
    [SerializeField] private Vector2 devilCardCensorPosition;

    /// <summary>
    /// Takes the price from the first resource value. A free-devil event returns 0 before any
    /// discount is checked. While the half-price timer is positive, the discount is cost*value
    /// truncated to an int and then subtracted. For example, cost 15 with value 0.5 gives 15 - 7 =
    /// 8.
    /// </summary>
    public int GetDevilCost()
    {
        int cost = desc.cost.resourceValues[0].value;
        if (GlobalDataContainer.It.hellProgressController.RandomEventsFreeDevil)
            return 0;
        if (GlobalDataContainer.It.hellProgressController.RandomEventsDevilsHalfPrizeTime > 0)
            return cost - (int) (cost * GlobalDataContainer.It.hellProgressController.RandomEventsDevilsHalfPrizeValue);
        return cost;
    }
    
    /// <summary>
    /// Matches the asset itself or up to two upgrade steps above it, that is the given
    /// construction's upgrade and that upgrade's upgrade; a third upgrade level is not checked.
    /// </summary>
    public bool MatchesThisOrUpgrades(BaseConstruction constructionToMatch)
    {
		if (Equals(constructionToMatch))
			return true;
	    if (Equals(constructionToMatch.desc.upgradeBuildingOption))
		    return true;
	    if (constructionToMatch.desc.upgradeBuildingOption != null && Equals(constructionToMatch.desc.upgradeBuildingOption.desc.upgradeBuildingOption))
		    return true;
	    return false;
    }
    /// <summary>
    /// Linear scan over the slots that compares trait names exactly and ignores null slots.
    /// </summary>
    public bool hasTrait(string traitName)
	{
		for (int i = 0; i < buildingTraits.Length; i++)
		{
			if (buildingTraits[i] != null && buildingTraits[i].subTraitName.Equals(traitName) == true)
				return true;
			
		}
		
		return false;
		
	}

	public bool hasTrait(int traitID)
	{
		for (int i = 0; i < buildingTraits.Length; i++)
		{
			if (buildingTraits[i] != null && buildingTraits[i].id == traitID)
				return true;
			
		}
		
		return false;
		
	}

	public virtual bool isSpriteBased()
	{
		return false;
	}

	public bool SpawnedInGame { get; set; }

	public virtual float getCycleTime()
	{
		return productManagement.getCycleTime(role);
	}
	
	public Vector2 DevilCardCensorPosition { get { return devilCardCensorPosition; } }

	/// <summary>
	/// Each set mask cell becomes one tile. For example, index 9 is i=1, j=1, which gives
	/// (startPos.x+1, startPos.y+1).
	/// </summary>
	public virtual List<Vector2> getConstructionPositions(Vector2 startPos)
	{
		List<Vector2> constrPositions = new List<Vector2>();

		for (int i = 0; i < 8; i++)
			for (int j = 0; j < 8; j++)
				if (elements.constructionSize[i * 8 + j]) constrPositions.Add(new Vector2(startPos.x + j, startPos.y + i));

		return constrPositions;
	}

	public static event Action<BaseConstruction> OnBuildingConstructed;

	/// <summary>
	/// Reports the building as locked as soon as any tile under its footprint is locked on the
	/// global map.
	/// </summary>
	public bool isBuildingLocked(Vector2 startPos)
	{
		var map = GlobalDataContainer.It.mapInfo.map;

		for (int i = 0; i < 8; i++)
			for (int j = 0; j < 8; j++)
				if (elements.constructionSize[i * 8 + j])
				{
					if (map.isLockedAt(new Vector2(startPos.x + j,startPos.y + i)))
						return true;
				}

		return false;
	}

	public virtual List<Vector2> getDeconstructionPositions(Vector2 startPos)
	{
		List<Vector2> deconstrPos = new List<Vector2>();

		for (int i = 0; i < 8; i++)
			for (int j = 0; j < 8; j++)
				if (elements.constructionSize[i * 8 + j]) deconstrPos.Add(new Vector2(startPos.x + j, startPos.y + i));

		return deconstrPos;
	}

	/// <summary>
	/// For each occupied cell, canActAt(a, b) is read as an x offset of a-1 and a y offset of b-1
	/// around that cell, so (1,1) is the cell itself and (0,0) is its lower-left neighbour. Nothing
	/// removes duplicates, so a tile can appear more than once when neighbouring cells both allow
	/// it.
	/// </summary>
	public virtual List<Vector2> getWalkConstructionPositions(Vector2 startPos)
	{
		List<Vector2> walkPos = new List<Vector2>();

		for (int i = 0; i < 8; i++)
			for (int j = 0; j < 8; j++)
				if (elements.constructionSize[i * 8 + j])
				{
					MapTileAllowActionDirection allowedDirections =
						elements.constructionActionDirections[i * 8 + j];

					if (allowedDirections.canActAt(1, 1))
						walkPos.Add(new Vector2(startPos.x + j, startPos.y + i));

					if (allowedDirections.canActAt(0, 0))
						walkPos.Add(new Vector2(startPos.x + j - 1, startPos.y + i - 1));

					if (allowedDirections.canActAt(0, 1))
						walkPos.Add(new Vector2(startPos.x + j - 1, startPos.y + i));

					if (allowedDirections.canActAt(0, 2))
						walkPos.Add(new Vector2(startPos.x + j - 1, startPos.y + i + 1));

					if (allowedDirections.canActAt(1, 2))
						walkPos.Add(new Vector2(startPos.x + j, startPos.y + i + 1));

					if (allowedDirections.canActAt(2, 2))
						walkPos.Add(new Vector2(startPos.x + j + 1, startPos.y + i + 1));

					if (allowedDirections.canActAt(2, 1))
						walkPos.Add(new Vector2(startPos.x + j + 1, startPos.y + i));

					if (allowedDirections.canActAt(2, 0))
						walkPos.Add(new Vector2(startPos.x + j + 1, startPos.y + i - 1));

					if (allowedDirections.canActAt(1, 0))
						walkPos.Add(new Vector2(startPos.x + j, startPos.y + i - 1));
				}

		return walkPos;
	}
	
	public bool isProvideType()
	{
		return role == BuildingRole.PROVIDE || role == BuildingRole.MANUFACTURE_PROVIDE || role == BuildingRole.PRODUCTION_PROVIDE;
	}

	/// <summary>
	/// Uses the same neighbour layout as getWalkConstructionPositions, but reads
	/// startUseConstructioAllowedPositions to find the tiles from which a character starts using
	/// the building.
	/// </summary>
	public virtual List<Vector2> getWalkForUseConstructionPositions(Vector2 startPos)
	{
		List<Vector2> pps = new List<Vector2>();

		for (int i = 0; i < 8; i++)
			for (int j = 0; j < 8; j++)
				if (elements.constructionSize[i * 8 + j])
				{
					MapTileAllowActionDirection allowedDirections =
						elements.startUseConstructioAllowedPositions[i * 8 + j];

					if (allowedDirections.canActAt(1, 1))
						pps.Add(new Vector2(startPos.x + j, startPos.y + i));

					if (allowedDirections.canActAt(0, 0))
						pps.Add(new Vector2(startPos.x + j - 1, startPos.y + i - 1));

					if (allowedDirections.canActAt(0, 1))
						pps.Add(new Vector2(startPos.x + j - 1, startPos.y + i));

					if (allowedDirections.canActAt(0, 2))
						pps.Add(new Vector2(startPos.x + j - 1, startPos.y + i + 1));

					if (allowedDirections.canActAt(1, 2))
						pps.Add(new Vector2(startPos.x + j, startPos.y + i + 1));

					if (allowedDirections.canActAt(2, 2))
						pps.Add(new Vector2(startPos.x + j + 1, startPos.y + i + 1));

					if (allowedDirections.canActAt(2, 1))
						pps.Add(new Vector2(startPos.x + j + 1, startPos.y + i));

					if (allowedDirections.canActAt(2, 0))
						pps.Add(new Vector2(startPos.x + j + 1, startPos.y + i - 1));

					if (allowedDirections.canActAt(1, 0))
						pps.Add(new Vector2(startPos.x + j, startPos.y + i - 1));
				}

		return pps;
	}

	/// <summary>
	/// Horizontally centred on the bottom row and raised by the full height. For example, a bottom
	/// size of 3 and a height of 2 give startPos + (1.5, 2).
	/// </summary>
	public Vector2 getConstructionTopPosition(Vector2 startPos)
	{
		return startPos + new Vector2((float)this.getBottomSize() * 0.5f, (float)this.getHeight());
	}

	/// <summary>
	/// Centre of the bounding box of the occupied cells, in tile units. For example, cells in
	/// columns 0–2 and rows 0–1 give an offset of (1, 0.5).
	/// </summary>
	public Vector2 getConstructionCenterPosition(Vector2 startPos)
	{
		int minX = 10000;
		int maxX = -1000;
		int minY = 1000;
		int maxY = -1000;

		for (int i = 0; i < 8; i++)
			for (int j = 0; j < 8; j++)
				if (elements.constructionSize[i * 8 + j])
				{
					if (i < minY) minY = i;
					if (i > maxY) maxY = i;
					if (j < minX) minX = j;
					if (j > maxX) maxX = j;
				}

		var center = new Vector2((maxX + minX) * 0.5f, (minY + maxY) * 0.5f);

		return startPos + center;
	}

	/// <summary>
	/// Acts only when the object is in the WORKING status. Walkability is copied for cells in the
	/// walkable mask only when changeWalkables is set, and passability is set for every occupied
	/// cell.
	/// </summary>
	public virtual void setWalkablesForConstructed(ConstructionObject obj)
	{
		if (obj.status == ConstructionObject.ConstructionStatus.WORKING)
		{
			Vector2 pos = obj.pos;
			TileDynamicInfo ti;
			for (int i = 0; i < 8; i++)
			for (int j = 0; j < 8; j++)
			{
				if (elements.constructionSizeWalkable[i * 8 + j])
				{
					ti = GlobalDataContainer.It.mapInfo.map.getTileInfo(new Vector2(pos.x + j, pos.y + i));
					if (changeWalkables)
						ti.cellInfo.constructionInfo.isWalkable = elements.constructionWalkable[i * 8 + j];
				}
				if (elements.constructionSize[i * 8 + j])
				{
					ti = GlobalDataContainer.It.mapInfo.map.getTileInfo(new Vector2(pos.x + j, pos.y + i));
					ti.cellInfo.constructionInfo.isPassable = !elements.constructionBlockmap[i * 8 + j];
				}
			}
		}
	}

	/// <summary>
	/// Cells in the walkable mask get their mask value only once CONSTRUCTED; in every other state
	/// they become unwalkable, and both cases require changeWalkables. Occupied cells get the new
	/// state and this constructionID. They follow the blockmap in the four active states and become
	/// passable in any other state, such as NONE.
	/// </summary>
	public virtual void setStateForConstructOnMap(ConstructionObject obj, ConstructionMapInfo.ConstructState newState)
	{
		Vector2 pos = obj.pos;
		TileDynamicInfo ti;
		for (int i = 0; i < 8; i++)
			for (int j = 0; j < 8; j++)
			{
				if (elements.constructionSizeWalkable[i * 8 + j])
				{
					ti = GlobalDataContainer.It.mapInfo.map.getTileInfo(new Vector2(pos.x + j, pos.y + i));
					if (newState == ConstructionMapInfo.ConstructState.CONSTRUCTED)
					{
						if (changeWalkables)
							ti.cellInfo.constructionInfo.isWalkable = elements.constructionWalkable[i * 8 + j];
					}
					else
					{
						if (changeWalkables)
							ti.cellInfo.constructionInfo.isWalkable = false;
					}
				}
				if (elements.constructionSize[i * 8 + j])
				{
					ti = GlobalDataContainer.It.mapInfo.map.getTileInfo(new Vector2(pos.x + j, pos.y + i));
					// A missing tile ends the whole pass at once, so the A* refresh below does not
					// run either.
					if (ti == null) return;

					ti.cellInfo.constructionInfo.state = newState;
					ti.cellInfo.constructionInfo.constructionID = constructionID;

					if (newState == ConstructionMapInfo.ConstructState.PREPARE_BUILD ||
					    newState == ConstructionMapInfo.ConstructState.CONSTRUCTING ||
					    newState == ConstructionMapInfo.ConstructState.CONSTRUCTED ||
					    newState == ConstructionMapInfo.ConstructState.DECONSTRUCTING)
					{
						ti.cellInfo.constructionInfo.isPassable = !elements.constructionBlockmap[i * 8 + j];
					}
					else
					{
						ti.cellInfo.constructionInfo.isPassable = true;
					}
				}
			}
		
		GlobalDataContainer.It.aStarController.updateAStarMap();
		// The walkable grid is recomputed only when the building finishes or starts
		// deconstructing, while the A* map above is refreshed on every state change.
		if(newState == ConstructionMapInfo.ConstructState.CONSTRUCTED || newState == ConstructionMapInfo.ConstructState.DECONSTRUCTING)
			GlobalDataContainer.It.mapInfo.map.updateWalkable();
	}

	/// <summary>
	/// Only an exact whole-tile offset matches, because the float offset is compared with the
	/// integer indices. Negative offsets are rejected before the scan.
	/// </summary>
	public bool isPositionInConstruction(Vector2 startPos, Vector2 testedPos)
	{
		Vector2 dif = testedPos - startPos;
		if (dif.x < 0 || dif.y < 0)
			return false;

		for (int i = 0; i < 8; i++)
			for (int j = 0; j < 8; j++)
				if (elements.constructionSize[i * 8 + j] && dif.x == j && dif.y == i)
					return true;

		return false;
	}

	public virtual void setOnPrepareForBuildState(ConstructionObject obj)
	{
		setStateForConstructOnMap(obj, ConstructionMapInfo.ConstructState.PREPARE_BUILD);
	}

	public virtual void setOnConstructionState(ConstructionObject obj)
	{
		setStateForConstructOnMap(obj, ConstructionMapInfo.ConstructState.CONSTRUCTING);
	}

	public virtual void setOnWorkingState(ConstructionObject obj)
	{
		// The static event fires before the tiles are updated, so listeners still see the previous
		// map state.
		OnBuildingConstructed?.Invoke(this);
		setStateForConstructOnMap(obj, ConstructionMapInfo.ConstructState.CONSTRUCTED);
		GlobalDataContainer.It.aStarController.updateAStarMap();
	}

	public virtual void setOnDestroyingState(ConstructionObject obj)
	{
		setStateForConstructOnMap(obj, ConstructionMapInfo.ConstructState.DECONSTRUCTING);
	}

	public virtual void setOnDestroyedState(ConstructionObject obj)
	{
		setStateForConstructOnMap(obj, ConstructionMapInfo.ConstructState.NONE);
	}

	public virtual void updateVisual(ConstructionObject obj)
	{
	}
  
	public virtual Sprite updateVisualWithIndex(ConstructionObject obj, int index)
	{
		return null;
	}

	/// <summary>
	/// Both serialization callbacks drop the cached shortage data so that GetNoResourceParams
	/// rebuilds it on its next call.
	/// </summary>
	public void OnBeforeSerialize()
	{
		_noResParams = null;
	}

	public void OnAfterDeserialize()
	{
		_noResParams = null;
	}

	/// <summary>
	/// Refreshes the localized name before reading it, so the current language is used.
	/// </summary>
	public string GetNotificationDisplayName()
	{
		desc.buildingName.updateText();
		return desc.buildingName.getText();
	}

	public Vector2 GetNotificationPosition()
	{
		return Vector2.zero;
	}

	public Transform GetFollowTransform()
	{
		return null;
	}
}
