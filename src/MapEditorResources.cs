using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Simple script for easily loading resource for map editor. Scriptable Object.
/// </summary>
[CreateAssetMenu(menuName = ("HellAssets/Data/MapEditor/MapEditorResources"))]
public class MapEditorResources : ScriptableObject
{
    public List<MapEditorResource> resources = new List<MapEditorResource>();
    // returns first occurence of resource for type
    public MapEditorResource getResourceByType(GroundType.GroundTypeEnum type)
    {
        for (int i = 0; i < resources.Count; i++)
        {
            if (type == resources[i].Type.type)
            {
                return resources[i];
            }
        }
        return null;
    }

    // returns all resources for type
    public List<MapEditorResource> getResourcesByType(GroundType.GroundTypeEnum type)
    {
        List<MapEditorResource> rList = new List<MapEditorResource>();
        for (int i = 0; i < resources.Count; i++)
        {
            if (type == resources[i].Type.type)
            {
                rList.Add(resources[i]);
            }
        }
        return rList;
    }
}
