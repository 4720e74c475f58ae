/*
 * Leaves the building pose: clears the isBuilding animator flag and puts the character's hat back
 * on, always returning true.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/AI/Actions/ConstructActionEnd")]
public class ConstructActionEnd : PriorityAction {
    public override bool act(StateController stateController)
    {
		CharacterStateController ctrl = stateController as CharacterStateController;

		Animator animator = ctrl.animControl.charAnimator;
		animator.SetBool("isBuilding", false);
		
		ctrl.character.visualController.turnOnHat(ctrl.character);

        return true;
    }
}
