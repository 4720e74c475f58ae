/*
 * Builds the rich-text description for artifact-added notifications. The localized text starts
 * with the brown colour and Ververine prefixes. Every "$name" is replaced by the first
 * notification's notifier name, upper-cased, after the Ruba prefix and followed by the brown
 * Ververine prefix again.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Notifications/ArtifactAddedNotificationTypeInfoSO")]
public class ArtifactAddedNotificationTypeInfoSO : NotificationTypeInfoSO
{
    public override string GetNotificationDescription(NotificationType type, List<Notification> notifications)
    {
        string notificationDescription = "<color=#" + BrownColorHex + ">" + VerverineFont;
        notificationDescription += GlobalDataContainer.It.localizationHandler.GetNotificationDescriptionText(type).textLocalized.getText();

        string rubaName = RubaFont;
        rubaName += notifications[0].Notifier.GetNotificationDisplayName().ToUpper();
        rubaName += "<color=#" + BrownColorHex + ">" + VerverineFont;
        notificationDescription = notificationDescription.Replace("$name", rubaName);

        return notificationDescription;
    }
}
