/*
 * Base camera mover whose virtual startMoveTo and isMoving let subclasses define a move; isMoving
 * reports the protected isMoving_ flag that subclasses set.
 */
using UnityEngine;

public class CameraMoveTo : MonoBehaviour 
{
    protected bool isMoving_ = false;
    protected Transform toMove;

    public virtual void startMoveTo(Transform t, Vector3 start, Vector3 end, Camera targetCam, float targetOrthoSize)
    {

    }
    
    public void updateMoveTo(float delta)
    {

    }

    public virtual bool isMoving()
    {
        return isMoving_;
    }
}
