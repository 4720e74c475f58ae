/*
 * Builds the research tree UI. CreatePanels instantiates one node panel per research node at a
 * grid position and grows the container to fit. CreateConnections then draws elbow lines from each
 * node to its children. Created panels are kept in the nodes list, which every other method
 * searches. getFreeOutput reads each panel's parent cache, so UpdateParents belongs between
 * CreatePanels and CreateConnections if incoming lines are to be centred. The panel can also
 * scroll to the node holding a given technology and rewrite all node headers.
 */
using System.Collections.Generic;
using ZalvaTor.HellArchitect.Data.Research;
using ZalvaTor.HellArchitect.ResearchModule;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Debug = UnityEngine.Debug;

namespace ZalvaTor.HellArchitect.Hell.UI.Research
{
    public class ResearchGraphPanel : MonoBehaviour
    {
        #region Serialized Fields

        /// <summary>
        /// Parent for node panels and line objects; its vertical size is set from the laid-out
        /// graph.
        /// </summary>
        public GameObject ReserchGraphContainer;

        [HeaderAttribute("Connection Line")]
        public Color lineColor = Color.black;


        /// <summary>
        /// Prefab cloned per node; its RectTransform size also sets the grid cell size and the line
        /// geometry.
        /// </summary>
        public ResearchNodePanel nodePanel;

        /// <summary>
        /// Shared tooltip instance handed to every created node panel.
        /// </summary>
        public ResearchGraphNodeTooltip ResearchTooltip;


        public ScrollRect Scroll;

        #endregion

        #region Private Fields

        [SpaceAttribute]
        public List<ResearchNodePanel> nodes;

        [Tooltip("Space between nodes")] public Vector2 spacing;

        /// <summary>
        /// Grid step in pixels, set by UpdateNodeOffset with y negated.
        /// </summary>
        private Vector2 grid0ffset;

        public Vector2 marginForFirstRow = new Vector2(0, -82);
        public Vector2 marginForLastRow = new Vector2(55, 55);

        /// <summary>
        /// Line width, and the pixel step between parallel line lanes and between sockets.
        /// </summary>
        private float lineThickness = 5;
        private int lineOffset = 20;

        #endregion

        #region Unity Callbacks

        private void OnEnable()
        {
            // Normalized position 1 puts the view at the top of the content.
            ScrollTo(1);
        }
        #endregion

        #region Public Method

        public void CreatePanels(List<ResearchTechNodeObject> nodeObjects)
        {
            // Must run first, because pos below depends on the grid0ffset computed here.
            var nodePanelRect = UpdateNodeOffset();
            var containerTr = ReserchGraphContainer.transform;
            // Starts at Rect.zero, so the container origin always lies inside the measured bounds.
            var totalGraphDimensionsRect = Rect.zero;
            ResearchNodePanel nodePanelObj = null;

            var nodeIndex = 0;
            var currentRow = 0f;
            var firstRowFlag = true;
            foreach (var nodeObject in nodeObjects)
            {

                // With normalized position (2, 1), spacing (20, 30) and a 100x50 panel, the step
                // is (120, -80) and pos is (240, -80).
                var pos = nodeObject.GetNormalizedPosition() * grid0ffset;

                currentRow = nodeObject.GetNormalizedPosition().y;
                if (Mathf.Approximately(nodeObject.GetNormalizedPosition().y,currentRow) && firstRowFlag)
                {
                    pos += marginForFirstRow;
                }
                else
                {
                    firstRowFlag = false;
                }
                nodeIndex++;
                
                nodePanelObj = Instantiate(nodePanel, pos, Quaternion.identity);
                nodePanelObj.name = nodeObject.Name;
                // The bounds grow to include each raw node position; panel size and margins are
                // added after the loop.
                UpdateGraphDimensionsRect(ref totalGraphDimensionsRect, pos);
                // worldPositionStays false keeps pos as the local position under the container.
                nodePanelObj.transform.SetParent(containerTr, false);
                nodePanelObj.Tooltip = ResearchTooltip;
                nodePanelObj.SetPanel(nodeObject);

                nodes.Add(nodePanelObj);
            }

            // Positions alone leave out the last panel's own size, so the panel width and height
            // plus the last-row margin are added.
            totalGraphDimensionsRect.xMax += nodePanelRect.rect.width + marginForLastRow.x;
            totalGraphDimensionsRect.yMax += nodePanelRect.rect.height + marginForLastRow.y;

            // Only the height is applied; the container's horizontal size is left unchanged.
            ReserchGraphContainer.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,
                totalGraphDimensionsRect.height);
        }

        private RectTransform UpdateNodeOffset()
        {
            var rt = nodePanel.gameObject.GetComponent<RectTransform>();
            // The step is panel size plus spacing: a 100x50 panel with spacing (20, 30) gives
            // (120, 80) before y is flipped.
            grid0ffset = spacing + rt.rect.size;
            grid0ffset.y = -grid0ffset.y; //since y grows towards down
            return rt;
        }

        /// <summary>
        /// Expands rectangle in place so that it contains position.
        /// </summary>
        private void UpdateGraphDimensionsRect(ref Rect rectangle, Vector2 position)
        {
            //Update container dimensions:
            //Updating min
            if (rectangle.xMin > position.x)
            {
                rectangle.xMin = position.x;
            }

            if (rectangle.xMax < position.x)
            {
                rectangle.xMax = position.x;
            }

            if (rectangle.yMin > position.y)
            {
                rectangle.yMin = position.y;
            }

            if (rectangle.yMax < position.y)
            {
                rectangle.yMax = position.y;
            }
        }

