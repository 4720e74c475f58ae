/*
 * Builds the loading screen: a background sprite, two labels under one Animator, the LoadMenu that
 * receives them by field name, and five falling sinners under SimLoadMenu_Controller. The end
 * label starts hidden. The callback bound to the LoadingEnd clip hides the loading label and shows
 * the end label, so only one of the two is visible at a time.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// "LoadMenu": the loading screen; LoadMenu loads the game scene in the background and waits for a key. Its labels'
    /// "LoadingEnd" clip swaps "Loading..." for "Press any key to continue"; sinners fall past (SimLoadMenu_Controller).
    /// </summary>
    public static partial class LoadMenuScene
    {
        /// <summary>
        /// The number of sinners that BuildFigures creates, named Sim1 to Sim5.
        /// </summary>
        const int Figures = 5;

        public static void Build()
        {
            SceneKit.MainCamera();
            var canvas = SceneKit.Canvas();
            var background = SceneKit.Add<SpriteRenderer>("Background");
            background.sprite = SceneKit.BlankSprite;
            var labels = SceneKit.Ui("Labels", canvas);
            var loading = SceneKit.Label("LoadingLabel", labels);
            var loadingEnd = SceneKit.Label("LoadingEndLabel", labels);
            // Hidden at first so that only LoadingLabel shows until the LoadingEnd callback swaps
            // the two labels.
            loadingEnd.gameObject.SetActive(false);
            // LoadMenu receives this same Animator as labelsAnimator, the one the LoadingEnd
            // callback is bound to.
            var animator = labels.gameObject.AddComponent<Animator>();
            StandIn.OnAnimator(animator, "LoadingEnd", () =>
            {
                loading.gameObject.SetActive(false);
                loadingEnd.gameObject.SetActive(true);
            });
            var menu = SceneKit.Add<LoadMenu>("LoadMenu");
            SceneKit.Set(menu,
                ("loadingLabel", loading),
                ("loadingEndLabel", loadingEnd),
                ("labelsAnimator", animator),
                ("sr", background),
                ("canvas", canvas),
                ("loadingText", Assets.Loc("Menu", "Loading", "Loading...")),
                ("pressSpacebarText", Assets.Loc("Menu", "PressAnyKey", "Press any key to continue")),
                ("settings", Assets.Settings),
                ("docLoc", Assets.Texts));
            BuildFigures();
            BuildTip(canvas);
        }

        /// <summary>The falling sinners: each drops from above the view (between leftSide and rightSide) until it passes below it.</summary>
        static void BuildFigures()
        {
            var controller = SceneKit.Add<SimLoadMenu_Controller>("SimLoadMenu_Controller");
            controller.sett = Assets.Settings;
            controller.sims = new List<SimLoadMenu>();
            for (int i = 0; i < Figures; i++)
            {
                // Each sinner is created inactive and switched on only at the end, so all its
                // components are added and filled before Unity runs their Awake and OnEnable.
                var go = SceneKit.Go("Sim" + (i + 1), controller.transform, active: false);
                go.transform.position = new Vector3(0f, -20f, 0f);
                go.AddComponent<SpriteRenderer>().sprite = SceneKit.BlankSprite;
                go.AddComponent<Rigidbody2D>();
                var sim = go.AddComponent<SimLoadMenu>();
                sim.anim = go.AddComponent<Animator>();
                // Every sinner gets the same range: x from -8 to 8, with y 7 on the left side and
                // 9 on the right.
                sim.leftSide = new Vector2(-8f, 7f);
                sim.rightSide = new Vector2(8f, 9f);
                // The censor is a child sprite of the sinner, held in a one-element array.
                var censor = SceneKit.Add<SpriteRenderer>("Censor", go.transform);
                censor.sprite = SceneKit.BlankSprite;
                sim.censor = new[] { censor };
                go.SetActive(true);
                controller.sims.Add(sim);
            }
        }
    }
}
