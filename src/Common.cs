/*
 * Static helpers whose working one reports whether the pointer position from InputController is
 * over any UI element, by raycasting through the current EventSystem. One event data object and
 * one result list are kept and reused across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class Common : MonoBehaviour
{
    public static List<T> FindAssetsByType<T>() where T : UnityEngine.Object
    {
        return null;
    }

    private static List<RaycastResult> raycastCache = new List<RaycastResult>();
    static PointerEventData eventData;

    public static bool IsPointerOverUIElement()
    {
        if (eventData == null)
        {
            eventData = new PointerEventData(EventSystem.current);
        }

        eventData.position = InputController.PointerPos;
        raycastCache.Clear();

        // With no active EventSystem nothing can be hit, so the pointer counts as not over UI.
        if (EventSystem.current == null)
        {
            return false;
        }
        EventSystem.current.RaycastAll(eventData, raycastCache);

        return raycastCache.Count() > 0;
    }
}