        /// <summary>
        /// Draws one line per parent-child pair, so a child with several parents gets one incoming
        /// line from each.
        /// </summary>
        public void CreateConnections()
        {
            foreach (var node in nodes)
            {
                foreach (var child in GetChildNodes(node))
                {
                    CreateLine(node, child);
                }
            }
        }


        private void CreateLine(ResearchNodePanel parent, ResearchNodePanel child)
        {
            // Each call takes the next free socket on both panels, so the call order decides which
            // socket each line uses.
            var input = parent.getFreeInput(lineOffset);
            var output = child.getFreeOutput(lineOffset);
            // The child's index among the parent's children picks a separate vertical lane, so
            // sibling lines do not overlap.
            var vLineOffset = parent.NodeObject.GetNodeChildIndex(child.NodeObject);
            
            DrawLine(input, output, vLineOffset);
        }

        private void DrawLine(Vector2 input, Vector2 output, int lineIndex)
        {
            // Geometry uses the prefab's rect, so every node is treated as prefab-sized.
            var nodeRect = nodePanel.GetComponent<RectTransform>().rect;

            var containerTr = ReserchGraphContainer.transform;
            var lineRendererObj = new GameObject("LineRenderer");
            
            var lineRenderer = lineRendererObj.AddComponent<UILineRenderer>();
            var points = GetPathPoints(input, output, lineIndex, nodeRect);
            lineRenderer.lineThickness = lineThickness;

            lineRenderer.Points = points;
            lineRenderer.color = lineColor;
            lineRenderer.transform.SetParent(containerTr, false);
            // The UI draws the first sibling first, so lines sit behind the node panels.
            lineRenderer.transform.SetAsFirstSibling();
        }

        private Vector2[] GetPathPoints(Vector2 input, Vector2 output, int vLineOffset, Rect nodeRect)
        {
            // Ends less than 25 px apart vertically become one straight horizontal segment at the
            // input's height.
            if (Mathf.Abs(output.y - input.y) < 25)
            {
                output.y = input.y;
                return new[] {input, output};
            }

            var pathPoints = new Vector2[4];
            var halfNodeSize = nodeRect.width / 2f;
            // With input.x 100, node width 160, lineOffset 20 and child index 2, the vertical
            // segment sits at 100 + 80 + 20 + 40 = 240.
            var vLineX = input.x + halfNodeSize + lineOffset + vLineOffset * lineOffset;
            pathPoints[0] = input;
            pathPoints[1] = new Vector2(vLineX, input.y);
            pathPoints[2] = new Vector2(vLineX, output.y);
            pathPoints[3] = output;
            return pathPoints;
        }
        

        private System.Collections.Generic.List<ResearchNodePanel> GetChildNodes(ResearchNodePanel node)
        {
            var children = new System.Collections.Generic.List<ResearchNodePanel>();
            // Each child's data is matched to a panel by GUID; a child without a panel adds a null
            // entry.
            foreach (var childObject in node.NodeObject.GetNodeDataChildren())
            {
                var nodeObject = nodes.Find(x => x.NodeObject.HasGuid(childObject.GUID));
                children.Add(nodeObject);
            }

            return children;
        }

        public void Clear()
        {
            // Only empties the list; panel and line objects already under the container stay where
            // they are.
            nodes.Clear();
        }
        public void ScrollTo(ScriptableObject so)
        {
            // Takes the first panel whose node data contains the technology.
            var nodePanel = nodes.Find(x => x.NodeObject._nodeData.HasTechnology(so));

            if (nodePanel)
            {
                var scrollValue = CalculateScrollPosition(nodePanel.gameObject, Scroll);
                // Writes to the scrollbar directly and uses only the vertical part of the computed
                // position.
                Scroll.verticalScrollbar.value = scrollValue.y;

                // Starts the looping shake, which the panel stops in onNodeClick or OnDisable.
                nodePanel.ActivateAnimation();
            }
            else
            {
                Debug.Log(so.name + " not found");
            }
        }

        public void ScrollTo(float positionOfTheScroll)
        {
            Scroll.verticalNormalizedPosition = positionOfTheScroll;
        }

        // Return the position of the Scrollbar, in normalized values, e.g. 0.5, 0.2, etc.
        private static Vector2 CalculateScrollPosition(GameObject node, ScrollRect scrollRect)
        {
            var nodeRect = node.GetComponent<RectTransform>();
            if (!nodeRect)
            {
                Debug.Log("node rect not found");
            }
            var nodePosition = nodeRect.anchoredPosition;
            var contentRect = scrollRect.content.rect;
            // Node y goes negative down the content, so y -300 in 1200 px of content gives 1 -
            // 0.25 = 0.75.
            var vertScroll = 1f + nodePosition.y / contentRect.height;
            return new Vector2(1f + nodePosition.x / contentRect.width, vertScroll);
        }

        #endregion

        /// <summary>
        /// Rewrites each panel's header from its first technology name.
        /// </summary>
        public void UpdateTranslation()
        {
            foreach (var node in nodes)
            {
                node.updateNodeHeader();
            }
        }


        /// <summary>
        /// Each panel scans all panels for nodes that list it as a child, so the cost grows with
        /// the square of the node count.
        /// </summary>
        public void UpdateParents()
        {
            foreach (var node in nodes)
            {
                node.updateParents(nodes);
            }
        }
    }
}
