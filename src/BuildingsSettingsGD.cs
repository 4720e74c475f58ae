/*
 * Serializable data for building types. BuildingDataGD holds one building's placement, rendering,
 * construction, usage and resource-cost settings, and BuildingsSettingsGD holds the list of them.
 * Both derive from DataAbstract and carry no logic, so their values come from whatever fills the
 * serialized fields.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BuildingDataGD : DataAbstract
{
    [SerializeField]
    public string name;
    [SerializeField]
    public int id;
    [SerializeField]
    public bool canBeBuildByDrag;

    /// <summary>
    /// 0 - FrontOfPlayer,
    /// 1 - InFrontOfWalls,
    /// 2 - OnPlayersHead,
    /// 3 - Walls,
    /// 4 - AfterWalls
    /// </summary>
    [SerializeField]
    public int renderLayer;

    /// <summary>
    /// 0 - NeedsToBePutOntoTile,
    /// 1 - FlyingUp, 
    /// 2 - WorksLika a rail,
    /// 3 - CanBePutDirectlyFromAnyRotataion,
    /// 4- RotatedByCursor?
    /// </summary>
    [SerializeField]
    public int buildAnimType;
    [SerializeField]
    public int sizeSquare;
    [SerializeField]
    public Vector2 localCenterPoint;
    [SerializeField]
    public int workPointsToBuild;
    [SerializeField]
    public int maxCharsUsingCharacters;
    [SerializeField]
    public float useTime;
    [SerializeField]
    public bool canBeUsedByCharacters;
    [SerializeField]
    public bool hasToBeInAir;
    [SerializeField]
    public bool canBeBuildEverywhere;
    [SerializeField]
    public bool canStandOnFloor;
    [SerializeField]
    public bool canStandOnOtherBuilding;
    [SerializeField]
    public bool canStandOnBuildingInConstruction;
    /// <summary>
    /// Per its note, treatItAsGround only works for buildings whose renderLayer is 3 or 4, the
    /// Walls and AfterWalls codes listed above.
    /// </summary>
    [SerializeField]
    /// <summary>
    /// Can only be on layer 3/4 to work
    /// </summary>
    public bool treatItAsGround;
    /// <summary>
    /// The six cost fields give the amount of each resource a building needs, one int per resource.
    /// </summary>
    [SerializeField]
    public int dirtCost;
    [SerializeField]
    public int metalCost;
    [SerializeField]
    public int coalCost;
    [SerializeField]
    public int steelCost;
    [SerializeField]
    public int blueCrystalsCost;
    [SerializeField]
    public int greenCrystalsCost;
    [SerializeField]
    public string description;
}
[System.Serializable]
public class BuildingsSettingsGD : DataAbstract
{
    [SerializeField]
    public List<BuildingDataGD> buildings;
}
