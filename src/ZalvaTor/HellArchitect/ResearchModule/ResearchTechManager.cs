/*
 * Owns the runtime research state. It builds one node object per graph node, wires each object to
 * the objects of its prerequisite nodes, and answers queries about whether a construction is
 * locked or developed, or which node grants it. The owner drives progress through UpdateNodes each
 * frame and restores state with UpdateNodesFromSave. The owner must also call OnDestroy to
 * unregister the console command handlers registered in the constructor.
 */
using Opencoding.CommandHandlerSystem;
using System.Collections.Generic;
using ZalvaTor.HellArchitect.Data.Research;

namespace ZalvaTor.HellArchitect.ResearchModule
{
    public class ResearchTechManager 
    {
        public List<ResearchTechNodeObject> NodeObjects = new List<ResearchTechNodeObject>();

        public ResearchTechManager(BaseNodeGraphData nodeTree)
        {
            CreateNodeTree(nodeTree);
            CommandHandlers.RegisterCommandHandlers(this);
        }

        /// <summary>
        /// This class is not a MonoBehaviour, so Unity never calls this; the owner has to.
        /// </summary>
        public void OnDestroy()
        {
            CommandHandlers.UnregisterCommandHandlers(this);
        }

        [CommandHandler]
        public void unlockAllResearch()
        {
            // Sets states directly, so no OnDevelop, OnSetAvailable or research notification is
            // raised.
            foreach (ResearchTechNodeObject nodeObject in NodeObjects)
            {
                nodeObject.CurrentState = State.DEVELOPED;
            }
        }

        /// <summary>
        /// Returns true for an empty node list.
        /// </summary>
        public bool IsAllResearched()
        {
            foreach (ResearchTechNodeObject nodeObject in NodeObjects)
            {
                if (nodeObject.CurrentState != State.DEVELOPED)
                {
                    return false;
                }
            }

            return true;
        }

        public void CreateNodeTree(BaseNodeGraphData nodeTree)
        {
            // All objects must exist before RegisterChildren runs, because each one looks up its
            // prerequisites in the complete list.
            NodeObjects = ResearchTechUtility.CreateNodeObjectsFromGraphData(nodeTree);
            foreach (ResearchTechNodeObject nodeObject in NodeObjects)
            {
                nodeObject.RegisterChildren(NodeObjects);
                nodeObject.manager = this;
            }
           
        }
        public List<ResearchTechNodeObject> GetNodeObjects()
        {
            return NodeObjects;
        }
        public List<ResearchTechNodeObject> GetNodeObjectChildren(ResearchTechNodeObject nodeObject)
        {
            List<ResearchTechNodeObject> childList = new List<ResearchTechNodeObject>();
            List<ResearchTechNodeData> childDataList = nodeObject.GetNodeDataChildren();
            var nodeList = GetNodeObjects();
            foreach (ResearchTechNodeData data in childDataList)
            {
                // A child data entry with no matching object adds null to the result.
                childList.Add(ResearchTechUtility.PickNodeObjectByData(nodeList, data));
            }
            return childList;
        }

        public void UpdateNodesFromSave(ResearchNode_Save[] dataResearchNodes)
        {
            foreach(ResearchNode_Save savedNode in dataResearchNodes)
            {
                // Saved entries are matched by GUID. An entry with no matching node is logged and
                // skipped, and nodes absent from the save keep the state they were constructed
                // with.
                ResearchTechNodeObject nodeObject = NodeObjects.Find(n => n.HasGuid(savedNode.nodeId));
                if (nodeObject != null)
                {
                    nodeObject.UpdateFromSave(savedNode);
                }
                else
                {
                    UnityEngine.Debug.Log("node not found ");
                }
            }
        }

        internal void UpdateNodes(float delta)
        {
            foreach (ResearchTechNodeObject nodeObject in NodeObjects)
            {
                nodeObject.UpdateTimer(delta);
            }
        }

        /// <summary>
        /// Returns the first node whose technologies reference the construction, or null.
        /// </summary>
        public ResearchTechNodeObject GetNodeFor(UnityEngine.ScriptableObject construction)
        {
            foreach (ResearchTechNodeObject obj in NodeObjects)
            {
                List<TechnologyObject> technologies = obj.GetTechnologies();
                foreach (TechnologyObject tech in technologies)
                {
                    if (tech.ContainsData(construction))
                    {
                        return obj;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns false as soon as a node that is not yet developed grants so; a construction
        /// granted by no node counts as developed.
        /// </summary>
        public bool IsDeveloped(UnityEngine.ScriptableObject so)
        {
            foreach (ResearchTechNodeObject obj in NodeObjects)
            {
                if (obj.CurrentState != State.DEVELOPED)
                {
                    List<TechnologyObject> technologies = obj.GetTechnologies();
                    foreach (TechnologyObject tech in technologies)
                    {
                        if (tech.ContainsData(so))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// True only when some LOCKED node grants so; a construction granted by no node is not
        /// locked.
        /// </summary>
        public bool IsLocked(UnityEngine.ScriptableObject so)
        {
            foreach (ResearchTechNodeObject obj in NodeObjects)
            {
                if(obj.CurrentState == State.LOCKED) 
                {
                    List<TechnologyObject> technologies = obj.GetTechnologies();
                    foreach (TechnologyObject tech in technologies)
                    {
                        if (tech.ContainsData(so))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
