/*
 * Scales a RectTransform each frame from the camera's orthographic size, divided by 8 and never
 * below 0.5.
 */
using UnityEngine;

public class UIScaleWithCameraZoom : MonoBehaviour
{
    [SerializeField]
    private Camera cam;
    private RectTransform rt;
    private void Awake()
    {
        rt = GetComponent<RectTransform>();
        startCameraSize = cam.orthographicSize;
    }

    float startCameraSize = 4f;
    
    // Update is called once per frame
    void Update()
    {
        // Example: size 6 gives 0.75, and size 3 gives 0.375, which is raised to 0.5.
        float currentScale = (cam.orthographicSize / 4) / 2;
        float min = 0.5f;
        if (currentScale > min)
        {
            // The two-argument Vector3 constructor sets the z scale to 0.
            rt.localScale = new Vector3(currentScale, currentScale);
        }
        else
        {
            rt.localScale = new Vector3(min, min);
        }
    }

    float remap(float value, float from1, float to1, float from2, float to2) {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
}
