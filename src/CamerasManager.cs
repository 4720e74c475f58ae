using UnityEngine;

/// <summary>
/// Holds the scene's map camera and its shake, and saves and restores the view with the game.
/// </summary>
public class CamerasManager : MonoBehaviour
{
    public SimpleCamera2D baseCamera;
    public SimpleCameraShake cameraShake;

    public SimpleCamera2D getMainCamera()
    {
        return baseCamera;
    }

    public Camera getMainNativeCamera()
    {
        return baseCamera.usedCamera;
    }

    public CameraInfo Save()
    {
        return new CameraInfo
        {
            Position = new Vector3Ser(baseCamera.transformCached.position),
            OrthographicSize = baseCamera.usedCamera.orthographicSize
        };
    }

    /// <summary>
    /// Saves made before the view was stored hold no CameraInfo; the view then stays as it is.
    /// </summary>
    public void Load(CameraInfo info)
    {
        if (info == null)
            return;

        baseCamera.moveCameraTo(info.Position.ToVector3());
        baseCamera.currentCameraOrthoTarget = info.OrthographicSize;
        baseCamera.usedCamera.orthographicSize = info.OrthographicSize;
    }
}
