/*
 * Builds the three video scenes. Each one sets up a main camera, adds one player component on its
 * own GameObject, and fills that component's fields by name through SceneKit.Set, giving it a
 * normal and a censored clip. The intro also gets a skip label, a hidden skip screen and an audio
 * source. The prologue gets only a skip label on its canvas. The prize video has no canvas at all.
 * The VideoPlayer and AudioSource are added to the player's GameObject inside the Set call, so the
 * fields receive components that already exist on it.
 */
using UnityEngine;
using UnityEngine.Video;

namespace Host
{
    /// <summary>The intro (build index 0): GameIntro plays the intro clip with a skip label, then loads the main menu.</summary>
    public static class IntroScene
    {
        public static void Build()
        {
            SceneKit.MainCamera();
            var canvas = SceneKit.Canvas();
            var skipLabel = SceneKit.Label("SkipLabel", canvas);
            // The skip screen starts inactive, and GameIntro receives its GameObject through
            // _SkipScreen.
            var skipScreen = SceneKit.Image("SkipScreen", canvas, active: false);
            var intro = SceneKit.Add<GameIntro>("GameIntro");
            // Every clip in all three scenes comes from SceneKit.Video with the same second
            // argument.
            SceneKit.Set(intro,
                ("_VideoPlayer", intro.gameObject.AddComponent<VideoPlayer>()),
                ("_ClipNormal", SceneKit.Video("Intro", 5)),
                ("_ClipCensored", SceneKit.Video("IntroCensored", 5)),
                ("_SkipLabel", skipLabel),
                ("_SkipText", Assets.Loc("Menu", "PressAnyKeyToSkip", "Press any key to skip")),
                ("_Loc", Assets.Texts),
                ("settings", Assets.Settings),
                ("_Volume", 1f),
                ("_Audio", intro.gameObject.AddComponent<AudioSource>()),
                ("_AudioSettings", Assets.Audio),
                ("_SkipScreen", skipScreen.gameObject),
                ("defaultSettings", Assets.DefaultGameSettings));
        }
    }

    /// <summary>"PrologueIntro": IntroMenu plays the prologue's clip, then loads the loading screen.</summary>
    public static class PrologueIntroScene
    {
        public static void Build()
        {
            SceneKit.MainCamera();
            var canvas = SceneKit.Canvas();
            var intro = SceneKit.Add<IntroMenu>("IntroMenu");
            // Unlike the intro, this scene sets no AudioSource, audio settings, skip screen or
            // default settings.
            SceneKit.Set(intro,
                ("_VideoPlayer", intro.gameObject.AddComponent<VideoPlayer>()),
                ("_ClipNormal", SceneKit.Video("PrologueIntro", 5)),
                ("_ClipCensored", SceneKit.Video("PrologueIntroCensored", 5)),
                ("_SkipLabel", SceneKit.Label("SkipLabel", canvas)),
                ("_SkipText", Assets.Loc("Menu", "PressAnyKeyToSkip", "Press any key to skip")),
                ("_Loc", Assets.Texts),
                ("settings", Assets.Settings),
                ("_Volume", 1f));
        }
    }

    /// <summary>"PrizeVideo": the architect mode's prize clip, then back to the main menu.</summary>
    public static class PrizeVideoScene
    {
        public static void Build()
        {
            SceneKit.MainCamera();
            var video = SceneKit.Add<PrizeVideo>("PrizeVideo");
            // No canvas is built here, and neither a skip label nor any localized text is set.
            SceneKit.Set(video,
                ("_VideoPlayer", video.gameObject.AddComponent<VideoPlayer>()),
                ("_ClipNormal", SceneKit.Video("PrizeVideo", 5)),
                ("_ClipCensored", SceneKit.Video("PrizeVideoCensored", 5)),
                ("settings", Assets.Settings),
                ("_Volume", 1f),
                ("_Audio", video.gameObject.AddComponent<AudioSource>()),
                ("_AudioSettings", Assets.Audio),
                ("defaultSettings", Assets.DefaultGameSettings));
        }
    }
}
