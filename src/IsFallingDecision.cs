/*
 * Reports the character as falling unless it can stand at its current position and is not already
 * marked falling.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/AI/Decisions/IsFallingDecision")]
public class IsFallingDecision : Decision {

    public override bool decide(StateController controller) {

        CharacterStateController stateController = controller as CharacterStateController;

        if ( stateController.canStandAtCurrent() && !stateController.IsFalling) {
            return false;
        }
        
        return true;
    }
}
