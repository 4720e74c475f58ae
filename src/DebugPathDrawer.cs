/*
 * Lets a developer pick two map points with the mouse and see the path between them in the scene
 * view. A left click sets the start point and a right click sets the end point. Each point is
 * clamped to the map's world extent and truncated to whole units. A middle click toggles a search
 * through pathSystem.findPath. OnDrawGizmos reads the shared startPoint, endPoint, pathArray and
 * hasPath fields to outline both points and draw the path. init must run before onUpdate so the
 * active flag is taken from settings.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugPathDrawer : BaseObject
{
    [Header("General")]
    public HellSettings settings;
    public AStarSystem pathSystem;
    /// <summary>
    /// Both points start at (-1, -1), so they are equal until one is clicked, and a middle click
    /// before then finds no path.
    /// </summary>
    public Vector2 startPoint = new Vector2(-1f, -1f);
    public Vector2 endPoint = new Vector2(-1f, -1f);
    public List<Vector2> pathArray;
    bool hasPath;

    [Header("Debug")]
    public bool debugPathDrawerActive;
    public override void init()
    {
        base.init();
        hasPath = false;
        // The flag is copied once here, so later changes to the settings asset are not seen, but
        // this public field can still be toggled directly.
        debugPathDrawerActive = settings.pathFindingSettings.debugPathDrawActive;
    }

    public override void onUpdate(float delta)
    {
        base.onUpdate(delta);
        if (debugPathDrawerActive)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 pointInSceneTemp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                startPoint = pointInSceneTemp;
                // The clamp keeps the point within columns or rows times cell size before the cast
                // truncates it; for example x = -3.7 becomes 0 and x = 5.8 becomes 5.
                startPoint.x = Mathf.Clamp(pointInSceneTemp.x, 0f, pathSystem.usedMap.map.columnsCount * pathSystem.usedMap.map.gridCellSize);
                startPoint.y = Mathf.Clamp(pointInSceneTemp.y, 0f, pathSystem.usedMap.map.rowsCount * pathSystem.usedMap.map.gridCellSize);
                startPoint = new Vector2((int)startPoint.x, (int)startPoint.y);
                // Returning means only one mouse button is handled per frame, checked in left,
                // right, middle order.
                return;
            }

            if (Input.GetMouseButtonDown(1))
            {
                Vector3 pointInSceneTemp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                endPoint = pointInSceneTemp;
                endPoint.x = Mathf.Clamp(pointInSceneTemp.x, 0f, pathSystem.usedMap.map.columnsCount * pathSystem.usedMap.map.gridCellSize);
                endPoint.y = Mathf.Clamp(pointInSceneTemp.y, 0f, pathSystem.usedMap.map.rowsCount * pathSystem.usedMap.map.gridCellSize);
                endPoint = new Vector2((int)endPoint.x, (int)endPoint.y);
                return;
            }

            if (Input.GetMouseButtonDown(2))
            {
                // The same click starts or hides a search; turning it off keeps pathArray but
                // stops the gizmos drawing it.
                hasPath = !hasPath;
                if (hasPath)
                {
                    // Equal points cancel the toggle, so hasPath falls back to false and nothing
                    // is searched.
                    if (startPoint != endPoint)
                    {
                        pathArray = pathSystem.findPath(startPoint, endPoint);
                    }
                    else { hasPath = false; }
                }
            }
        }
    }

    private void OnDrawGizmos()
    {
        if (debugPathDrawerActive)
        {
            if (hasPath)
            {
                HelpingDebugDrawers.drawRectangle(startPoint, pathSystem.usedMap.map.gridCellSize, Color.yellow);
                HelpingDebugDrawers.drawRectangle(endPoint, pathSystem.usedMap.map.gridCellSize, Color.yellow);
            }
            if (pathArray != null)
            {
                if (pathArray.Count > 0 && hasPath)
                {
                    // counter holds the index of the point after the current one, so each step
                    // draws from point to pathArray[counter].
                    int counter = 1;
                    foreach (Vector2 point in pathArray)
                    {
                        if (counter < pathArray.Count - 1)
                        {
                            Vector2 nextPoint = pathArray[counter];
                            // Each end is shifted by half a unit on x and y from its integer point
                            // and drawn at z = 0.
                            Debug.DrawLine(new Vector3(point.x + 0.5f, point.y + 0.5f, 0f), new Vector3(nextPoint.x + 0.5f, nextPoint.y + 0.5f, 0f), Color.green);
                            counter++;
                        }
                    }
                }
            }
        }
    }
}
