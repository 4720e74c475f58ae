using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a character along path, one point after the other, moveSpeed cells per second. path[0]
/// is the cell the character starts from, so the walk heads for path[1] first. Each point is
/// checked when the walker sets out for it: a point where the map no longer lets a character stand
/// blocks the walk.
/// </summary>
public class PathWalker
{
    public enum MoveDirection
    {
        NONE,
        UP,
        DOWN,
        LEFT,
        RIGHT,
        LEFT_UP,
        LEFT_DOWN,
        RIGHT_UP,
        RIGHT_DOWN
    }

    public float moveSpeed = 1f;
    public List<Vector2> path;
    public MapDataInfo mapInfo;

    public bool IsWalking { get; set; }
    public bool IsBlocked { get; private set; }

    /// <summary>
    /// Set when a path point is reached while listening (setListenForAFragmentReached).
    /// </summary>
    public bool fragmentReached;

    public Action<List<Vector2>> OnWalkStarted = (List<Vector2> a) => { };

    private Vector2 position;
    private int targetIndex;
    private bool listenForAFragment;

    /// <summary>
    /// Starts walking path from the character's current position.
    /// </summary>
    public void initWalker(Character character)
    {
        position = character.stateController.CurrentPosition;
        targetIndex = 0;
        IsBlocked = false;
        fragmentReached = false;
        IsWalking = true;
        setOutForNextPoint();
        OnWalkStarted(path);
    }

    private void setOutForNextPoint()
    {
        targetIndex++;
        if (targetIndex >= path.Count)
        {
            IsWalking = false;
        }
        else if (!mapInfo.map.canStandAt((int)path[targetIndex].x, (int)path[targetIndex].y))
        {
            IsBlocked = true;
            IsWalking = false;
        }
    }

    /// <summary>
    /// Moves by moveSpeed * delta towards the current point, stopping on it when it is reached,
    /// and returns the new position.
    /// </summary>
    public Vector2 updateWalker(float delta)
    {
        Vector2 target = path[targetIndex];
        float step = moveSpeed * delta;
        if (Vector2.Distance(position, target) <= step)
        {
            position = target;
            if (listenForAFragment)
            {
                fragmentReached = true;
            }
            setOutForNextPoint();
        }
        else
        {
            position = Vector2.MoveTowards(position, target, step);
        }
        return position;
    }

    public bool targetReached()
    {
        return path != null && targetIndex >= path.Count;
    }

    public void resetWalker()
    {
        path = null;
        targetIndex = 0;
        IsWalking = false;
        IsBlocked = false;
        fragmentReached = false;
        listenForAFragment = false;
    }

    public void setListenForAFragmentReached()
    {
        listenForAFragment = true;
    }

    public void resetListenForAFragmentReached()
    {
        listenForAFragment = false;
        fragmentReached = false;
    }

    /// <summary>
    /// The direction towards the current point, NONE when not walking.
    /// </summary>
    public MoveDirection getCurrentMoveDirection()
    {
        if (!IsWalking)
        {
            return MoveDirection.NONE;
        }

        Vector2 delta = path[targetIndex] - position;
        int dirX = Mathf.Abs(delta.x) < 0.001f ? 0 : (int)Mathf.Sign(delta.x);
        int dirY = Mathf.Abs(delta.y) < 0.001f ? 0 : (int)Mathf.Sign(delta.y);

        if (dirX < 0)
        {
            return dirY > 0 ? MoveDirection.LEFT_UP : dirY < 0 ? MoveDirection.LEFT_DOWN : MoveDirection.LEFT;
        }
        if (dirX > 0)
        {
            return dirY > 0 ? MoveDirection.RIGHT_UP : dirY < 0 ? MoveDirection.RIGHT_DOWN : MoveDirection.RIGHT;
        }
        return dirY > 0 ? MoveDirection.UP : dirY < 0 ? MoveDirection.DOWN : MoveDirection.NONE;
    }
}
