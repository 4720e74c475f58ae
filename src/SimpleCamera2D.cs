using UnityEngine;

/// <summary>
/// The map camera rig. The player pans it with the arrow keys or by dragging with the middle mouse
/// button and zooms it with the wheel; scripts make it follow a target or glide to a point. The
/// rig's own transform moves, while usedCamera (its child, which the shake moves locally) carries
/// the zoom as its orthographic size, easing toward currentCameraOrthoTarget. Everything runs on
/// unscaled time, so the camera works while the game is paused.
/// </summary>
public class SimpleCamera2D : BaseComponentCacheBehaviour
{
    public enum CameraWorkingState
    {
        FREE,
        FOLLOW_TARGET,
        MOVE_TO
    }

    [System.Serializable]
    public class CameraSettings
    {
        public bool zoomOn = true;
        /// <summary>
        /// Smallest and largest orthographic size the wheel can reach.
        /// </summary>
        public float minZoomOffset = 2f;
        public float maxZoomOffset = 12f;
        /// <summary>
        /// Orthographic size per unit of the wheel axis; a notch reads 0.1, so 10 zooms by one.
        /// </summary>
        public float zoomPerScroll = 10f;
        public float zoomSpeed = 5f;
        /// <summary>
        /// Key panning in screen heights per second, so it feels the same at every zoom.
        /// </summary>
        public float keysPanSpeed = 1f;
        public float followSpeed = 5f;
    }

    public Camera usedCamera;
    public CameraSettings settingsCamera = new CameraSettings();
    public CameraWorkingState cameraState = CameraWorkingState.FREE;
    /// <summary>
    /// Followed in the FOLLOW_TARGET state; once it is null or destroyed the camera is free.
    /// </summary>
    public Transform cameraFollowTarget;
    public float currentCameraOrthoTarget;
    /// <summary>
    /// Zoom easing speed for views driven by other scripts through updateZoom.
    /// </summary>
    public float cameraSpeedOnEvent = 5f;

    /// <summary>
    /// Ignores the player's pan and zoom, while scripted following and zooming go on.
    /// </summary>
    public bool isLocked;
    /// <summary>
    /// Keeps the position: neither the player's pan nor following or gliding moves the camera.
    /// </summary>
    public bool isCameraPositionLocked;
    /// <summary>
    /// Set while a menu covers the map, so the player's pan and zoom are ignored.
    /// </summary>
    public bool LockPan;

    /// <summary>
    /// True for a frame in which the camera's position changed.
    /// </summary>
    public bool PanHappened { get; private set; }

    private Vector3 followOffset;
    private Vector2 moveToPosition;
    private Vector3 dragOrigin;

    private void Awake()
    {
        currentCameraOrthoTarget = usedCamera.orthographicSize;
    }

    private void Update()
    {
        float delta = Time.unscaledDeltaTime;
        Vector3 before = transformCached.position;

        if (!isLocked && !LockPan)
        {
            if (!isCameraPositionLocked)
            {
                handlePanInput(delta);
            }
            if (settingsCamera.zoomOn)
            {
                handleZoomInput();
            }
        }
        if (!isCameraPositionLocked)
        {
            updateMovement(delta);
        }
        updateZoom(settingsCamera.zoomSpeed);

        PanHappened = transformCached.position != before;
    }

