/*
 * Renders a secondary camera for a single frame on request. Setting the static takeScreenShot flag
 * makes the next LateUpdate copy the main camera's orthographic size, render once and clear the
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;

//this script heavily relies on the camera being a child of the main camera
[RequireComponent(typeof(Camera))]
public class ScreenshotForSavedGamePreview : MonoBehaviour
{
    public static bool takeScreenShot = false;

    private Camera _grabCamera;
    private Camera _mainCamera;
    protected void Awake()
    {
        _grabCamera = GetComponent<Camera>();
        _mainCamera = Camera.main;

        transform.SetParent(_mainCamera.transform);
    }

    private void UpdateRenderTex()
    {
        _grabCamera.orthographicSize = _mainCamera.orthographicSize;
        // Resets the rotation to identity, so the shot is never rotated, whatever the main
        // camera's rotation.
        _grabCamera.transform.rotation = Quaternion.identity;
        _grabCamera.enabled = true;
        // The camera is enabled only around Render, so it does not draw every frame.
        _grabCamera.Render();
        _grabCamera.enabled = false;
    }

    protected void LateUpdate()
    {
        if(takeScreenShot)
        {
            UpdateRenderTex();
            takeScreenShot = false;
        }
    }
}
