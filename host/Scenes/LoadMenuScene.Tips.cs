using UnityEngine;

namespace Host
{
    /// <summary>The loading screen's tip: "Tip" under the canvas, where LoadingTipManager writes a random tip of Assets.Tips.</summary>
    public static partial class LoadMenuScene
    {
        static void BuildTip(Transform canvas)
        {
            var manager = SceneKit.Add<LoadingTipManager>("LoadingTipManager");
            SceneKit.Set(manager, ("_tipText", SceneKit.Label("Tip", canvas)), ("_tipTextTable", Assets.Tips), ("_settings", Assets.Settings));
        }
    }
}
