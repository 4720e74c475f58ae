/*
 * Decides when a character's digging ends. A forced exit, or a lock on the current dig position,
 * resets that position to (-1, -1) and ends without marking the command done. Once the controller
 * is no longer digging, the cell at the temporary dig position is dug if tryDig reports 0 or less.
 * Digging it also updates the character's modifiers, clears the cell's map mark, advances the
 * digging skill and applies the spiked tools bonus.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/AI/Decisions/DigOverDecision")]
public class DigOverDecision : Decision
{

    public override bool decide(StateController controller)
    {
        CharacterStateController stateController = controller as CharacterStateController;

        bool locked = false;
        Vector2 digPos = stateController.DigPosition;
        // If either coordinate is -1 the lock check is skipped and locked stays false.
        if (digPos.x != -1f && digPos.y != -1f)
        {
            locked = stateController.digger.isLocked(digPos);
        }

        if (stateController.isForcedToExitActive() || locked)
        {
            stateController.DigPosition = new Vector2(-1f, -1f);
            stateController.LastCommandFullyDone = false;
            stateController.character.visualController.turnOnHat(stateController.character);
            return true;
        }
        else if (!stateController.isDigging())
        {
            Vector2 tempDigPos = stateController.TempDigPosition;
            // tryDig is called with 0 added; only a result of 0 or less leads to the cell being
            // dug.
            if (stateController.digger.tryDig((int)tempDigPos.x, (int)tempDigPos.y, 0f) <= 0f)
            {

                // The cell data is read before dig is called and is handed to UpdateModifiersOnDig
                // afterwards.
                GroundCellHolder cell_data = GlobalDataContainer.It.mapInfo.map.GetCellAt((int)tempDigPos.x, (int)tempDigPos.y);
                stateController.character.visualController.turnOnHat(stateController.character); // turn up hat
                stateController.digger.dig((int)tempDigPos.x, (int)tempDigPos.y);
                stateController.character.modifiers.UpdateModifiersOnDig(cell_data);
                var marksController = GlobalDataContainer.It.marksController;

                var mark = marksController.getMarkAt((int)tempDigPos.x, (int)tempDigPos.y);
                if (mark != null)
                {
                    mark.resetMark();
                    marksController.removeFromActive(mark);
                }
                
                stateController.character.modifiers.Skills.findSkillOfType(CharacterSkill.SkillType.DIGGING).IncreaseProgress();
                
                stateController.character.SpikedToolsBonus(true, false);

            }
            // LastCommandFullyDone is set true once digging stops, whether or not the cell was dug
            // on this pass.
            stateController.LastCommandFullyDone = true;
            return true;
        }
        return false;
    }
}
