/*
 * Serializable pair of a resource type and an integer amount.
 */
using System;

[Serializable]
public class ResourceValue
{
    public ResourceType type;
    public int value;
}
