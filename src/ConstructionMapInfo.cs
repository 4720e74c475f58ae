/*
 * Serializable record of a construction's build state, ID, and passable and walkable flags.
 */
using System;

[Serializable]
public struct ConstructionMapInfo
{
    [Serializable]
    public enum ConstructState
    {
        NONE,
        PREPARE_BUILD,
        CONSTRUCTING,
        CONSTRUCTED,
        DECONSTRUCTING
    }
    
    /// <summary>
    /// The constructor is private, so outside code gets the default NONE, 0, false, false or sets
    /// the public fields directly.
    /// </summary>
    private ConstructionMapInfo(ConstructState state_, bool isPassable_, bool isWalkable_, int constructionID_)
    {
        state = state_;
        isPassable= isPassable_;
        isWalkable = isWalkable_;
        constructionID = constructionID_;
    }

    public ConstructState state;
    public int constructionID;
    public bool isPassable;
    public bool isWalkable;
}
