/*
 * Builds the game scene's camera and its input wiring. BuildCamera sizes the main camera so that
 * one cell spans PixelsPerCell screen pixels, then registers SimpleCamera2D and CamerasManager on
 * gdc. BuildInput must run after it, since the map interaction controller takes camera2D.
 * BuildInput builds the mouse action asset once, makes the five map actions with their types and
 * routes the Map action map's presses and releases to MapInteractionController. It also builds the
 * action panel, whose buttons start the same actions, and the key binding controller, which gets
 * the action types in the order of the controller's action list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using ZalvaTor.HellArchitect.Map;
using ZalvaTor.HellArchitect.Map.Actions;
using ZalvaTor.HellArchitect.UI.Map;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The camera (SimpleCamera2D under CamerasManager) and the input: the InputSystem asset, InputController with the
    /// pointer action, the key bindings, and MapInteractionController with the map actions (select, dig, construct,
    /// deconstruct, cancel) fed by the mouse actions the scene bound to it.
    /// </summary>
    public static partial class GameScene
    {
        /// <summary>The view: 100 screen pixels per cell; the screen's centre (640, 360 at 1280x720) shows map point (50, 50), so cell (x, y)
        /// is at screen (640 + 100 * (x - 50) + 50, 360 + 100 * (y - 50) + 50).</summary>
        public const float PixelsPerCell = 100f;

        /// <summary>
        /// Set in BuildCamera and read by BuildInput for the map interaction and by the pause
        /// menu's save control, so BuildCamera has to run before both.
        /// </summary>
        static SimpleCamera2D camera2D;
        static MapInteractionController mapInteraction;
        /// <summary>
        /// Read only when the panel's Build button is clicked, which is why the panel can be built
        /// before this field is assigned further down.
        /// </summary>
        static KeyBindingController keyBindings;
        /// <summary>
        /// The five action types are kept here so that the panel buttons and the key bindings refer
        /// to the same instances the map actions carry.
        /// </summary>
        static MapActionType selectType, digType, constructType, deconstructType, cancelType;

        static void BuildCamera()
        {
            var camera = MainCamera();
            // Half the screen height in world units at one unit per cell: at 720 pixels, 720 / 100
            // / 2 = 3.6, so 7.2 cells fit from top to bottom, which keeps PixelsPerCell pixels per
            // cell at any height.
            camera.orthographicSize = Screen.height / PixelsPerCell / 2f;
            // A z of -10 puts the camera in front of sprites at z 0, which it must be to render
            // them.
            camera.transform.position = new Vector3(Assets.StartPos.x, Assets.StartPos.y, -10f);
            camera2D = camera.gameObject.AddComponent<SimpleCamera2D>();
            camera2D.usedCamera = camera;
            camera.gameObject.AddComponent<ScreenshotTaker>();    // the pause menu's save thumbnail
            // CamerasManager wraps the base camera and owns the shake controller as its child;
            // registering it on gdc lets other parts reach it.
            var cameras = Add<CamerasManager>("CamerasManager");
            cameras.baseCamera = camera2D;
            cameras.cameraShake = Ctrl<SimpleCameraShake>("CameraShake", OrderControllers, cameras.transform);
            gdc.camsMgr = cameras;
        }

        static void BuildInput()
        {
            // The action asset is built once and kept in Assets.SceneActions; a later build of the
            // scene reuses it instead of adding the maps again.
            if (!Assets.SceneActions)
            {
                Assets.SceneActions = Asset<InputActionAsset>("GameSceneActions");
                var ui = Assets.SceneActions.AddActionMap("UI");
                ui.AddAction("Point", InputActionType.Value, "<Mouse>/position");
                var map = Assets.SceneActions.AddActionMap("Map");
                map.AddAction("LeftClick", InputActionType.Button, "<Mouse>/leftButton");
                // PassThrough fires performed on every change of the button's value, 1 on press
                // and 0 on release; the handler below keeps only the 0, so this action reports
                // releases.
                map.AddAction("LeftRelease", InputActionType.PassThrough, "<Mouse>/leftButton");
                // With the hold interaction, performed comes only once the button has stayed down
                // for the hold time, so a plain click never triggers it.
                map.AddAction("LeftHold", InputActionType.Button, "<Mouse>/leftButton", "hold");
                map.AddAction("RightClick", InputActionType.Button, "<Mouse>/rightButton");
                map.AddAction("RightRelease", InputActionType.PassThrough, "<Mouse>/rightButton");
                map.AddAction("Position", InputActionType.PassThrough, "<Mouse>/position");
            }
            // gdc gets Assets.InputActions, while the input controller below gets the scene's own
            // mouse asset; these are two different assets.
            gdc.inputSystem = Assets.InputActions;
            var input = Ctrl<InputController>("InputController", OrderInput);
            input._HA = Assets.SceneActions;

            // Each type pairs an action's name with the panel state that lights its button.
            selectType = Assets.ActionType("Select", ActionPanelUI.ActionPanelState.SELECT);
            digType = Assets.ActionType("Dig", ActionPanelUI.ActionPanelState.DIG);
            constructType = Assets.ActionType("Construct", ActionPanelUI.ActionPanelState.BUILD);
            deconstructType = Assets.ActionType("Deconstruct", ActionPanelUI.ActionPanelState.DECONSTRUCT);
            cancelType = Assets.ActionType("Cancel", ActionPanelUI.ActionPanelState.CANCEL);

            mapInteraction = Ctrl<MapInteractionController>("MapInteractionController", OrderUi);
            mapInteraction.simpleCamera = camera2D;
            mapInteraction.selection = Thing<Selection>("Selection", mapInteraction.transform);
            // The scene starts in selection: the type here, and the selection and current actions
            // set below, all point at select.
            mapInteraction.currentType = selectType;
            gdc.MapInteractionController = mapInteraction;
            var actions = mapInteraction.transform;
            var select = MapAction<MapAction_Select>("Select", selectType, actions);
            select.cachedTexts = Ctrl<CachedTexts>("CachedTexts", OrderControllers, select.transform);
            select.cachedTexts.diggableResourcesTexts = CellTexts();
            MakeCatcher(select.catcher);
            // 1 << 8 = 256, a mask holding only the sinners' layer.
            select.selectionMask = 1 << SinnerLayer;
            var dig = MapAction<MapAction_Dig>("Dig", digType, actions);
            // Made with Add instead of MapAction, so its type is assigned by hand on the next
            // line.
            var construct = Add<MapAction_Construct>("Construct", actions);
            construct.type = constructType;
            // The outline group copies its base helper in Awake, so the helper is made (and awakes) first.
            var outline = Go("BuildingOutline", construct.transform);
            var baseHelper = Add<VisualHelper>("BaseHelper", outline.transform);
            baseHelper.layersSprites = Sprites(3);
            construct.visualGroup = outline.AddComponent<VisualHelperGroup>();
            construct.visualGroup.baseHelper = baseHelper;
            construct.visualGroup.gridSize = 8;
            construct.resourcesControl = gdc.resourcesControl;
            construct.constrControler = constrController;
            Fill(construct, 2);
            // Hands the construct action to DevilsManager through its _BuildAction field, which is
            // set by name.
            Set(gdc.DevilsManager, ("_BuildAction", construct));
            var deconstruct = MapAction<MapAction_Deconstruct>("Deconstruct", deconstructType, actions);
            var cancel = MapAction<MapAction_Cancel>("Cancel", cancelType, actions);
            // The list order (select, dig, construct, deconstruct, cancel) matches the order of
            // keyBindings.mapActionTypes below.
            mapInteraction.mapActions.AddRange(new MapActionBase[] { select, dig, construct, deconstruct, cancel });
            // The cursor image follows the pointer and is no target of clicks itself.
            foreach (var action in mapInteraction.mapActions)
                action.cursorUI.raycastTarget = false;
            mapInteraction.selectionAction = select;
            mapInteraction.currentMapAction = select;
            // Kept in a static field so that other parts of GameScene can reach the construct
            // action.
            mapActionsConstruct = construct;

            // The mouse actions as the scene bound them: a press starts an action's click, the release ends it.
            var mapMap = Assets.SceneActions.FindActionMap("Map");
            mapMap.FindAction("LeftClick").started += mapInteraction.OnMouseLeftClick;
            // Only a value of 0, the release, is forwarded, so OnMouseLeftClick runs twice per
            // click: once from LeftClick's started on press and once here on release.
            mapMap.FindAction("LeftRelease").performed += c => { if (c.ReadValue<float>() == 0f) mapInteraction.OnMouseLeftClick(c); };
            // Holding the button picks up the sinner under the pointer (released over a building, it goes to work there).
            mapMap.FindAction("LeftHold").performed += mapInteraction.OnMouseLeftHold;
            mapMap.FindAction("RightClick").started += mapInteraction.OnMouseRightClick;
            // The right button follows the same pattern: the press comes through RightClick and
            // the release through this 0 check.
            mapMap.FindAction("RightRelease").performed += c => { if (c.ReadValue<float>() == 0f) mapInteraction.OnMouseRightClick(c); };
            // Every pointer move is passed on, so the controller always has the latest position.
            mapMap.FindAction("Position").performed += mapInteraction.OnMousePosition;
            // No action fires until the asset is enabled, which happens here after every handler
            // is attached.
            Assets.SceneActions.Enable();

            var panel = Ui<ActionPanelUI>("ActionPanel", canvas);
            // Each button calls the same entry the map controller uses; Build opens build category
            // 1 through the key bindings.
            panel.select = ActionButton("Select", panel.transform, () => mapInteraction.setDefaultAction());
            panel.dig = ActionButton("Dig", panel.transform, () => mapInteraction.onTryToDigAction(digType));
            panel.build = ActionButton("Build", panel.transform, () => keyBindings.handleBuildCategoryKeyBind(1));
            panel.deconstruct = ActionButton("Deconstruct", panel.transform, () => mapInteraction.onTryDeconstruct(deconstructType));
            panel.cancel = ActionButton("Cancel", panel.transform, () => mapInteraction.onTryCancelAction(cancelType));
            // Each label is registered for localization with its English default and writes into
            // the ButtonState's label.
            panel.selectLabel = Assets.Loc("ActionPanel", "Select", "Select", panel.select.label);
            panel.digLabel = Assets.Loc("ActionPanel", "Dig", "Dig", panel.dig.label);
            panel.buildLabel = Assets.Loc("ActionPanel", "Build", "Build", panel.build.label);
            panel.deconstructLabel = Assets.Loc("ActionPanel", "Deconstruct", "Deconstruct", panel.deconstruct.label);
            panel.cancelLabel = Assets.Loc("ActionPanel", "Cancel", "Cancel", panel.cancel.label);
            mapInteraction.actionsMenuUI = panel;

            keyBindings = Ctrl<KeyBindingController>("KeyBindingController", OrderUi + 1);
            keyBindings.gameObject.AddComponent<AudioSource>();
            keyBindings.mapActionTypes = new List<MapActionType> { selectType, digType, constructType, deconstructType, cancelType };
            // The same shared InputActions asset that gdc holds, not the scene's mouse asset.
            keyBindings.inputSO = Assets.InputActions;
        }

        static MapAction_Construct mapActionsConstruct;

        /// <summary>A button of the action panel: its click starts the map action, its ButtonState lights while it runs.</summary>
        static ButtonState ActionButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
        {
            // The caption starts as the button's name; BuildInput then hands the label to
            // localization.
            var button = Button(name, parent, name, onClick);
            var state = button.gameObject.AddComponent<ButtonState>();
            state.image = button.image;
            // Both sprites are the same blank sprite, so the on and off states share one image.
            state.onSprite = state.offSprite = BlankSprite;
            // The label is the button's TextMeshPro child, which the panel's localized texts write
            // into.
            state.label = button.GetComponentInChildren<TMPro.TextMeshProUGUI>();
            return state;
        }

        /// <summary>
        /// Creates the action's object under parent and sets its type; every map action except
        /// construct is made this way.
        /// </summary>
        static T MapAction<T>(string name, MapActionType type, Transform parent) where T : MapActionBase
        {
            var action = Thing<T>(name, parent);
            action.type = type;
            return action;
        }
    }
}
