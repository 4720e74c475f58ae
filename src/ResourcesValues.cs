/*
 * Serializable list of type and amount pairs, with lookups by type. Each lookup takes the first
 * matching entry. A missing type gives 0, null or -1 respectively, so GetResourceValue cannot tell
 * a missing type from an explicit zero entry.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ResourcesValues
{
    public List<ResourceValue> resourceValues = new List<ResourceValue>();
    
    public int GetResourceValue(ResourceType type)
    {
        foreach (var value in resourceValues)
        {
            if (value.type.Equals(type))
            {
                return value.value;
            }
        }

        return 0;
    }
    
    public ResourceValue GetResource(ResourceType type)
    {
        foreach (var value in resourceValues)
        {
            if (value.type.Equals(type))
            {
                return value;
            }
        }

        return null;
    }
    
    public int GetResourceIndex(ResourceType type)
    {
        // Uses the same first-match rule as the lookups above; -1 means no entry.
        return resourceValues.FindIndex(item => item.type == type);
    }
}
