/*
 * Zooms and moves the camera on the same GameObject each frame: the scroll wheel changes its
 * orthographic size and the horizontal and vertical axes translate it. The Camera component is
 * fetched in Start, so Update needs one to be present.
 */
using UnityEngine;

/// <summary>
/// Camera controls for the map editor: zooming with the scroll wheel and moving with the keys.
/// </summary>
public class MapEditorCamera : MonoBehaviour
{
    private Camera cam;

    public float cameraSpeedScroll = 1f;
    public float cameraSpeed = 1f;
    public int minScroll = 2;
    public float mouseMoveMargin = 10f;

    // Start is called before the first frame update
    void Start()
    {
        cam = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        scrollHandler();
        keyHandler();
    }

    void scrollHandler()
    {
        if(Input.GetAxis("Mouse ScrollWheel") > 0f)
        {
            // Zooming in stops once the size is at or below minScroll, but one step may pass the
            // limit, e.g. size 2.5 with a step of 1 ends at 1.5; zooming out has no upper bound.
            if(cam.orthographicSize> minScroll)
            {
                cam.orthographicSize -= cameraSpeedScroll;
            }
        }
        else if(Input.GetAxis("Mouse ScrollWheel") < 0f)
        {
            cam.orthographicSize += cameraSpeedScroll;
        }
    }

    /// <summary>
    /// Edge scrolling: when the cursor is within mouseMoveMargin pixels of a screen edge, the
    /// camera moves half a step towards that edge.
    /// </summary>
    void mouseHandler()
    {
        Vector3 pos = Input.mousePosition;
        if(pos.x < mouseMoveMargin)
        {
            moveCamera(-0.5f, 0f);
        }
        if(pos.x > Screen.width - mouseMoveMargin)
        {
            moveCamera(0.5f, 0f);
        }
        if (pos.y > Screen.height - mouseMoveMargin)
        {
            moveCamera(0f, 0.5f);
        }
        if (pos.y < mouseMoveMargin)
        {
            moveCamera(0f, -0.5f);
        }
    }

    void keyHandler()
    {
        // GetAxisRaw gives -1, 0 or 1 without smoothing, so each held direction moves a fixed
        // cameraSpeed units per frame; opposite axes can both apply in one frame.
        if (Input.GetAxisRaw("Horizontal") < 0)
        {
            moveCamera(-1, 0);
        } 

        if(Input.GetAxisRaw("Horizontal") > 0)
        {
            moveCamera(1, 0);
        }

        if (Input.GetAxisRaw("Vertical") > 0)
        {
            moveCamera(0, 1);
        }

        if (Input.GetAxisRaw("Vertical") < 0)
        {
            moveCamera(0, -1);
        }
    }

    void moveCamera(float dirX, float dirY)
    {
        
        // Translate without a Space argument moves in the camera's local axes.
        cam.transform.Translate(new Vector3(cameraSpeed * dirX, cameraSpeed * dirY, 0));
    }
}
