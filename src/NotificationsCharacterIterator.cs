/*
 * Runs an endless coroutine that checks characters one per frame end and keeps two notifications
 * per character in sync with the manager. IN_CRITICAL_STATE is set while any need sits in its
 * notification threshold. NO_PATH is set when the character cannot reach every building of its
 * possible bad-state needs. Characters in limbo or being executed lose both notifications, and no
 * character is checked while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotificationsCharacterIterator : MonoBehaviour
{
    private WaitForEndOfFrame _wait = new WaitForEndOfFrame();


    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(CharacterNotificationsRoutine());
    }



    private IEnumerator CharacterNotificationsRoutine()
    {
        while (true)
        {
            // The character list is fetched once per pass, while its Count is re-read on every
            // step.
            List<Character> characters = GlobalDataContainer.It.charsMgr.characters;
            yield return _wait;

            for (int i = 0; i < characters.Count; i++)
            {
                // Paused steps continue without yielding, so a paused pass runs through the list
                // at once and only waits at the start of the next pass.
                if (GlobalDataContainer.It.timeController.isPaused)
                {
                    continue;
                }

                if (characters[i].IsInLimbo || characters[i].IsExecuting)
                {
                    RemoveNotifications(characters[i]);
                    continue;
                }

                HandleCharacterInCriticalState(characters[i]);
                HandleCharacterPathToNeeds(characters[i]);
                // Yielding after each checked character spreads the work to one character per
                // frame.
                yield return _wait;
            }
        }
    }

    private void RemoveNotifications(Character character) 
    {
        GlobalDataContainer.It.NotificationsManager.TryRemoveNotification(NotificationType.IN_CRITICAL_STATE, character);
        GlobalDataContainer.It.NotificationsManager.TryRemoveNotification(NotificationType.NO_PATH, character);
    }

    private void HandleCharacterInCriticalState(Character character)
    {
        if (character.needsControl.IsAnyNeedInNotificationThreshold())
        {
            GlobalDataContainer.It.NotificationsManager.AddNotification(NotificationType.IN_CRITICAL_STATE, character);
        }
        else
        {
            GlobalDataContainer.It.NotificationsManager.TryRemoveNotification(NotificationType.IN_CRITICAL_STATE, character);
        }
    }

    /// <summary>
    /// Returns early when the character has no possible bad-state needs or no matching buildings,
    /// leaving any existing NO_PATH notification unchanged. Otherwise it adds or removes NO_PATH
    /// depending on the path check.
    /// </summary>
    private void HandleCharacterPathToNeeds(Character character)
    {
        UrgentNeedMiddleware urgentNeedMiddleware = GlobalDataContainer.It.tasksController.urgentNeedsMiddleware as UrgentNeedMiddleware;
        List<CharacterNeedObject> needs = urgentNeedMiddleware.GetPossibleBadStateNeeds(character);
        List<ConstructionObject> buildings = urgentNeedMiddleware.getBuildings(needs);
        if(needs == null || needs.Count == 0)
        {
            return;
        }
        if (buildings == null || buildings.Count == 0)
        {
            return;
        }
        if(!urgentNeedMiddleware.HasPathToEveryBuildingOfNeeds(needs, character))
        {
            GlobalDataContainer.It.NotificationsManager.AddNotification(NotificationType.NO_PATH, character);
        }
        else
        {
            GlobalDataContainer.It.NotificationsManager.TryRemoveNotification(NotificationType.NO_PATH, character);
        }
    }
}
