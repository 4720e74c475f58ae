/*
 * Builds the research-done description as rich text: the localized description in brown, with each
 * "$name" replaced by the first notification's notifier name in uppercase and red, switching back
 * to brown after the name. The list needs at least one notification.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Notifications/ResearchDoneNotificationTypeInfoSO")]
public class ResearchDoneNotificationTypeInfoSO : NotificationTypeInfoSO
{
    public override string GetNotificationDescription(NotificationType type, List<Notification> notifications)
    {
        string text = "<color=#" + BrownColorHex + ">" + VerverineFont;
        text += GlobalDataContainer.It.localizationHandler.GetNotificationDescriptionText(type).textLocalized.getText();
        string notifierName = "<color=#"+RedColorHex+">"+RubaFont;
        notifierName += notifications[0].Notifier.GetNotificationDisplayName().ToUpper();
        notifierName += "<color=#" + BrownColorHex + ">" + VerverineFont;
        text = text.Replace("$name", notifierName);
        return text;
    }
}
