/*
 * Builds the missing-resources description from the first notification's NoResourcesParams.
 * GetNotificationDescription collects the unavailable resource types into the reused
 * _resourcesToConsider list, which BuildMessage then reads, so the two must run in that order
 * within one call. The message names the notifier, up to two missing resources in red and the
 * first resource to produce in brown, then strips any unfilled placeholders.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Notifications/NoResourcesNotificationTypeInfoSO")]
public class NoResourcesNotificationTypeInfoSO : NotificationTypeInfoSO
{
    private List<ResourceType> _resourcesToConsider = new List<ResourceType>();

    public override string GetNotificationDescription(NotificationType type, List<Notification> notifications)
    {
        // The explicit cast throws if Params is a different NotificationParams type; null params
        // or an empty resource array yield an empty description.
        NoResourcesParams noResourceParams = (NoResourcesParams)notifications[0].Params;

        if (noResourceParams == null || noResourceParams.Resources.Length == 0)
        {
            return string.Empty;
        }

        _resourcesToConsider.Clear();

        foreach (AvailableResource availableResource in noResourceParams.Resources)
        {
            if (!availableResource.IsAvailable)
            {
                _resourcesToConsider.Add(availableResource.Type);
            }
        }

        return BuildMessage(notifications, noResourceParams);
    }

    private string BuildMessage(List<Notification> notifications, NoResourcesParams noResourceParams)
    {
        // Building text
        string notificationDescription = "<color=#" + BlackColorHex + ">" + VerverineFont;
        // The singular text is chosen only when exactly one resource is missing; zero or several
        // use the plural variant.
        if (_resourcesToConsider.Count == 1)
        {
            notificationDescription +=
                GlobalDataContainer.It.localizationHandler.GetNoResourceNotificationDescriptionText(false).textLocalized.getText();
        }
        else
        {
            notificationDescription +=
                GlobalDataContainer.It.localizationHandler.GetNoResourceNotificationDescriptionText(true).textLocalized.getText();
        }

        notificationDescription = ReplaceInRubaBrown(notificationDescription, "$name", notifications[0].Notifier.GetNotificationDisplayName());

        // Only the first two missing resources fill $resource1 and $resource2, each as its
        // upper-cased genitive plus icon snippet, and any further ones are not shown. Example:
        // DIRTY_WATER and DIRT unavailable fill both slots and the plural text is used.
        for (int i = 0; i < _resourcesToConsider.Count; i++)
        {
            if (i == 0)
            {
                Resource resource1 = GlobalDataContainer.It.resourcesControl.resourceData.findResource(_resourcesToConsider[0]);

                string iconResource1 = GetResourceIconSnippet(resource1.Type);

                notificationDescription = ReplaceInRubaRed(notificationDescription, "$resource1", resource1.GetGenitive().ToUpper() + " " + iconResource1 + " ");
            }

            if (i == 1)
            {
                Resource resource2 = GlobalDataContainer.It.resourcesControl.resourceData.findResource(_resourcesToConsider[1]);

                string iconResource2 = GetResourceIconSnippet(resource2.Type);

                notificationDescription = ReplaceInRubaRed(notificationDescription, "$resource2", resource2.GetGenitive().ToUpper() + " " + iconResource2 + " ");
            }
        }

        // ResourcesToProduce must hold at least one entry; only its first is shown, and it is not
        // upper-cased.
        Resource handledResource = GlobalDataContainer.It.resourcesControl.resourceData.findResource(noResourceParams.ResourcesToProduce[0]);

        string iconResourceEffect = GetResourceIconSnippet(handledResource.Type);

        notificationDescription = ReplaceInRubaBrown(notificationDescription, "$effectResource", handledResource.GetGenitive() + " " + iconResourceEffect + " ");

        // Replacing unused parameters by empty string
        notificationDescription = ReplaceToNull(notificationDescription, "$resource1");
        notificationDescription = ReplaceToNull(notificationDescription, "$resource2");
        notificationDescription = ReplaceToNull(notificationDescription, "$effectResource");

        return notificationDescription;
    }
}
