/*
 * Shows one research node in the graph and handles its input. SetPanel binds a node object, then
 * fills the price, the state visuals and the technology icons. It also subscribes to the node's
 * pay, develop, available and lock-removal events so the visuals follow state changes. A click
 * acts by state: it buys when researchable, calls TrySetDevelop when paid or developing, and opens
 * the build panel for the first technology when developed. Hovering sets the button highlight
 * colour and runs a coroutine that repositions the shared tooltip each frame until the pointer
 * leaves. getFreeInput and getFreeOutput hand out line sockets to ResearchGraphPanel, stepping
 * down on each call.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Linq;
using ZalvaTor.HellArchitect.Data.Research;
using ZalvaTor.HellArchitect.Hell.UI.Research.Node;

namespace ZalvaTor.HellArchitect.Hell.UI.Research
{
    using ZalvaTor.HellArchitect.ResearchModule;
    public class ResearchNodePanel : MonoBehaviour
    {
        #region Serialized Fields

        /// <summary>
        /// updateNodeHeader and updateNodePrice do nothing until SetPanel sets this.
        /// </summary>
        [HideInInspector] public ResearchTechNodeObject NodeObject;

        /// <summary>
        /// Assigned by ResearchGraphPanel right after instantiation and shared with every other
        /// node.
        /// </summary>
        [HideInInspector] public ResearchGraphNodeTooltip Tooltip;

        #region Visual Elements

        public TextMeshProUGUI HeaderText;

        public ResearchNodeBackground NodeBackground;

        public GameObject IconHolder;

        public Slider progressSlider;

        public ResearchNodePriceTag priceTag;

        public Button button;

        #region Button Colors

        /// <summary>
        /// Tint for the technology icons created in UpdateTechnologies.
        /// </summary>
        public Color outlineColor;
        /// <summary>
        /// Highlight colours that onNodeHover applies to the button, chosen by node state.
        /// </summary>
        public Color researchedItemHoverColor;
        public Color researableItemHoverColor;
        public Color lockedItemHoverColor;

        #endregion
        #endregion
        #endregion
        #region Public Methods

        public void SetPanel(ResearchTechNodeObject nodeObject)
        {
            NodeObject = nodeObject;
            updateNodePrice();
            SetNodeState(nodeObject.CurrentState);
            UpdateTechnologies(nodeObject.GetTechnologies());
            
            // The handlers re-read this panel's NodeObject state rather than using the event
            // argument.
            nodeObject.OnPay += onPay;
            nodeObject.OnDevelop += onDevelop;
            nodeObject.OnSetAvailable += onSetAvailAble;
            nodeObject.OnRemoveLock += onRemoveLock;
        }

        #endregion

        #region Private Methods

        private void OnEnable()
        {
            // OnEnable can run before SetPanel, for example during Instantiate, which is why both
            // methods check for null.
            updateNodeHeader();
            updateNodePrice();
        }

        private void OnDisable()
        {
            // Passing true completes running tweens such as the shake before killing them.
            transform.DOKill(true);
        }

        #region UI updates

        public void updateNodeHeader()
        {
            if (NodeObject != null)
            {
                // Uses only the first technology's name.
                HeaderText.text = NodeObject.GetTechnologies()[0].GetName();
            }
        }

        public void updateNodePrice()
        {
            if (NodeObject != null)
            {
                var cost = NodeObject._nodeData.GetTotalUnlockCost();
                // Shows sprite 0 followed by the total unlock cost, in TextMeshPro rich text.
                priceTag.SetText($"<sprite index= 0> {cost}");
                priceTag.SetCost(cost);
            }
        }

        private void onRemoveLock(ResearchTechNodeObject nodeObject)
        {
            SetNodeState(NodeObject.CurrentState);
        }

        private void onSetAvailAble(ResearchTechNodeObject nodeObject)
        {
            SetNodeState(NodeObject.CurrentState);
        }

        private void onDevelop(ResearchTechNodeObject nodeObject)
        {
            SetNodeState(NodeObject.CurrentState);
            // The progress slider is refreshed only on develop events.
            var p = NodeObject.GetProgress();
            progressSlider.value = p;
        }

        private void onPay(ResearchTechNodeObject nodeObject)
        {
            SetNodeState(NodeObject.CurrentState);
        }

        private void UpdateTechnologies(System.Collections.Generic.List<TechnologyObject> getTechnologies)
        {
            foreach (var technologyObject in getTechnologies)
            {
                var icon = technologyObject.GetIcon();
                
                // Technologies without an icon get no image.
                if (icon)
                {
                    var iconGo = new GameObject(icon.name);
                    var iconComponent = iconGo.AddComponent<Image>();
                    iconComponent.sprite = icon;
                    iconComponent.preserveAspect = true;
                    iconComponent.color = outlineColor;
                    iconGo.transform.SetParent(IconHolder.transform, false);
                }
            }
            
        }

        #endregion

        #region NodeState Visualization

        /// <summary>
        /// One state change drives the background, the slider visibility and the price tag
        /// together.
        /// </summary>
        private void SetNodeState(State newState)
        {
            SetBackground(newState);
            SetSlider(newState);
            SetPriceTag(newState);
        }

        private void SetPriceTag(State newState)
        {
            priceTag.SetState(newState);
        }

        private void SetSlider(State newState)
        {
            // The slider is visible only while the node is DEVELOPING.
            progressSlider.gameObject.SetActive(newState == State.DEVELOPING);
        }

        #endregion

        #region Node events

        public void onNodeClick()
        {
            var currentState = NodeObject.CurrentState;
            switch (currentState)
            {
                // Locked nodes ignore clicks.
                case State.LOCKED:
                    break;
                case State.RESERCHABLE:
                    var greenCrystalResourceType = ResourceType.GREEN_CRYSTAL;
                    // The wallet carries the player's current green crystal amount and is handed
                    // to TryBuy.
                    var resourceWallet = new ResourceWallet()
                    {
                        Amount = GlobalDataContainer.It.resourcesControl.resourceData.getValue(greenCrystalResourceType),
                        Resource = ResourceType.GREEN_CRYSTAL
                    };
                    
                    NodeObject.TryBuy(resourceWallet);
                    // Stops the scroll-to shake without completing it once the node is clicked.
                    transform.DOKill(false);
                    break;
                // PAID and DEVELOPING both go through TrySetDevelop.
                case State.PAID:
                    NodeObject.TrySetDevelop();
                    break;
                case State.DEVELOPING:
                    NodeObject.TrySetDevelop();
                    break;
                case State.DEVELOPED:
                    var tempTransform = transform.parent;
                    // Climbs the parents to the first ResearchTechPanel and toggles it before the
                    // building panel opens.
                    while (true)
                    {
                        if (tempTransform.TryGetComponent<ResearchTechPanel>(out var techPanel))
                        {
                            techPanel.Toggle();
                            break;
                        }

                        tempTransform = tempTransform.parent;
                    }


                    // The first technology's Data must be a BaseConstruction, or the cast throws.
                    GlobalDataContainer.It.buldingsPanelOpenerController
                        .OpenBuildingPanelforConstruction((BaseConstruction)NodeObject._nodeData.technologies[0].Data, true);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        public void onNodeHover()
        {
            var currentState = NodeObject.CurrentState;
            ColorBlock colors;
            switch (currentState)
            {
                case State.LOCKED:
                    // ColorBlock is a struct, so it is copied, changed and assigned back for the
                    // button to take the new colour.
                    colors = button.colors;
                    colors.highlightedColor = lockedItemHoverColor;
                    button.colors = colors;
                    break;
                case State.RESERCHABLE:
                    colors = button.colors;
                    colors.highlightedColor = researableItemHoverColor;
                    button.colors = colors;
                    break;
                // Paid, developing and developed nodes share the researched hover colour.
                case State.PAID:
                case State.DEVELOPING:
                case State.DEVELOPED:
                    colors = button.colors;
                    colors.highlightedColor = researchedItemHoverColor;
                    button.colors = colors;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }


        /// <summary>
        /// The point argument is not read; the tooltip coroutine takes the position from
        /// InputController each frame.
        /// </summary>
        public void onNodeHovered( Vector2 p)
        {
            showHoverTip();
        }

        public void onNodeHoverExit()
        {
            hideHoverTip();
        }

        private void showHoverTip(Vector2 p)
        {
            Tooltip.Setup(this, p);
            Tooltip.gameObject.SetActive(true);
        }
        
        private void showHoverTip()
        {
            // Each entry starts a new coroutine; hideHoverTip ends it by clearing isOnElement.
            StartCoroutine(SetTooltipCo());
            Tooltip.gameObject.SetActive(true);
            onNodeHover();
        }

        IEnumerator SetTooltipCo()
        {
            isOnElement = true;
            // The loop exits on the frame after hideHoverTip clears the flag.
            while (isOnElement)
            {
                Tooltip.Setup(this, InputController.PointerPos);
                yield return null;
            }
        }

        private void hideHoverTip()
        {
            isOnElement = false;
            Tooltip.gameObject.SetActive(false);
        }

        private void SetBackground(State newState)
        {
            NodeBackground.setState(newState);
        }

        #endregion

        #region Line System
        private int socketDepth = 17;

        public Vector2 getFreeInput(int lineOffset)
        {
            // With localPosition (0, 0), a 160x80 rect and lineOffset 20, the first call gives
            // (80, -40) and the second (80, -60), because slots.x grows on each call.
            Vector3 inputButtonPosition = transform.localPosition;
            Rect containerRect = GetComponent<RectTransform>().rect;

            var halfRectWidth = containerRect.width / 2;
            var halfRectHeight = containerRect.height / 2;

            inputButtonPosition.x += halfRectWidth;
            inputButtonPosition.y -= halfRectHeight + (slots.x * lineOffset);
            slots.x++;
            return inputButtonPosition;
        }

        public Vector2 getFreeOutput(int lineOffset)
        {
            Vector3 outputButtonPosition = transform.localPosition;
            Rect containerRect = GetComponent<RectTransform>().rect;
            // Centres incoming sockets on the parent count. With 3 parents and lineOffset 20 the
            // shift is 20, so in a 160x80 rect the three sockets land at y -20, -40 and -60 around
            // the half-height -40.
            var firstSocketElement = (parentsCache.Count - 1) * lineOffset / 2 ;

            var halfRectWidth = containerRect.width / 2;
            var halfRectHeight = containerRect.height / 2;

            outputButtonPosition.x += halfRectWidth;
            outputButtonPosition.y -= halfRectHeight + (slots.y * lineOffset) - firstSocketElement;
            slots.y++;
            return outputButtonPosition;
        }

        #endregion
        public void ActivateAnimation()
        {
            // Shakes for 1 s with strength 15, vibrato 10, randomness 90 and no snapping, repeated
            // 100 times.
            transform.DOShakePosition(1, 15, 10, 90, false).SetLoops(100);
        }

        /// <summary>
        /// x counts the input sockets handed out and y counts the output sockets.
        /// </summary>
        private Vector2Int slots;
        /// <summary>
        /// Panels that list this node as a child; filled by updateParents and read by
        /// getFreeOutput.
        /// </summary>
        private System.Collections.Generic.List<ResearchNodePanel> parentsCache = new System.Collections.Generic.List<ResearchNodePanel>();

        /// <summary>
        /// True while the pointer is on the node; clearing it ends the tooltip coroutine.
        /// </summary>
        bool isOnElement;

        public void updateParents(System.Collections.Generic.List<ResearchNodePanel> nodes)
        {
            parentsCache.Clear();
            foreach (var node in nodes)
            {
                // Matches this node object against each panel's child list.
                if (node.NodeObject.GetChildren().Contains(NodeObject))
                {
                    parentsCache.Add(node);
                }
            }
        }
    }

    #endregion
}
