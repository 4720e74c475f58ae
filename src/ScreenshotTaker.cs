/*
 * Keeps one scene camera as the screenshot source. The first instance becomes `Instance` and later
 * ones destroy their GameObject. It tracks the UI scale reported by the settings panel, shrinks
 * each requested capture by a tenth of that scale, reads that area into a texture and passes it to
 * `Screenshoter` for writing.
 */
using UnityEngine;

public class ScreenshotTaker : MonoBehaviour
{
    private new Camera camera;
    private bool takeScreenshotOnNextFrame;

    private static ScreenshotTaker instance;
    public static ScreenshotTaker Instance
    {
        get { return instance; }
    }

    private float uiScale=1;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // A duplicate's Awake still runs the lines below before the destroy takes effect.
            Destroy(gameObject);
        }
        

        camera = GetComponent<Camera>();
        // Unsubscribed in OnDestroy, so destroyed instances stop receiving scale changes.
        GameSettingsPanel.onChangeOfTheUISize += handleChangedScaleOfUI;
    }

    private void OnDestroy()
    {
        GameSettingsPanel.onChangeOfTheUISize -= handleChangedScaleOfUI;
    }

    private void handleChangedScaleOfUI(float newScale)
    {
        uiScale = newScale;
    }


    private void takeScreenshot(int width, int height)
    {
        // Reduces the size by uiScale tenths; for example, width 1920 at scale 1 gives 1920 - 192
        // = 1728.
        width -= (int)(width * (uiScale* 0.1));
        height -= (int)(height * (uiScale* 0.1));
        
        // A temporary texture is borrowed and released again below, then the camera's target is
        // reset to null.
        camera.targetTexture = RenderTexture.GetTemporary(width, height, 32);
        RenderTexture rt = camera.targetTexture;
        Texture2D screenShot = new Texture2D(rt.width, rt.height, TextureFormat.RGB24, false);
        Rect captureRect = new Rect(120, 85, rt.width, rt.height);
        screenShot.ReadPixels(captureRect, 0, 0);

        Screenshoter.TakeScreenshot(screenShot);
        
        RenderTexture.ReleaseTemporary(rt);
        camera.targetTexture = null;
    }

    public static void TakeScreenshot(int width, int height)
    {
        // Needs an instance to exist; instance is null until some Awake has run.
        instance.takeScreenshot(width, height);
    }
}