    /// <summary>
    /// A drag keeps the world point grabbed under the cursor. Any pan ends following and gliding;
    /// the inverted-input feature flips its direction.
    /// </summary>
    private void handlePanInput(float delta)
    {
        Vector2 keys = new Vector2(
            (Input.GetKey(KeyCode.RightArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.LeftArrow) ? 1f : 0f),
            (Input.GetKey(KeyCode.UpArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.DownArrow) ? 1f : 0f));
        Vector2 move = keys * (settingsCamera.keysPanSpeed * 2f * usedCamera.orthographicSize * delta);

        if (Input.GetMouseButtonDown(2))
        {
            dragOrigin = usedCamera.ScreenToWorldPoint(Input.mousePosition);
        }
        else if (Input.GetMouseButton(2))
        {
            move += (Vector2)(dragOrigin - usedCamera.ScreenToWorldPoint(Input.mousePosition));
        }

        if (move == Vector2.zero)
        {
            return;
        }
        move = GlobalDataContainer.It.featuresFlagsController.InvertInputDeltaOrNot(move);
        transformCached.position += new Vector3(move.x, move.y, 0f);
        cameraState = CameraWorkingState.FREE;
        cameraFollowTarget = null;
    }

    private void handleZoomInput()
    {
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        if (scroll != 0f)
        {
            currentCameraOrthoTarget = Mathf.Clamp(currentCameraOrthoTarget - scroll * settingsCamera.zoomPerScroll,
                settingsCamera.minZoomOffset, settingsCamera.maxZoomOffset);
        }
    }

    private void updateMovement(float delta)
    {
        if (cameraState == CameraWorkingState.FOLLOW_TARGET)
        {
            if (cameraFollowTarget == null)
            {
                cameraState = CameraWorkingState.FREE;
                return;
            }
            glideTo(cameraFollowTarget.position + followOffset, delta);
        }
        else if (cameraState == CameraWorkingState.MOVE_TO)
        {
            glideTo(moveToPosition, delta);
            // The glide ends once the camera is within a hundredth of a unit.
            if (((Vector2)transformCached.position - moveToPosition).sqrMagnitude < 0.0001f)
            {
                cameraState = CameraWorkingState.FREE;
            }
        }
    }

    private void glideTo(Vector2 target, float delta)
    {
        Vector2 position = Vector2.Lerp(transformCached.position, target, settingsCamera.followSpeed * delta);
        transformCached.position = new Vector3(position.x, position.y, transformCached.position.z);
    }

    /// <summary>
    /// Eases the orthographic size toward currentCameraOrthoTarget; a higher speed gets there
    /// sooner.
    /// </summary>
    public void updateZoom(float speed)
    {
        usedCamera.orthographicSize = Mathf.Lerp(usedCamera.orthographicSize, currentCameraOrthoTarget, speed * Time.unscaledDeltaTime);
    }

    /// <summary>
    /// Follows target at the given offset from its position and zooms to zoom.
    /// </summary>
    public void setFollowTarget(Transform target, Vector3 offset, float zoom)
    {
        cameraFollowTarget = target;
        followOffset = offset;
        currentCameraOrthoTarget = zoom;
        cameraState = CameraWorkingState.FOLLOW_TARGET;
    }

    public void setFollowCharacter(Character character, Vector3 offset, float zoom)
    {
        setFollowTarget(character.transform, offset, zoom);
    }

    /// <summary>
    /// Frees the camera only when it is following this character.
    /// </summary>
    public void FreeFollowCameraFromCharacter(Character character)
    {
        if (cameraFollowTarget == character.transform)
        {
            cameraFollowTarget = null;
            cameraState = CameraWorkingState.FREE;
        }
    }

    /// <summary>
    /// Glides to position while zooming to zoom; instant jumps there at once.
    /// </summary>
    public void setCameraMoveTo(Vector2 position, float zoom, bool instant = false)
    {
        currentCameraOrthoTarget = zoom;
        cameraFollowTarget = null;
        if (instant)
        {
            moveCameraTo(position);
            usedCamera.orthographicSize = zoom;
            return;
        }
        moveToPosition = position;
        cameraState = CameraWorkingState.MOVE_TO;
    }

    /// <summary>
    /// Puts the rig at the position's x and y at once, keeping its own z, and leaves it free.
    /// </summary>
    public void moveCameraTo(Vector3 position)
    {
        transformCached.position = new Vector3(position.x, position.y, transformCached.position.z);
        cameraState = CameraWorkingState.FREE;
    }
}
