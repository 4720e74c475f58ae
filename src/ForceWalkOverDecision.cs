/*
 * Ends a forced walk once the walker reports a path fragment reached: it sets the walker listening
 * on every call and, on a hit, resets the listening before returning true.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/AI/Decisions/ForceWalkOverDecision")]
public class ForceWalkOverDecision : Decision {

	public override bool decide(StateController controller) {
        CharacterStateController stateController = controller as CharacterStateController;
		
		stateController.walker.setListenForAFragmentReached();
		
		if (stateController.walker.fragmentReached) {
			stateController.walker.resetListenForAFragmentReached();
			return true;
		}
		return false;
	}

}
