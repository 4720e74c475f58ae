/*
 * Static helpers for the research module. They build the runtime node objects from graph data,
 * wrap a node's technology assets, look up an object by its asset, and run simple state tests used
 * by the node constructor and the manager.
 */
using System.Collections.Generic;
using ZalvaTor.HellArchitect.ResearchModule;
using ZalvaTor.HellArchitect.Data.Research;
namespace ZalvaTor.HellArchitect.ResearchModule
{
    public static class ResearchTechUtility
    {
        /// <summary>
        /// Linear search that returns the first object whose asset equals nodeData, or null.
        /// </summary>
        public static ResearchTechNodeObject PickNodeObjectByData(List<ResearchTechNodeObject> nodeObjects, BaseNode nodeData)
        {
            foreach (ResearchTechNodeObject nodeObject in nodeObjects)
            {
                if (nodeObject.ContainsNodeData(nodeData))
                {
                    return nodeObject;
                }
            }
            return null;
        }
        public static List<ResearchTechNodeObject> CreateNodeObjectsFromGraphData(BaseNodeGraphData baseNodeGraphData)
        {
            List<ResearchTechNodeObject> nodeObjects = new List<ResearchTechNodeObject>();
            foreach (var nodeData in baseNodeGraphData.GetNodes())
            {
                // Every graph node must be a ResearchTechNodeData; otherwise the cast throws
                // InvalidCastException.
                nodeObjects.Add(CreateNodeObject((ResearchTechNodeData)nodeData));
            }
            // Grid positions are computed for the whole set before the list is returned.
            ResearchTechNodeObject.NormalizePosition(nodeObjects);
            return nodeObjects;
        }

        public static ResearchTechNodeObject CreateNodeObject(ResearchTechNodeData nodeData)
        {
            return new ResearchTechNodeObject(nodeData);
        }

        internal static List<TechnologyObject> PrepareTechObjects(ResearchTechNodeData nodeData)
        {
            List<TechnologyObject> technologyObjects = new List<TechnologyObject>();
            // Each technology is wrapped through the explicit conversion, creating a new
            // TechnologyObject for each entry on each call.
            foreach (var technology in nodeData.technologies)
            {
                if (technologyObjects != null)
                    technologyObjects.Add((TechnologyObject)technology);
            }
            return technologyObjects;
        }
        public static bool IsLocked(ResearchTechNodeObject nodeObject) { return nodeObject.CurrentState == State.LOCKED; }

        public static bool IsAvailAbleToBuy(ResearchTechNodeObject nodeObject) { return nodeObject.CurrentState == State.RESERCHABLE; }

        public static bool IsDeveloped(ResearchTechNodeObject nodeObject) { return nodeObject.CurrentState == State.DEVELOPED; }

        /// <summary>
        /// True when any prerequisite has prerequisites of its own. For example, C needing B, which
        /// needs A, gives true, while C needing only root nodes gives false.
        /// </summary>
        internal static bool HasSecondaryInputs(ResearchTechNodeData nodeData)
        {
            foreach(BaseNode node in nodeData.GetChildren())
            {
                if (node.HasInput())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
