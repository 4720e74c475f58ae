/*
 * Moves the camera either to a fixed position or to the first placed construction of a given
 * building type, using the same zoom either way. The action completes at once.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Action Move Camera To Building", menuName = "Scenario/Action/Move Camera To Building")]
public class ScenarioActionMoveCameraToBuilding : ScenarioAction
{
    public SpriteConstruction spriteConstruction;
    [SerializeField] private float zoom = 6.0f;

    public bool _moveToPosition = false;
    public Vector2 _moveToPos = Vector2.zero;

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);

        if (_moveToPosition)
        {
            GlobalDataContainer.It.camsMgr.baseCamera.setCameraMoveTo(_moveToPos, zoom);
        }
        else
        {


            // The scan stops at the first match; when nothing matches, no camera call is made.
            var list = GlobalDataContainer.It.constrMgr.constructions;

            for (int i = 0; i < GlobalDataContainer.It.constrMgr.constructions.Count; i++)
            {
                var construct = list[i];

                if (construct.construct == spriteConstruction)
                {
                    // The target is the construction's position plus its type's center point, so
                    // pos (10, 4) with center (1.5, 2) gives (11.5, 6).
                    GlobalDataContainer.It.camsMgr.baseCamera.setCameraMoveTo(new Vector2(construct.pos.x + construct.construct.centerPoint.x,
                                                                                construct.pos.y + construct.construct.centerPoint.y), zoom);
                    return;
                }
            }
        }
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override string GetElementDescription()
    {
        return "Move camera to first found construction's position";
    }
}
