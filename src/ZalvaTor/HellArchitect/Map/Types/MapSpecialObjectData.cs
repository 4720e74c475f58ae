/*
 * Base asset for special map objects: it holds a display name, a description and a kind, and
 * defines the hooks MapSpecialObject calls. These are activation on discovery, activation from a
 * save, deactivation, and a fixed-step update whose true result ends the effect. The base hooks do
 * nothing and never finish.
 */
using UnityEngine;

namespace ZalvaTor.HellArchitect.Map.Types
{
    [CreateAssetMenu(menuName = "HellAssets/Data/MapSpecialObjects/MapSpecialObjectData")]
    public class MapSpecialObjectData : ScriptableObject
    {
        /// <summary>
        /// SpecialObjectsController sends (int)type_ in its discovery event, so the order of these
        /// values is part of that event's data.
        /// </summary>
        public enum SpecialType
        {
            ConfusionBox,
            Pandora,
            Chronos,
            Crystal,
            BitternessGral
        }
        public string name_;
        public GameTextSingle objectDescription;
        public SpecialType type_;


        public virtual void setSpecialAsActive()
        { }

        public virtual void setSpecialActiveFromSave()
        { }

        public virtual void deactivateSpecial()
        { }

        public virtual bool updateSpecialObject(float fixedDelta)
        {
            //return true if stop work (finish work)

            return false;
        }
    }
}
