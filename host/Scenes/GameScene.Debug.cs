using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The developers' debug window (Debug_OpenDebugWindow): the dropdown "DebugWindowChoice" picks a window and the button
    /// "OpenDebugWindow" opens or shuts it. Its one window, "PathFindingWindow", switches the path-finding grid over the map
    /// ("ShowDebugGrid") and the path drawer ("DrawPath", DebugPathDrawer: a left click sets a path's start, a right one its
    /// end, a middle one finds the path between them).
    /// </summary>
    public static partial class GameScene
    {
        static void BuildDebugWindow()
        {
            var settings = Assets.Settings;
            var drawer = Ctrl<DebugPathDrawer>("DebugPathDrawer", OrderControllers);
            drawer.settings = settings;
            drawer.pathSystem = gdc.aStarController.system;

            var debug = Ui<Debug_OpenDebugWindow>("DebugWindow", hud);
            var path = Ui<PanelWindow>("PathFindingWindow", debug.transform, active: false);
            path.windowTitle = Label("Title", path.transform, "Path finding");
            var grid = Toggle("ShowDebugGrid", path.transform, settings.setShowDebugGrid, "Show the grid");
            grid.onValueChanged.AddListener(gdc.aStarController.debugTilemap.setActive);
            var draw = Toggle("DrawPath", path.transform, settings.setDrawPathActive, "Draw a path");
            draw.onValueChanged.AddListener(_ => drawer.init());
            debug.windows = new PanelWindow[] { path };

            var choice = Ui<Dropdown>("DebugWindowChoice", debug.transform);
            choice.captionText = Ui<Text>("Label", choice.transform);
            choice.options = new System.Collections.Generic.List<Dropdown.OptionData> { new Dropdown.OptionData("Path finding") };
            choice.onValueChanged.AddListener(debug.onSelectedChange);
            Button("OpenDebugWindow", debug.transform, "Debug window", debug.openWindow);
        }
    }
}
