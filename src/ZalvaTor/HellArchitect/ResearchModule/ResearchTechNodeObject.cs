/*
 * Runtime wrapper for one research node, moving it through LOCKED, RESERCHABLE, PAID, DEVELOPING
 * and DEVELOPED. The nodes listed as children in the asset act as prerequisites: each object
 * subscribes to their OnSetAvailable and becomes researchable once all of them are DEVELOPED.
 * TryBuy charges the cost and starts development, and UpdateTimer counts the unlock time down.
 * When the timer reaches zero the node is marked developed, raises the static research events and
 * posts a notification. The static NormalizePosition turns editor coordinates into grid indices
 * per category for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZalvaTor.HellArchitect.Data.Research;
using PixelCrushers;

namespace ZalvaTor.HellArchitect.ResearchModule
{
    public class ResearchTechNodeObject
    {
        public delegate void NodeObjectEvent(ResearchTechNodeObject nodeObject);

        public State CurrentState;
        float Timer;
        internal readonly ResearchTechNodeData _nodeData;
        protected List<TechnologyObject> TechnologyObjects;
        /// <summary>
        /// Runtime objects of this node's prerequisites, filled by RegisterChildren after
        /// construction.
        /// </summary>
        List<ResearchTechNodeObject> children;
        public event NodeObjectEvent OnPay;
        private void eventOnPay()
        {
            OnPay?.Invoke(this);
        }
        public event NodeObjectEvent OnDevelop;
        private void eventOnDevelop()
        {
            OnDevelop?.Invoke(this);
        }
        public event NodeObjectEvent OnSetAvailable;
        private void eventSetAvailable()
        {
            OnSetAvailable?.Invoke(this);
        }
        private void eventRemoveLock()
        {
            OnRemoveLock?.Invoke(this);
        }
        public event NodeObjectEvent OnRemoveLock;
        Vector2 normalizedPosition;
        /// <summary>
        /// Static events fire for every node that finishes research, so one subscription covers all
        /// nodes.
        /// </summary>
        public static event Action OnTechnologyResearched;
        public static event Action<BaseConstruction> OnTechnologyResearchedWithParam;
        public int RowIndex;
        public ResearchTechManager manager;

        public string Name
        {
            get
            {
                return _nodeData.name;
            }
        }
        public float TimeToEnd
        {
            get
            {
                return Timer;
            }
        }
        float Cost
        {
            get
            {
                return _nodeData.GetTotalUnlockCost();
            }
        }
        public ResearchTechNodeObject(ResearchTechNodeData nodeData)
        {
            this._nodeData = nodeData;
            children = new List<ResearchTechNodeObject>();
            Timer = nodeData.UnlockTime;
            TechnologyObjects = ResearchTechUtility.PrepareTechObjects(_nodeData);

            //if there are no inputs and tehere is no secondary inputs conneted, start the technology development
            if (_nodeData.HasInput())
            {
                // The children list is still empty here, so TryRemoveLock passes trivially and the
                // node turns RESERCHABLE if it starts LOCKED. This is needed when every
                // prerequisite is a root node: roots become DEVELOPED in their own constructors
                // before any subscriber exists, so no later event would unlock this node. When a
                // prerequisite has prerequisites of its own, the node waits for OnSetAvailable
                // instead.
                if (!ResearchTechUtility.HasSecondaryInputs(_nodeData))
                {
                    TryRemoveLock();
                }
            }
            else
            {
                // A node without prerequisites counts as developed from the start.
                SetAvailable();
            }
        }
        private void SetAvailable()
        {
            CurrentState = (State.DEVELOPED);
            TechnologyObjects.ForEach(x => x.SetAvailable());
            eventSetAvailable();
        }
        private void TryRemoveLock()
        {
            // Only a LOCKED node can move forward here, and it stays LOCKED while any prerequisite
            // is not DEVELOPED.
            if (CurrentState == State.LOCKED)
            {
                foreach (ResearchTechNodeObject o in children)
                {
                    if (o.CurrentState != State.DEVELOPED)
                    {
                        return;
                    }
                }

                CurrentState = State.RESERCHABLE;
                eventRemoveLock();
            }
        }

        public void TryBuy(ResourceWallet wallet)
        {
            // The sequence is: check the state and funds, deduct the cost and go PAID.
            // TrySetDevelop then moves the node to DEVELOPING and finishes it at once if the timer
            // is already zero, as with UnlockTime 0.
            if (CurrentState != State.RESERCHABLE)
            {
                return;
            }

            if (!HaveEnoughResources(wallet))
            {
                return;
            }
            TakeResourcesForUnlock();
            CurrentState = State.PAID;
            eventOnPay();
            TrySetDevelop();
            TrySetAvailable();
        }

        private bool HaveEnoughResources(ResourceWallet wallet)
        {
            return _nodeData.GetTotalUnlockCost() <= wallet.Amount;
        }
        public void TakeResourcesForUnlock()
        {
            ResourceType resourceType = ResourceType.GREEN_CRYSTAL;
            float getResourceValue = _nodeData.GetTotalUnlockCost();
            // The cost is deducted as a negative GREEN_CRYSTAL amount, and the UI is refreshed
            // right after.
            GlobalDataContainer.It.resourcesControl.addResource(getResourceValue * -1f, resourceType);
            GlobalDataContainer.It.resourcesControl.updateUI();
        }

        public void TrySetDevelop()
        {
            if (CurrentState != State.PAID)
            {
                return;
            }
            CurrentState = State.DEVELOPING;
            eventOnDevelop();
            TrySetAvailable();
        }

        public void TrySetAvailable()
        {

            // Finishing requires the countdown to be exactly zero; UpdateTimer clamps it to 0 so
            // this check can pass.
            if (Timer != 0)
            {
                return;
            }

            if (CurrentState != State.DEVELOPING && CurrentState != State.PAID)
            {
                return;
            }

            CurrentState = State.DEVELOPED;

            OnTechnologyResearched?.Invoke();
            // Requires at least one technology, and its Data must be a BaseConstruction or null;
            // otherwise the index or the cast throws.
            OnTechnologyResearchedWithParam?.Invoke((BaseConstruction)TechnologyObjects[0]._technology.Data);

            CreateResearchNotification();

            SetAvailable();
            eventSetAvailable();


        }

        private void CreateResearchNotification()
        {
            BaseConstruction construction = (BaseConstruction)TechnologyObjects[0]._technology.Data;
            
            // A null Data produces no notification.
            if (construction != null)
            {
                ResearchDoneParams researchDone = new ResearchDoneParams(construction);
                GlobalDataContainer.It.NotificationsManager.AddNotification(NotificationType.RESEARCH_DONE, construction, researchDone);
            }
        }

        public List<TechnologyObject> GetTechnologies()
        {
            return TechnologyObjects;
        }

        public bool ContainsNodeData(BaseNode nodeData)
        {
            return _nodeData.Equals(nodeData);
        }
        public List<ResearchTechNodeData> GetNodeDataChildren()
        {
            return _nodeData.GetChildren().Cast<ResearchTechNodeData>().ToList();
        }

        public void RegisterChildren(List<ResearchTechNodeObject> nodeObjects)
        {
            foreach (BaseNode node in _nodeData.GetChildren())
            {
                foreach (ResearchTechNodeObject nodeObject in nodeObjects)
                {
                    if (nodeObject._nodeData == node)
                    {
                        // Each prerequisite that finishes triggers TryRemoveLock on this node;
                        // matching is by reference to the asset.
                        nodeObject.OnSetAvailable += onChildSetAvailable;
                        children.Add(nodeObject);
                    }
                }
            }
        }

        void onChildSetAvailable(ResearchTechNodeObject nodeobject)
        {
            //If all children are developed, unlock this
            TryRemoveLock();
        }
        public List<ResearchTechNodeObject> GetChildren()
        {
            return children;
        }
        public void UpdateTimer(float deltaTime)
        {
            if (CurrentState == State.LOCKED)
            {
                return;
            }

            // Promotes a PAID node, for example one restored from a save, to DEVELOPING before
            // counting.
            TrySetDevelop();

            if (CurrentState != State.DEVELOPING)
            {
                return;
            }

            Timer -= deltaTime;

            // OnDevelop is raised on every tick while developing, not only when development
            // starts.
            eventOnDevelop();

            // Overshoot is clamped: a Timer of 0.3 with a delta of 0.5 becomes -0.2, then 0, and
            // the node finishes.
            if (Timer <= 0)
            {
                Timer = 0;
                TrySetAvailable();
            }
        }

        /// <summary>
        /// Restores the timer and state directly, raising no events and not re-checking
        /// prerequisites.
        /// </summary>
        public void UpdateFromSave(ResearchNode_Save savedNode)
        {
            Timer = savedNode.timer;
            CurrentState = savedNode.state;
        }

        public ResearchNode_Save GetSaveData()
        {
            // Nodes are keyed by the asset GUID, which UpdateNodesFromSave matches on load.
            return new ResearchNode_Save()
            {
                nodeId = _nodeData.GUID,
                state = CurrentState,
                timer = Timer
            };
        }

        public bool HasGuid(string savedNodeNodeId)
        {
            return _nodeData.GUID == savedNodeNodeId;
        }

        public Vector2 GetNormalizedPosition()
        {
            return normalizedPosition;
        }
       public int getCategoryIndex()
        {
            return (int)_nodeData.category;
        }

        /// <summary>
        /// Nodes are grouped by category, with an empty group for each unused category, and each
        /// group gets its own column and row numbering.
        /// </summary>
        public static void NormalizePosition(List<ResearchTechNodeObject> nodeObjects)
        {
            Dictionary<Category, List<ResearchTechNodeObject>> categoryAssigned = new();
            foreach (Category cat in Enum.GetValues(typeof(Category)))
            {
                List<ResearchTechNodeObject> subTree = nodeObjects.FindAll(no => no._nodeData.category == cat);

                categoryAssigned.Add(cat, subTree);
            }

            foreach (var subTreePair in categoryAssigned)
            {
                NormalizeCols(subTreePair.Value, subTreePair.Key);
                NormalizeRows(subTreePair.Value, subTreePair.Key);
            }
        }
        static void NormalizeCols(List<ResearchTechNodeObject> categoryNodes, Category? checkCategory = null)
        {
            SortedList<int, List<ResearchTechNodeObject>> colList = new SortedList<int, List<ResearchTechNodeObject>>();
            foreach (var node in categoryNodes)
            {
                // Distinct truncated x values become consecutive indices in ascending order: x
                // values of 120.7, 300 and 120.2 map to columns 0, 1 and 0.
                int col = (int)node._nodeData.position.x;
                if (!colList.ContainsKey(col))
                {
                    colList[col] = new List<ResearchTechNodeObject>();
                }

                colList[col].Add(node);
            }

            IList<List<ResearchTechNodeObject>> cols = colList.Values;
            for (int col = 0; col < cols.Count; col++)
            {
                cols[col].ForEach(x => x.normalizedPosition.x = col);
            }
        }
        static void NormalizeRows(List<ResearchTechNodeObject> categoryNodes, Category? checkCategory = null)
        {
            SortedList<int, List<ResearchTechNodeObject>> rowList = new SortedList<int, List<ResearchTechNodeObject>>();
            foreach (var node in categoryNodes)
            {
                // Rows follow the same scheme on y: the lowest distinct truncated y becomes row 0.
                int row = (int)node._nodeData.position.y;
                if (!rowList.ContainsKey(row))
                {
                    rowList[row] = new List<ResearchTechNodeObject>();
                }

                rowList[row].Add(node);
            }

            IList<List<ResearchTechNodeObject>> rows = rowList.Values;
            for (int row = 0; row < rows.Count; row++)
            {
                rows[row].ForEach(x => x.normalizedPosition.y = row);
            }
        }
        public int GetNodeChildIndex(ResearchTechNodeObject childNodeObject)
        {
            // Returns -1 when the child object's asset is not among this node's prerequisites.
            return _nodeData.GetChildren().IndexOf(childNodeObject._nodeData);
        }

        public string GetNodeHeader()
        {
            // Uses only the first technology, so the node needs at least one.
            return TechnologyObjects[0].GetName();
        }

        public  string GetNodeDescription()
        {
            return TechnologyObjects[0].GetDescription();
        }

        public int GetChildCount()
        {
            return _nodeData.GetChildren().Count;
        }
        public float GetProgress()
        {
            // A zero unlock time reports full progress and avoids dividing by zero; otherwise an
            // UnlockTime of 10 with 4 left gives 0.6.
            if (_nodeData.UnlockTime == 0)
            {
                return 1;
            }
            return 1 -  TimeToEnd / _nodeData.UnlockTime;
        }
    }
}
