/*
 * Serializable pairing of an effect object with its integer 2D size.
 */
using UnityEngine;

[System.Serializable]
public struct FXWithSize
{
    public GameObject FXObject;
    public Vector2Int FXSize;
}
