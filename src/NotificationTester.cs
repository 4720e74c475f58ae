/*
 * Editor context-menu helpers that add or remove a notification through NotificationsManager for
 * each entry in _testNotifications. NO_RESOURCES entries get fixed params with DIRTY_WATER and
 * DIRT unavailable and EXCREMENT to produce. ARTIFACT_ADDED entries carry the artifactData field,
 * and other types are added with null params.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotificationTester : MonoBehaviour
{
    [ContextMenu("Add Notification")]
    public void AddNotifications()
    {
        foreach (TestNotification notification in _testNotifications)
        {
            if (notification.Type == NotificationType.NO_RESOURCES)
            {
                NoResourcesParams noResourceParams = new NoResourcesParams();

                noResourceParams.ResourcesToProduce = new ResourceType[]{ResourceType.EXCREMENT};
                noResourceParams.Resources = new AvailableResource[2];
                noResourceParams.Resources[0].Type = ResourceType.DIRTY_WATER;
                noResourceParams.Resources[0].IsAvailable = false;
                noResourceParams.Resources[1].Type = ResourceType.DIRT;
                noResourceParams.Resources[1].IsAvailable = false;

                // These params make NoResourcesNotificationTypeInfoSO pick its plural text and
                // fill both resource placeholders.
                GlobalDataContainer.It.NotificationsManager.AddNotification(notification.Type, notification.NotGiver, noResourceParams);
            }

            else if (notification.Type == NotificationType.ARTIFACT_ADDED)
            {
                ArtifactAddedParams artifactAddedParams = new ArtifactAddedParams();
                artifactAddedParams.ArtifactData = artifactData;

                GlobalDataContainer.It.NotificationsManager.AddNotification(notification.Type, notification.NotGiver, artifactAddedParams);
            }

            else
            {
                GlobalDataContainer.It.NotificationsManager.AddNotification(notification.Type, notification.NotGiver, null);
            }
        }
    }


    [ContextMenu("Remove Notification")]
    public void RemoveNotifiactions()
    {
        foreach (TestNotification notification in _testNotifications)
        {
            // Removal matches by type and notifier, the same pair used when adding.
            GlobalDataContainer.It.NotificationsManager.TryRemoveNotification(notification.Type, notification.NotGiver);
        }
    }

    public List<TestNotification> _testNotifications = new List<TestNotification>();
    public ArtifactData artifactData;

    [ContextMenu("Remove Last element")]
    public void RemoveLastElement()
    {
        // Removes the last entry only while more than one remains, and does nothing for one or no
        // entries.
        if (_testNotifications.Count > 1)
        {
            _testNotifications.RemoveAt(_testNotifications.Count-1);        
        }

        else if (_testNotifications.Count == 2)
        {
            _testNotifications.RemoveAt(1);
        }
    }
}
