using UnityEngine;

/// <summary>
/// Asset holding a single Vector2 that several objects can reference.
/// </summary>
[CreateAssetMenu(menuName = "EngineAssets/System/Values/Vector2")]
public class Vector2Value : ScriptableObject
{
    public Vector2 value;
}
