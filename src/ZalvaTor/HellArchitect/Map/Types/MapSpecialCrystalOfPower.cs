/*
 * Activation adds modifierToAdd to all characters via charsMgr. The fixed-step update returns
 * false, meaning continue, while charsMgr.doesnAnyoneHaveModifier(modifierToAdd) holds, and true,
 * meaning finished and ready for deactivation by MapSpecialObject, once it no longer does.
 */
using UnityEngine;

namespace ZalvaTor.HellArchitect.Map.Types
{
    [CreateAssetMenu(menuName = "HellAssets/Data/MapSpecialObjects/CrystalOfPower")]
    public class MapSpecialCrystalOfPower: MapSpecialObjectData
    {
        [Header("Crystal of Power")]
        public CharacterModifier modifierToAdd;

        public override void setSpecialAsActive()
        {
            base.setSpecialAsActive();

            GlobalDataContainer.It.charsMgr.addModifierToAll(modifierToAdd);
        }

        public override bool updateSpecialObject(float fixedDelta)
        {
            if (GlobalDataContainer.It.charsMgr.doesnAnyoneHaveModifier(modifierToAdd))
            {
                return false;
            }

            return true;
        }
    }
}
