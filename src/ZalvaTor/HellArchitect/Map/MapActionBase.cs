/*
 * Base class for map interaction modes. Awake caches managers from the global container, and
 * setController supplies the interaction controller. Map info is fetched only in onActionInit, so
 * tile lookups return nothing until an action starts. onActionInit and onActionEnd hide the info
 * panels and switch the tile helper and the optional grid helper on or off. Update shows the UI
 * cursor instead of the tile helper while the pointer is over the GUI. The mouse, update and panel
 * hooks are empty for subclasses to fill.
 */
using UnityEngine;
using UnityEngine.UI;
using ZalvaTor.HellArchitect.Map.Marks;

namespace ZalvaTor.HellArchitect.Map
{
    public class MapActionBase : BaseComponentCacheBehaviour
	{
        #region fields

        [Header("General")]
        public Image cursorUI;
        /// <summary>
        /// Update only acts while the controller's current action has this same type.
        /// </summary>
        public MapActionType type;
        public VisualHelper visualTile;
        public LayerMask selectionMask;
		public GroundGameObjectInfo groundGameObjectType;

        [Header("Optional")]
        [SerializeField]
        private SpriteRenderer gridHelper;

        protected CamerasManager camMgr;
        protected CharactersManager charsMgr;
        protected ConstructionsManager constrManager;
        protected InfoPanelsControler panelsControler;
        protected MapInteractionController interactionController;
        protected MapDataInfo mapInfo;
        protected MapMarksController marksController;
        protected SelectedInfoPanelsController selectionPanelsCtrl;
        protected TasksListUIControl taskUIControl;

        #endregion

        #region Init


        protected virtual void Awake()
        {
            camMgr = GlobalDataContainer.It.camsMgr;
            panelsControler = GlobalDataContainer.It.infoPanelCtrl;
            selectionPanelsCtrl = GlobalDataContainer.It.selectionPanelsCtrl;
            marksController = GlobalDataContainer.It.marksController;
            taskUIControl = GlobalDataContainer.It.taskUIControl;
            charsMgr = GlobalDataContainer.It.charsMgr;
            constrManager = GlobalDataContainer.It.constrMgr;
        }

        public virtual void setController(MapInteractionController c)
        {
            interactionController = c;
        }

        #endregion

        #region overridable

        public virtual void onActionInit()
        {
            mapInfo = GlobalDataContainer.It.mapInfo;
            panelsControler.hideAll();
            visualTile.setVisible(true);


            // Unity's bool test on the renderer skips both null and destroyed objects.
            if (gridHelper)
            {
                gridHelper.enabled = true;
            }
        }

        public virtual void onActionEnd()
        {
            panelsControler.hideAll();
            visualTile.setVisible(false);
            if (gridHelper)
            {
                gridHelper.enabled = false;
            }
        }

        public virtual void onActionReInit()
        {

        }

        public virtual void onMouseMove(Vector2 pos)
        {

        }

        public virtual void onMouseClick(int button)
        {

        }

        public virtual void onMouseUp(int button)
        {

        }

        public virtual void onMouseHold()
        {

        }

        protected virtual void Update()
        {
            // Every map action runs this Update, so the type check leaves only the active action
            // driving the cursor and the tile helper.
            if (interactionController == null
                || interactionController.currentMapAction.type != type
                || cursorUI == null)
            {
                return;
            }

            var flag = isMouseOverGUI();
            visualTile.setVisible(!flag);
            cursorUI.enabled = flag;

            // The cursor follows the pointer every frame, even while it is hidden.
            cursorUI.transform.position = InputController.PointerPos;
        }

        public virtual void hellUpdate(float delta)
        {

        }

        protected bool isMouseOverGUI()
        {
            bool flag = Common.IsPointerOverUIElement();
            return flag;
        }


        #endregion

        #region info panel

        /// <summary>
        /// Converts a screen position to world space and looks up the tile there. If a tile is
        /// found it calls showPanelInfo with the panel at panelIndex, otherwise hidePanelInfo.
        /// Nothing happens while the camera, map info, map or panels controller is missing.
        /// </summary>
        protected virtual void setInfoMap(Vector2 pos_, int panelIndex)
        {
            Camera cam = camMgr.getMainNativeCamera();
            if (cam != null && mapInfo != null && mapInfo.map != null && panelsControler != null)
            {
                Vector2 posW = cam.ScreenToWorldPoint(pos_);
                TileDynamicInfo info = mapInfo.map.getTileInfo(posW);

                SimpleInfoPanel panelHelper = panelsControler.getInfoPanel(panelIndex);
                if (info != null)
                {
                    showPanelInfo(pos_,info,panelHelper,posW);
                }
                else
                {
                    hidePanelInfo(panelHelper);
                }
            }
        }

        protected virtual void showPanelInfo(Vector2 pos_,TileDynamicInfo info, SimpleInfoPanel panelHelper, Vector2 posW)
        {
            
        }

        protected virtual void hidePanelInfo(SimpleInfoPanel panelHelper)
        {
            panelHelper.TogglePanel(false);
            return;
        }

        #endregion

        #region utils

        /// <summary>
        /// Does the same lookup without a panel. It returns the tile under a screen position, or
        /// null when no tile is found or any needed reference, including the panels controller, is
        /// missing.
        /// </summary>
        protected TileDynamicInfo refreshTile(Vector3 lastPos)
        {
            Camera cam = camMgr.getMainNativeCamera();
            if (cam != null && mapInfo != null && mapInfo.map != null && panelsControler != null)
            {
                Vector3 posW = cam.ScreenToWorldPoint(lastPos);
                TileDynamicInfo info = mapInfo.map.getTileInfo(posW);
                return info;
            }
            return null;
        }
        #endregion
    }
}
