/*
 * Places the transform at the end point and sets the camera's orthographic size at once; the start
 * point is not used.
 */
using UnityEngine;

public class CameraMoveToInstant : CameraMoveTo
{
	public override void startMoveTo(Transform t, Vector3 start, Vector3 end, Camera targetCam, float targetOrthoSize)
	{
		t.position = end;
		isMoving_ = false;
		targetCam.orthographicSize = targetOrthoSize;
	}
}
