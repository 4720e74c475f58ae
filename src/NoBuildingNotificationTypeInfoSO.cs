/*
 * Returns the localized description for the type unchanged, with no colour or font prefixes and no
 * placeholder substitution, so the notifications list is not read.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Notifications/NoBuildingNotificationTypeInfoSO")]
public class NoBuildingNotificationTypeInfoSO : NotificationTypeInfoSO
{
    public override string GetNotificationDescription(NotificationType type, List<Notification> notifications)
    {
        return GlobalDataContainer.It.localizationHandler.GetNotificationDescriptionText(type).textLocalized.getText();
    }
}
