/*
 * Extension methods that wrap Unity Vector3 and Vector2 values in Vector3Ser and Vector2Ser
 * through those types' constructors.
 */
using UnityEngine;

public static class VectorExtensions
{

    public static Vector3Ser ToSerializable(this Vector3 vector)
    {
        Vector3Ser result = new Vector3Ser(vector);
        return result;
    }

    public static Vector2Ser ToSerializable(this Vector2 vector)
    {
        Vector2Ser result = new Vector2Ser(vector);
        return result;
    }

}
