/*
 * Payload passed to event listeners: an arbitrary object plus a Vector3.
 */
using UnityEngine;

[System.Serializable]
public class EventParams
{
    public object goParam;
    public Vector3 vec3Param;
}
