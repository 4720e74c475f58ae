/*
 * Per-tick building step: turns the character's constructing speed into work points for one fixed
 * timestep and adds them to the current construction, rewarding completion.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/AI/Actions/ConstructAction")]
public class ConstructAction : PriorityAction {

    public override bool act(StateController stateController)
    {
		CharacterStateController ctrl = stateController as CharacterStateController;

		ctrl.character.characterValuesSpeed.CalculateConstructingPoints();
		// Points per second times the fixed timestep, e.g. 5 points per second at 0.02 s adds 0.1
		// points this tick.
		float workPointsToAdd = ctrl.character.characterValuesSpeed.GetCalculatedConstructingPoints() * Time.fixedDeltaTime;
		if(ctrl.CurrentConstruction != null)
		{
			float workPointsAdded = ctrl.CurrentConstruction.updateWorkPoints(workPointsToAdd);
			// The exact float comparison succeeds only when updateWorkPoints returns the full
			// workPointsToBuild value; only then are neighbor dig points unblocked and the
			// constructing skill advanced.
			if(workPointsAdded == ctrl.CurrentConstruction.construct.workPointsToBuild)
			{
				GlobalDataContainer.It.mapInfo.map.setDiggedPointsBlockedForNeighborsAfterConstr(ctrl.CurrentConstruction.pos, false);
				ctrl.character.modifiers.Skills.findSkillOfType(CharacterSkill.SkillType.CONSTRUCTING).IncreaseProgress();
			}
		}

        return true;
    }

}
