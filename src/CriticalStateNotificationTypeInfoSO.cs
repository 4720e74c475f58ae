/*
 * Builds the critical-state description the same way as the artifact-added one, except the
 * upper-cased notifier name gets a red colour prefix before the Ruba font. It is followed by the
 * brown Ververine prefix, so text after the name returns to brown. Only notifications[0] is read,
 * so the list must not be empty.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Notifications/CriticalStateNotificationTypeInfoSO")]
public class CriticalStateNotificationTypeInfoSO : NotificationTypeInfoSO
{
    public override string GetNotificationDescription(NotificationType type, List<Notification> notifications)
    {
        string notificationDescription = "<color=#" + BrownColorHex + ">" + VerverineFont;
        notificationDescription += GlobalDataContainer.It.localizationHandler.GetNotificationDescriptionText(type).textLocalized.getText();

        string rubaName = "<color=#" + RedColorHex + ">" + RubaFont;
        rubaName += notifications[0].Notifier.GetNotificationDisplayName().ToUpper();
        rubaName += "<color=#" + BrownColorHex + ">" + VerverineFont;
        notificationDescription = notificationDescription.Replace("$name", rubaName);

        return notificationDescription;
    }
}
