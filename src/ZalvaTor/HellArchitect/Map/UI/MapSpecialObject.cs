/*
 * Scene component for one special-object cell: it holds the data asset, the renderer, the grid
 * position and a status moving EMPTY → ACTIVE → DONE. onDiscover sets ACTIVE and activates the
 * data. updateObject ticks the data while ACTIVE and, once the data reports finished, deactivates
 * it and sets DONE. Saving copies position and status; loading an ACTIVE object calls
 * setSpecialActiveFromSave instead of setSpecialAsActive.
 */
using UnityEngine;
using ZalvaTor.HellArchitect.Map.Types;
using static ZalvaTor.HellArchitect.Map.UI.MapSpecialObject;

namespace ZalvaTor.HellArchitect.Map.UI
{
    public class MapSpecialObject : MonoBehaviour
    {
        [System.Serializable]
        public enum SpecialObjectStatus
        {
            EMPTY,
            ACTIVE,
            DONE
        }

        public MapSpecialObjectData data;
        public SpriteRenderer sr;
        public Vector3 position;
        public SpecialObjectStatus status;

        public void setForSave(ref SpecialObject_Save save)
        {
            save.position = new Vector3Ser(position.x, position.y, position.z);
            save.status = status;
        }

        public void setFromSave(SpecialObject_Save save, MapSpecialObjectData d)
        {
            position = new Vector3(save.position.x, save.position.y, save.position.z);
            status = save.status;
            data = d;
            // Only ACTIVE objects are reactivated on load; DONE and EMPTY objects stay inert.
            if (status == SpecialObjectStatus.ACTIVE)
            {
                data.setSpecialActiveFromSave();
            }
        }

        public void updateObject(float fixedDelta)
        {
            if(status == SpecialObjectStatus.ACTIVE)
            {
                if(data.updateSpecialObject(fixedDelta) == true)
                {
                    data.deactivateSpecial();
                    status = SpecialObjectStatus.DONE;
                }
            }
        }

        public void onDiscover(MapSpecialObjectData obj)
        {
            data = obj;
            status = SpecialObjectStatus.ACTIVE;
            data.setSpecialAsActive();
        }
    }

}
