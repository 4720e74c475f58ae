/*
 * Holds the state of one map cell: its ground and resource types, dig progress, construction info,
 * lock, artifact, evil-plant and battle-royale markers. saveValue snapshots most of these fields
 * into a private copy, and readCopy writes them back, so readCopy needs an earlier saveValue. The
 * query methods combine the cell's flags with global controllers reached through
 * GlobalDataContainer.It to decide whether the cell can be dug or stood on, and whether it counts
 * as empty or as solid ground.
 */
using System;
using UnityEngine;

[Serializable]
public class GroundCellHolder
{
	public GroundType groundType;
	public GroundType resource;
	public float resourceValue;
	public DecorationType decoType;
	public ConstructionMapInfo constructionInfo;
	public bool digged;
	public bool walkable;
	public bool artifact;
	public ArtifactData artifactData;
	public bool locked;
	public bool isDirtByPlayer;
	public float digPoints;
	/// <summary>
	/// Snapshot filled by saveValue; it stays null until the first call.
	/// </summary>
	private GroundCellHolder copy;
	public int battleRoyaleDark;
	public int battleRoyaleRed;
	public int specialObject = -1;
	public int evilPlant;
	public int evilPlantRot;
	public int evilPlantType;
	public CrystalRotation _rotation;

	public CrystalRotation GetRotation()
	{
		return _rotation;
	}

	public void SetRotation(CrystalRotation newRotation)
	{
		_rotation = newRotation;
	}

	/// <summary>
	/// Each call replaces any earlier snapshot with a new one.
	/// </summary>
	public void saveValue()
	{
		copy = new GroundCellHolder();
		copy.groundType = groundType;
		copy.resource = resource;
		copy.decoType = decoType;
		copy.digged = digged;
		copy.walkable = walkable;
		copy.artifact = artifact;
		copy.isDirtByPlayer = isDirtByPlayer;

		// The live cell's construction state is reset to passable with no construction before it
		// is copied, so the snapshot holds that reset state as well.
		constructionInfo.isPassable = true;
		constructionInfo.state = ConstructionMapInfo.ConstructState.NONE;

		copy.constructionInfo.constructionID = constructionInfo.constructionID;
		copy.constructionInfo = constructionInfo;
		copy.digPoints = digPoints;
		copy.resourceValue = resourceValue;
		copy.locked = locked;
		copy.specialObject = specialObject;

		copy.evilPlant = evilPlant;
		copy.evilPlantRot = evilPlantRot;
		copy.evilPlantType = evilPlantType;
		copy._rotation = _rotation;
	}

	public void readCopy()
	{
		groundType = copy.groundType;
		decoType = copy.decoType;
		digged = copy.digged;
		walkable = copy.walkable;
		artifact = copy.artifact;
		// Artifact data is cleared rather than restored, and the battle-royale counters are left
		// as they are.
		artifactData = null;
		isDirtByPlayer = copy.isDirtByPlayer;
		digPoints = copy.digPoints;
		constructionInfo = copy.constructionInfo;
		resource = copy.resource;
		resourceValue = copy.resourceValue;
		locked = copy.locked;
		specialObject = copy.specialObject;
		evilPlant = copy.evilPlant;
		evilPlantRot = copy.evilPlantRot;
		evilPlantType = copy.evilPlantType;
		_rotation = copy._rotation;
	}

	public void setGroundWalkable(bool canWalk)
	{
		walkable = canWalk;
	}

	public virtual bool hasConstruction() { return constructionInfo.state != ConstructionMapInfo.ConstructState.NONE; }

	public virtual bool isConstructionBuilt() { return constructionInfo.state == ConstructionMapInfo.ConstructState.CONSTRUCTED; }

	public bool canWalkOnConstruction() { return battleRoyaleDark == 0 && constructionInfo.isWalkable; }

	/// <summary>
	/// Digging needs all of these: no dark battle-royale marker, ground that is undug, non-empty
	/// and diggable, no lock, an evil plant only when the plant controller allows digging plants,
	/// and an artifact only when artifacts are unlocked.
	/// </summary>
	public virtual bool isDiggable()
	{
		if (battleRoyaleDark == 0 && isDiggableNotLock() && !locked)
		{
			if (evilPlant == 0 || GlobalDataContainer.It.EvilPlantController.CanDigPlant)
			{
				return IsArtifactUnlocked();
			}
		}
		return false;
	}

	/// <summary>
	/// A cell without an artifact passes. For an artifact cell the result is the artifacts
	/// controller's Unlocked flag, which is also written to the log.
	/// </summary>
	private bool IsArtifactUnlocked()
	{
		if (!artifact)
			return true;

		Debug.Log(GlobalDataContainer.It.ArtifactsController.Unlocked);
		return GlobalDataContainer.It.ArtifactsController.Unlocked;
	}

	public virtual bool isDiggableNotLock() { return !digged && !isEmpty() && groundType.isDiggable(); }

	/// <summary>
	/// A cell is passable when it is walkable and not dark, has no construction or a passable one,
	/// has an evil plant only if plants may be dug, and holds no artifact.
	/// </summary>
	public virtual bool isPassable()
	{
		if (walkable && battleRoyaleDark == 0)
		{
			if (!hasConstruction() || constructionInfo.isPassable)
			{
				if (evilPlant == 0 || GlobalDataContainer.It.EvilPlantController.CanDigPlant)
				{
					return !artifact;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Only construction ID 1 counts here, while MapGrid.isLadderAt also accepts other ladder IDs.
	/// </summary>
	public bool IsLadder()
	{ return constructionInfo.constructionID == 1; }

	public virtual bool hasResource() { return resource != null; }

	/// <summary>
	/// This compares the ground's typeID, not its enum type, with 0. A cell with a nonzero
	/// evilPlant or an artifact is never empty.
	/// </summary>
	public virtual bool isEmpty()
	{
		if (groundType == null || groundType.getType() == 0)
		{
			if (evilPlant == 0)
			{
				return !artifact;
			}
		}
		return false;
	}

	/// <summary>
	/// Only soil, metal, coal and steel count as solid ground. Crystals, empty and battle-royale
	/// types and any other value return false.
	/// </summary>
	public bool isGround()
	{
		if (groundType == null)
		{
			return false;
		}

		switch (groundType.type)
		{
			case GroundType.GroundTypeEnum.GTE_SOIL:
			case GroundType.GroundTypeEnum.GTE_METAL:
			case GroundType.GroundTypeEnum.GTE_COAL:
			case GroundType.GroundTypeEnum.GTE_STEEL:
				return true;
			default:
			case GroundType.GroundTypeEnum.GTE_EMPTY:
			case GroundType.GroundTypeEnum.GTE_BLUE_CRYSTAL:
				return false;
		}
	}
}
