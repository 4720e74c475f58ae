/*
 * Builds the no-path description from the black Ververine prefix and the localized text. Every
 * "$name" is replaced by notifications[0]'s notifier name, not upper-cased, in red Ruba followed
 * by the black prefix.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Notifications/NoPathNotificationTypeInfoSO")]
public class NoPathNotificationTypeInfoSO : NotificationTypeInfoSO
{
    public override string GetNotificationDescription(NotificationType type, List<Notification> notifications)
    {
        string notificationDescription = "<color=#" + BlackColorHex + ">" + VerverineFont;
        notificationDescription += GlobalDataContainer.It.localizationHandler.GetNotificationDescriptionText(type).textLocalized.getText();

        notificationDescription = ReplaceInRubaRed(notificationDescription, "$name", notifications[0].Notifier.GetNotificationDisplayName());

        return notificationDescription;
    }      
}
