/*
 * Ends a character's use of a construction when the construction reports use is over for this
 * controller, or the controller is forced to exit; stopUsingConstruction runs before returning
 * true. A non-character controller or a missing construction returns false.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/AI/Decisions/UseConstructionOverDecision")]
public class UseConstructionOverDecision : Decision {
    
	public override bool decide(StateController controller) {
        CharacterStateController stateController = controller as CharacterStateController;

        if(stateController == null || stateController.CurrentConstruction == null) {
            return false;
        }

        if(stateController.CurrentConstruction.isUseOver(stateController) || controller.isForcedToExitActive()) {
            stateController.stopUsingConstruction();

            return true;
        }
        return false;
    }

}
