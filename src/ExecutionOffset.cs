/*
 * Serializable named 2D offset tagged with an integer execution type.
 */
using UnityEngine;

[System.Serializable]
public struct ExecutionOffset
{
    public string Name;
    public int ExecutionType;
    public Vector2 Offset;
}
