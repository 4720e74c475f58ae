/*
 * Moves the camera to the world position and zoom set on the asset when entered, and completes at
 * once without waiting for the move.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Action Move Camera", menuName = "Scenario/Action/Move Camera")]
public class ScenarioActionMoveCamera : ScenarioAction
{
    public float positionX;
    public float positionY;
    public float zoom;

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);

        GlobalDataContainer.It.camsMgr.baseCamera.setCameraMoveTo(new Vector2(positionX, positionY), zoom);
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override string GetElementDescription()
    {
        return "Move camera to world position";
    }
}
