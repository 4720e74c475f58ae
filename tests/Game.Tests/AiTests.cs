/*
 * Tests the game's path finding, path walking and command queue directly, without starting the
 * game. CreateMap builds an 8 by 8 MapGrid with a rock floor in row 0 plus any extra rock cells,
 * and CreatePathFinding starts an AStarSystem on it. The walker and controller tests add sinner
 * and state components on new GameObjects. Cells are stored column by column, so (x, y) sits at
 * index x * 8 + y.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The sinners' path finding, walking and command queue, on a map built from the game's own
/// MapGrid cells: rock floor on row 0, air above it.
/// </summary>
public class AiTests
{
    const int Size = 8;

    /// <summary>
    /// Each call makes new air and rock ground types: rock gets typeID 1 and the soil type, and air
    /// keeps its defaults. Extra rock cells are set after the floor, and updateWalkable is called
    /// only once every cell is placed.
    /// </summary>
    static MapDataInfo CreateMap(params Vector2Int[] rockCells)
    {
        GroundType air = ScriptableObject.CreateInstance<GroundType>();
        GroundType rock = ScriptableObject.CreateInstance<GroundType>();
        rock.typeID = 1;
        rock.type = GroundType.GroundTypeEnum.GTE_SOIL;

        MapGrid map = ScriptableObject.CreateInstance<MapGrid>();
        map.columnsCount = Size;
        map.rowsCount = Size;
        map.setEmptyGround(air);
        map.grid = new GroundCellHolder[Size * Size];
        for (int x = 0; x < Size; x++)
        {
            for (int y = 0; y < Size; y++)
            {
                // For example, cell (3, 1) is at index 3 * 8 + 1 = 25.
                map.grid[x * Size + y] = new GroundCellHolder { groundType = y == 0 ? rock : air };
            }
        }
        foreach (Vector2Int cell in rockCells)
        {
            map.grid[cell.x * Size + cell.y].groundType = rock;
        }
        map.updateWalkable();

        MapDataInfo info = ScriptableObject.CreateInstance<MapDataInfo>();
        info.map = map;
        return info;
    }

    static AStarSystem CreatePathFinding(MapDataInfo info)
    {
        AStarSystem system = ScriptableObject.CreateInstance<AStarSystem>();
        system.usedMap = info;
        system.initSystem();
        return system;
    }

    [Fact]
    public void AStarFindsTheShortestWalkablePathOverABump()
    {
        // A one-cell bump at (3, 1): the walk steps up onto it and down again.
        AStarSystem system = CreatePathFinding(CreateMap(new Vector2Int(3, 1)));

        List<Vector2> path = system.findPath(new Vector2(1, 1), new Vector2(6, 1));

        // The walk steps diagonally up onto (3, 2), above the bump, and diagonally down to (4, 1);
        // findPathLength gives 6, the count of points, not the distance of about 5.83.
        Assert.Equal(new List<Vector2>
        {
            new Vector2(1, 1), new Vector2(2, 1), new Vector2(3, 2), new Vector2(4, 1), new Vector2(5, 1), new Vector2(6, 1)
        }, path);
        Assert.Equal(6, system.findPathLength(new Vector2(1, 1), new Vector2(6, 1)));
    }

    [Fact]
    public void AStarFindsNoPathThroughUndugRockUntilItIsDug()
    {
        // Rock fills column 4 from row 1 up to row 7, the top row, so there is no way over it.
        List<Vector2Int> wall = new List<Vector2Int>();
        for (int y = 1; y < Size; y++)
        {
            wall.Add(new Vector2Int(4, y));
        }
        MapDataInfo info = CreateMap(wall.ToArray());
        AStarSystem system = CreatePathFinding(info);

        Assert.Null(system.findPath(new Vector2(1, 1), new Vector2(6, 1)));
        Assert.Equal(-1, system.findPathLength(new Vector2(1, 1), new Vector2(6, 1)));
        // Rock itself is no target either.
        Assert.Null(system.findPath(new Vector2(1, 1), new Vector2(4, 3)));

        // Once (4, 1) is dug and updateNodeMap is called, the only way through is the floor row, a
        // straight path of six cells that passes (4, 1).
        info.map.onStart();
        info.map.dig(4, 1);
        system.updateNodeMap();

        List<Vector2> path = system.findPath(new Vector2(1, 1), new Vector2(6, 1));
        Assert.Equal(6, path.Count);
        Assert.Contains(new Vector2(4, 1), path);
    }

    static Character CreateSinnerAt(Vector2 position)
    {
        GameObject go = new GameObject("sinner");
        Character character = go.AddComponent<Character>();
        character.stateController = go.AddComponent<CharacterStateController>();
        character.stateController.CurrentPosition = position;
        return character;
    }

    [Fact]
    public void WalkerReachesItsTargetAtItsSpeed()
    {
        MapDataInfo info = CreateMap(new Vector2Int(3, 1));
        AStarSystem system = CreatePathFinding(info);
        PathWalker walker = new PathWalker { mapInfo = info, moveSpeed = 2f };
        walker.path = system.findPath(new Vector2(1, 1), new Vector2(6, 1));
        List<Vector2> started = null;
        walker.OnWalkStarted += (List<Vector2> path) => started = path;

        // initWalker raises OnWalkStarted with the same list that was assigned to path, and the
        // first step, from (1, 1) to (2, 1), points RIGHT.
        walker.initWalker(CreateSinnerAt(new Vector2(1, 1)));
        Assert.Same(walker.path, started);
        Assert.Equal(PathWalker.MoveDirection.RIGHT, walker.getCurrentMoveDirection());

        Vector2 position = Vector2.zero;
        int frames = 0;
        // The 1000-frame cap ends the loop if the walker never stops. Between x 2.1 and 2.9 it
        // must be climbing onto the bump, and between 3.1 and 3.9 coming down.
        while (walker.IsWalking && frames < 1000)
        {
            position = walker.updateWalker(0.02f);
            frames++;
            if (position.x > 2.1f && position.x < 2.9f)
            {
                Assert.Equal(PathWalker.MoveDirection.RIGHT_UP, walker.getCurrentMoveDirection());
            }
            if (position.x > 3.1f && position.x < 3.9f)
            {
                Assert.Equal(PathWalker.MoveDirection.RIGHT_DOWN, walker.getCurrentMoveDirection());
            }
        }

        Assert.True(walker.targetReached());
        Assert.False(walker.IsBlocked);
        Assert.Equal(new Vector2(6, 1), position);
        // 3 straight steps and 2 diagonal ones at 2 cells a second need at least 125 frames of 0.02 s.
        float length = 3f + 2f * System.MathF.Sqrt(2f);
        // The path is 3 + 2√2 ≈ 5.83 cells. At 2 cells a second and 0.02 s a frame, that is 5.83 /
        // 0.04 ≈ 145.7 frames, so 145 to 155 are allowed.
        Assert.InRange(frames, (int)(length / 2f / 0.02f), (int)(length / 2f / 0.02f) + 10);
        Assert.Equal(PathWalker.MoveDirection.NONE, walker.getCurrentMoveDirection());
    }

    [Fact]
    public void WalkerIsBlockedWhenACellOnItsPathIsFilled()
    {
        MapDataInfo info = CreateMap();
        AStarSystem system = CreatePathFinding(info);
        PathWalker walker = new PathWalker { mapInfo = info, moveSpeed = 5f };
        walker.path = system.findPath(new Vector2(1, 1), new Vector2(6, 1));
        walker.initWalker(CreateSinnerAt(new Vector2(1, 1)));

        // After the walk has begun, cell (4, 1), at index 33, takes the ground of grid[0], the
        // floor's rock, and updateWalkable follows as in CreateMap.
        info.map.grid[4 * Size + 1].groundType = info.map.grid[0].groundType;
        info.map.updateWalkable();

        Vector2 position = Vector2.zero;
        for (int i = 0; i < 1000 && walker.IsWalking; i++)
        {
            position = walker.updateWalker(0.02f);
        }

        Assert.True(walker.IsBlocked);
        Assert.False(walker.targetReached());
        // The walker stops on (3, 1), the last free cell before the filled one, and reports
        // blocked instead of reaching (6, 1).
        Assert.Equal(new Vector2(3, 1), position);
    }

    static StateController CreateController(out State brain)
    {
        // The brain state is set before init, and it is the state the cancel test switches back
        // to.
        brain = ScriptableObject.CreateInstance<State>();
        StateController controller = new GameObject("controller").AddComponent<StateController>();
        controller.brainState = brain;
        controller.init();
        return controller;
    }

    [Fact]
    public void QueueRunsCommandsByPriority()
    {
        StateController controller = CreateController(out State brain);
        Command_WalkTo walk = new Command_WalkTo();
        Command_WalkTo secondWalk = new Command_WalkTo();
        Command_UsingConstruction use = new Command_UsingConstruction();
        Command_Deconstruct deconstruct = new Command_Deconstruct();

        controller.addCommand(walk, false, false);
        controller.addCommand(use, false, false);
        controller.addCommand(deconstruct, false, false);
        controller.addCommand(secondWalk, false, false);

        // Use runs before deconstruct and both run before the walks, and the two walks keep the
        // order they were added in. Index 4 is past the end of the queue and gives NONE.
        Assert.Equal(new PriorityCommand[] { use, deconstruct, walk, secondWalk }, controller.commands.ToArray());
        Assert.Equal(CommandType.USE, controller.getCommandAt(0));
        Assert.Equal(CommandType.NONE, controller.getCommandAt(4));
        // addCommand links each command to the controller through stateCtrl.
        Assert.Same(controller, walk.stateCtrl);

        controller.getNextCommand();
        Assert.Same(use, controller.getCurrentCommand());

        // A higher priority command waits behind the running one; a forced one replaces it.
        Command_Construct construct = new Command_Construct();
        controller.addCommand(construct, false, false);
        // After getNextCommand, the running use stays at the head of the list, and construct goes
        // in ahead of deconstruct.
        Assert.Equal(new PriorityCommand[] { use, construct, deconstruct, walk, secondWalk }, controller.commands.ToArray());

        Command_WalkTo forced = new Command_WalkTo();
        // The third argument, true, forces the command: use leaves the list, and no command is
        // current.
        controller.addCommand(forced, false, true);
        Assert.Null(controller.getCurrentCommand());
        Assert.Equal(new PriorityCommand[] { forced, construct, deconstruct, walk, secondWalk }, controller.commands.ToArray());
    }

    [Fact]
    public void CancellingRemovesCommandsAndEndsTheRunningState()
    {
        StateController controller = CreateController(out State brain);
        State walking = ScriptableObject.CreateInstance<State>();
        Command_WalkTo first = new Command_WalkTo();
        Command_WalkTo second = new Command_WalkTo();
        Command_WalkTo third = new Command_WalkTo();
        controller.addCommand(first, false, false);
        controller.addCommand(second, false, false);
        controller.addCommand(third, false, false);

        // Cancelling a queued command removes only that command and keeps the order of the rest.
        controller.cancelCommand(second);
        Assert.Equal(new PriorityCommand[] { first, third }, controller.commands.ToArray());

        // The running command is dropped and the state it started is told to exit.
        controller.getNextCommand();
        controller.changeControllerState(walking);
        controller.cancelCommand(first);
        Assert.Null(controller.currentCommand);
        Assert.Equal(new PriorityCommand[] { third }, controller.commands.ToArray());
        // isForcedToExitActive stays true until the controller changes state again, here back to
        // the brain.
        Assert.True(controller.isForcedToExitActive());

        controller.changeControllerState(brain);
        Assert.False(controller.isForcedToExitActive());

        controller.cancelAllCommands();
        Assert.Empty(controller.commands);
    }
}
