/*
 * Decides when a character leaves the building state: either on a forced exit or when its current
 * construction reports it is constructed. Both paths stop the building animation, restore the hat,
 * switch off the spiked tools bonus and drop the controller's construction reference. Only
 * completion marks the site built and records the command as fully done.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/AI/Decisions/ConstructionFinishedDecision")]
public class ConstructionFinishedDecision : Decision {

    public override bool decide(StateController controller)
    {
        CharacterStateController stateController = controller as CharacterStateController;

        if(stateController.isForcedToExitActive()){

            Animator animator = stateController.animControl.charAnimator;
            animator.SetBool("isBuilding", false);
            if(stateController != null) {
                stateController.character.visualController.turnOnHat(stateController.character); // turn up hat
            }
            
            // A forced exit hides the progress bar but leaves the construction unbuilt and
            // LastCommandFullyDone untouched.
            stateController.CurrentConstruction.showProgressBar(false);
            stateController.CurrentConstruction = null;
            stateController.character.SpikedToolsBonus(false, true);

            return true;
        }
        {
            if (stateController.CurrentConstruction.isConstructed())
            {

                if (stateController != null)
                {
                    stateController.character.visualController.turnOnHat(stateController.character); // turn up hat
                }
                stateController.CurrentConstruction.setAsBuild();
                Animator animator = stateController.animControl.charAnimator;
                animator.SetBool("isBuilding", false);
                stateController.LastCommandFullyDone = true;
                stateController.CurrentConstruction = null;
                stateController.character.SpikedToolsBonus(false, true);

                return true;
            }
        }

        // Returning false keeps the character in the building state for another tick.
        return false;
    }

}
