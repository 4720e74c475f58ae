/*
 * A special object that adds modifierToAdd to all characters when activated. On each fixed step,
 * while charsMgr.doesnAnyoneHaveModifier(modifierToAdd) returns true, it adds suffering and keeps
 * running; once that call returns false, it reports itself finished.
 */
using UnityEngine;
namespace ZalvaTor.HellArchitect.Map.Types
{
    [CreateAssetMenu(menuName = "HellAssets/Data/MapSpecialObjects/MapSpecialBitternessGral")]
    public class MapSpecialBitternessGral : MapSpecialObjectData
    {
        [Header("BitternessGral")]
        public CharacterModifier modifierToAdd;

        [Header("Suffering per 1sec")]
        public float sufferingPerSec;

        public override void setSpecialAsActive()
        {
            base.setSpecialAsActive();

            GlobalDataContainer.It.charsMgr.addModifierToAll(modifierToAdd);
        }

        public override bool updateSpecialObject(float fixedDelta)
        {
            if(GlobalDataContainer.It.charsMgr.doesnAnyoneHaveModifier(modifierToAdd))
            {
                // Suffering grows with time: at sufferingPerSec 3 and fixedDelta 0.02, each step
                // adds 0.06, so 3 per second.
                GlobalDataContainer.It.resourcesControl.resourceData.add(ResourceType.SUFFERING, sufferingPerSec * fixedDelta);
                return false;
            }

            return true;
        }
    }
}
