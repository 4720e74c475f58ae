/*
 * Prepares a character to build its current construction. If the character is more than 10 units
 * from the site, it cancels every command and resets the site's mark to a waiting BUILD task. It
 * also resets the mark's assigned command and returns it to its pool, then returns false.
 * Otherwise it sets the construction's build time from per-tick work points and flags the site as
 * constructing. It then starts the build animation, hides the hat and points the animation toward
 * the site's center.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/AI/Actions/ConstructActionStart")]
public class ConstructActionStart : PriorityAction {
    public override bool act(StateController stateController) {

        CharacterStateController ctrl = stateController as CharacterStateController;
        
        ConstructionObject construction = ctrl.CurrentConstruction;

        // Distance runs from the controller's current position to construction.pos; exactly 10
        // still proceeds.
        if(Vector2.Distance(ctrl.CurrentPosition, construction.pos) > 10f)
        {
            //cancel task
            var markAtConstr = GlobalDataContainer.It.marksController.getMarkForConstruction(construction);
            ctrl.cancelAllCommands();
            if(markAtConstr != null)
            {
                GlobalDataContainer.It.marksController.resetToWaiting(markAtConstr.index, CommandType.BUILD);
                markAtConstr.assignedCommand.resetCommandResult();
                markAtConstr.assignedCommand.onReturnToPool();
            }
            return false;
        
        }

        // Per-tick points are base constructing points times the character multiplier times the
        // fixed timestep, and instantBuild scales them by 1000, e.g. 5 × 1 × 0.02 = 0.1 becomes
        // 100.
        construction.calculateConstructTime(
            ctrl.character.characterValuesSpeed.WorkPointsPerTick_Constructing * ctrl.character.WorkPointConstructingMultiplier
            * Time.fixedDeltaTime * (GlobalDataContainer.It.mainSettings.instantBuild ? 1000f : 1f));

        construction.setAsConstructing(false);

		Animator animator = ctrl.animControl.charAnimator;
		animator.SetBool("isBuilding", true);
        animator.SetInteger("BuildType", construction.construct.buildAnimType);
        animator.SetTrigger("BuildStart");

        ctrl.character.visualController.TurnHatOff();

        ctrl.character.StartConstructing();

        // Build animation type 0 skips the direction parameters, so BuildDirX and BuildDirY keep
        // their previous values.
        if(construction.construct.buildAnimType != 0) {
            Vector2 constrPos = (Vector2)ctrl.CurrentMapPosition;
            // The center is the transform position plus centerPoint shifted back half a cell, e.g.
            // position (10, 4) with centerPoint (1, 1) gives (10.5, 4.5).
            Vector2 constrCenter = (Vector2)(construction.transformCached.position + new Vector3(construction.construct.centerPoint.x - 0.5f, construction.construct.centerPoint.y - 0.5f, 0));
            Vector2 dirToBuild = constrCenter - constrPos;

            int buildDirX = 0;
            int buildDirY = 0;

            // Each axis is reduced to its sign: a direction of (2.5, -0.5) sets BuildDirX to 1 and
            // BuildDirY to -1, and an exact zero stays 0.
            if(dirToBuild.x > 0) {
                buildDirX = 1;
            } else if (dirToBuild.x < 0) {
                buildDirX = -1;
            }

            if (dirToBuild.y > 0) {
                buildDirY = 1;
            } else if (dirToBuild.y < 0) {
                buildDirY = -1;
            }

            animator.SetInteger("BuildDirX", buildDirX);
            animator.SetInteger("BuildDirY", buildDirY);
        }
        return true;
    }
}
