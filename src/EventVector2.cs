/*
 * Serializable UnityEvents passing a Vector2, or a Vector2 and an int, that can be wired in the
 * Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;



[System.Serializable]
public class EventVector2 : UnityEvent<Vector2>
{
}

[System.Serializable]
public class EventVector2Int : UnityEvent<Vector2, int>
{
}
