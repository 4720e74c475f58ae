using UnityEngine;

namespace Host
{
    /// <summary>"LoadMenu": the loading screen; LoadMenu loads the game scene in the background and waits for a key.</summary>
    public static class LoadMenuScene
    {
        public static void Build()
        {
            SceneKit.MainCamera();
            var canvas = SceneKit.Canvas();
            var background = SceneKit.Add<SpriteRenderer>("Background");
            background.sprite = SceneKit.BlankSprite;
            var labels = SceneKit.Ui("Labels", canvas);
            var loading = SceneKit.Label("LoadingLabel", labels);
            var loadingEnd = SceneKit.Label("LoadingEndLabel", labels);
            var menu = SceneKit.Add<LoadMenu>("LoadMenu");
            SceneKit.Set(menu,
                ("loadingLabel", loading),
                ("loadingEndLabel", loadingEnd),
                ("labelsAnimator", labels.gameObject.AddComponent<Animator>()),
                ("sr", background),
                ("canvas", canvas),
                ("loadingText", Assets.Loc("Menu", "Loading", "Loading...")),
                ("pressSpacebarText", Assets.Loc("Menu", "PressAnyKey", "Press any key to continue")),
                ("settings", Assets.Settings),
                ("docLoc", Assets.Texts));
        }
    }
}
