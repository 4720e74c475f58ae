/*
 * Decides when a character's walk ends. A blocked walker with queued commands looks for a USE or
 * BUILD group at the head of the queue, or just behind a leading WALK. A blocked build cancels all
 * commands and returns false. A blocked use frees the character's slot at a providing
 * construction, cancels all commands, refreshes the pathfinding node map and returns false.
 * Otherwise the walk ends, with IsWalking cleared, when the target is reached or the walker is
 * blocked.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/AI/Decisions/WalkOverDecision")]
public class WalkOverDecision : Decision
{

    public override bool decide(StateController controller)
    {
        CharacterStateController stateController = controller as CharacterStateController;
        // success holds the walker's blocked state, not arrival; on its own it also ends the walk
        // at the bottom check.
        bool success = stateController.walker.IsBlocked;

        if( success && controller.commands != null && controller.commands.Count > 0 )
        {
            ConstructionObject cached = null;
            GroupPriorityCommand command4User = null;

            // A USE group is matched either first or second behind a WALK; in both cases its
            // construction comes from the group's sub-command at index 1.
            if( controller.commands[0].getCommandType() == CommandType.USE ) 
            {
                command4User = (GroupPriorityCommand) controller.commands[0];
            } 
            else if( 
                controller.commands[0].getCommandType() == CommandType.WALK && 
                controller.commands.Count > 1 && 
                controller.commands[1].getCommandType() == CommandType.USE
            ) {
                command4User = (GroupPriorityCommand) controller.commands[1];
            }

            if( command4User != null )
            {
                // Index 1 of a USE group must be a Command_UsingConstruction, or this cast throws.
                cached = ((Command_UsingConstruction) command4User.commandsList[1]).construction;
            }
            else
            {
                Command_Construct construct4User = null;

                // BUILD groups are matched in the same two positions, and their sub-command at
                // index 1 must be a Command_Construct.
                if( controller.commands[0].getCommandType() == CommandType.BUILD ) 
                {
                    construct4User = (Command_Construct) ((GroupPriorityCommand) controller.commands[0]).commandsList[1];
                } 
                else if( 
                    controller.commands[0].getCommandType() == CommandType.WALK && 
                    controller.commands.Count > 1 && 
                    controller.commands[1].getCommandType() == CommandType.BUILD
                ) {
                    construct4User = (Command_Construct) ((GroupPriorityCommand) controller.commands[1]).commandsList[1];
                }

                if( construct4User != null )
                {
                    // A blocked walk to a build site cancels every command without touching any
                    // slot and returns before the bottom check.
                    controller.cancelAllCommands();
                    return false;
                }
            }

            if( cached != null) 
            {
                // The cached construction is handled only if it is still listed in the
                // construction manager, matched by reference.
                foreach(ConstructionObject ct in GlobalDataContainer.It.constrMgr.constructions)
                {
                    if(ct == cached)
                    {
                        // Only PROVIDE, MANUFACTURE_PROVIDE and PRODUCTION_PROVIDE roles get the
                        // user's slot emptied; other roles are left as they are.
                        bool useProvideSlots = 
                                ct.construct.role == BaseConstruction.BuildingRole.PROVIDE ||
                                ct.construct.role == BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE ||
                                ct.construct.role == BaseConstruction.BuildingRole.PRODUCTION_PROVIDE;

                        int slot_index = ct.getUserSlotIndex(stateController);

                        // A slot index of -1 means the character holds no slot there, so nothing
                        // is freed.
                        if(slot_index != -1 && useProvideSlots)
                        {
                            ct.getUserAtSlot(slot_index).slotState = ConstructionObject.CharUsingConstruct.State.Empty;
                            // The return-to target is cleared only when it is this same
                            // construction.
                            if (stateController.currentReturnToConstruction == cached) 
                            {
                                stateController.currentReturnToConstruction = null;
                            }

                            break;
                        }
                    }
                }
                
                // Commands are cancelled and the node map refreshed even when no slot was freed or
                // the construction is no longer listed.
                stateController.cancelAllCommands();
                stateController.pathFindSystem.updateNodeMap();
                
                return false;
            }
        }

        // Blocked walks with no USE or BUILD group to handle end here, e.g. a blocked plain WALK
        // returns true with IsWalking false.
        if (stateController.walker.targetReached() || success) {

            stateController.walker.IsWalking = false;


            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true only for a queued USE group, first or behind a WALK, whose construction is not
    /// a TORTURE one and reports too few resources to be used; any other queue gives false.
    /// </summary>
    bool checkEnoughResourcesForConstruction(StateController controller)
    {
        GroupPriorityCommand command4User = null;

        if (controller.commands[0].getCommandType() == CommandType.USE)
        {
            command4User = (GroupPriorityCommand)controller.commands[0];
        }
        else if (
            controller.commands[0].getCommandType() == CommandType.WALK &&
            controller.commands.Count > 1 &&
            controller.commands[1].getCommandType() == CommandType.USE
        )
        {
            command4User = (GroupPriorityCommand)controller.commands[1];
        }

        if (command4User != null)
        {
            Command_UsingConstruction cmd = (Command_UsingConstruction)command4User.commandsList[1];
            if (cmd != null)
            {
                if (cmd.construction.construct.role != BaseConstruction.BuildingRole.TORTURE)
                {
                    if (!cmd.construction.isEnoughResourcesToUseConstruction())
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
}
