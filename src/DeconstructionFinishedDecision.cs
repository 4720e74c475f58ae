/*
 * Decides when a character leaves the deconstruct state. A forced exit before the construction is
 * deconstructed restores it as built. A finished deconstruction adds resources for the site, runs
 * its finish handler, ends all use of it and removes it from the construction manager. Both ways
 * clear the controller's construction, stop the building animation and restore the hat.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/AI/Decisions/DeconstructionFinishedDecision")]
public class DeconstructionFinishedDecision : Decision {

	public override bool decide(StateController controller) {
        CharacterStateController stateController = controller as CharacterStateController;

        // The forced-exit branch runs only when there is no construction or it is not yet
        // deconstructed, so a site that finished on the same tick still reaches the payout branch
        // below.
        if(stateController.isForcedToExitActive() && (stateController.CurrentConstruction == null || !stateController.CurrentConstruction.isDeconstructed())){
            // Restoring is skipped when the construction or its GameObject is gone; the reference
            // is cleared either way.
            if(stateController.CurrentConstruction != null && stateController.CurrentConstruction.gameObject != null)
            {
                stateController.CurrentConstruction.resetWorkPointsToMax();
                stateController.CurrentConstruction.setAsBuild();
                // After resetting to maximum and marking built, one work point is added through
                // updateWorkPoints.
                stateController.CurrentConstruction.updateWorkPoints(1f);
            }
            stateController.CurrentConstruction = null;
            Animator animator = stateController.animControl.charAnimator;
            animator.SetBool("isBuilding", false);
            if(stateController != null) {
                stateController.character.visualController.turnOnHat(stateController.character); // turn up hat
            }

			return true;
        }
        else if (stateController.CurrentConstruction.isDeconstructed()) {
            
            // Resources, the finish handler, ending use and removal all run before the reference
            // is cleared, since each reads CurrentConstruction.
            GlobalDataContainer.It.resourcesControl.addResources(stateController.CurrentConstruction.construct.desc, stateController.CurrentConstruction);

            stateController.CurrentConstruction.DeconstructFinishHandler();
            stateController.CurrentConstruction.setUseAsOverForAll();
			GlobalDataContainer.It.constrMgr.removeConstruction(stateController.CurrentConstruction);
			stateController.CurrentConstruction = null;
            Animator animator = stateController.animControl.charAnimator;
            animator.SetBool("isBuilding", false);

			stateController.LastCommandFullyDone = true;

            if(stateController != null) {
                stateController.character.visualController.turnOnHat(stateController.character); // turn up hat
            }

            return true;
        }

        // Returning false keeps the character deconstructing for another tick.
        return false;
    }
}
