/*
 * Serializable game-wide settings: starting map position, character limit, spawn time and map
 * size.
 */
using UnityEngine;

[System.Serializable]
public class GlobalSettings : DataAbstract
{
    [SerializeField]
    public Vector2 startGameInMapPosition;
    [SerializeField]
    public int maxCharactersCount;
    [SerializeField]
    public int charSpawnTime;
    [SerializeField]
    public int mapSize;
}
