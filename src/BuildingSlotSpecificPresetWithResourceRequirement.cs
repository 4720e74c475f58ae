/*
 * Preset variant that can also demand a real resource cost before matching by role.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/BuildingPanel/BuildingSlotPresetWithResourceRequirement")]
public class BuildingSlotSpecificPresetWithResourceRequirement : BuildingSlotSpecificPreset
{
    [SerializeField]
    private bool moreThanOneResourceOverZeroRequired;
    public override bool shouldShow(BaseConstruction constr)
    {
        ConstructionProduct.BaseType baseType = constr.productManagement.getType(constr.role);
        ResourceType[] requireds = baseType.getRequiredResources();
        ResourceType[] produced = baseType.getManufaccturedResources();

        if (requireds == null && moreThanOneResourceOverZeroRequired)
        {
            return false;
        }
        
        if (requireds != null) {

            bool allZero = true;
            // Costs {0, 0} keep allZero true and reject the construction, while {0, 3} pass on to
            // the role check.
            foreach (ConstructionProduct.UsedProduct requiredValue in baseType.getRequiredResourceValues()) {
                if (requiredValue.costPerCycle > 0) {
                    allZero = false;
                }
            }

            if (allZero && moreThanOneResourceOverZeroRequired) {
                return false;
            }
        }
        return base.shouldShow(constr);
    }
}
