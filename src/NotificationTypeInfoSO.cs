/*
 * Base ScriptableObject for per-type notification display data: colour hex and font strings used
 * to build rich-text prefixes, icons for the notification and for each filter-button state, and
 * flags for the extra buttons. Subclasses override GetNotificationDescription to compose text. The
 * Replace helpers splice a coloured Ruba segment into the text and then switch back to black
 * Ververine.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Notifications/NotificationTypeInfoSO")]
public class NotificationTypeInfoSO : ScriptableObject
{
    // Colors definition
    public string BlackColorHex = "2E180E";
    public string BrownColorHex = "84563E";
    public string RedColorHex = "D90707";
    public string RubaFont = "RUBA SDF";
    public string VerverineFont = "Verveine-Regular-prop-numb SDF"; 

    // Notifcations icons and informations for display
    [SerializeField]
    protected NotificationType _type;
    public Sprite MainIcon;
    public bool IsScalingByName;

    // Buttons filter sprites
    [Header("Filtering Icons")]
    public Sprite OnTargetIcon;
    public Sprite OnHighlightedIcon;
    public Sprite OnPressedIcon;
    public Sprite OffTargetIcon;
    public Sprite OffHighlightedIcon;
    public Sprite OffPressedIcon;

    [SerializeField]
    private NotificationsFilters _filter;


    // Extrabuttons
    [Header("Extra buttons")]
    public bool DisplayShowButton = true;
    public bool DisplayBuildButton = true;

    public NotificationType GetNotificationType()
    {
        return _type;
    }

    /// <summary>
    /// Returns an empty string when the localization handler has no title object or localized text
    /// for the type.
    /// </summary>
    public virtual string GetTitleLocalizedText(NotificationType type)
    {
        var textObj = GlobalDataContainer.It.localizationHandler.GetNotificationTitleText(type);

        if (textObj != null && textObj.textLocalized != null)
        {
            return textObj.textLocalized.getText();
        }

        return string.Empty;
    }

    public virtual string GetNotificationDescription(NotificationType type ,List<Notification> notifications)
    {
        // Doesn't work for but created for override
        return string.Empty;
    }

    /// <summary>
    /// Delegates to the serialized NotificationsFilters asset, which must be assigned.
    /// </summary>
    public string GetResourceIconSnippet(ResourceType resourceType)
    {
        return _filter.GetResourceSnipper(resourceType);
    }

    /// <summary>
    /// Add a colours to the replacement's color
    /// </summary>
    public string ReplaceInRubaRed(string text, string toReplace, string replacement)
    {
        // String.Replace swaps every occurrence of the placeholder, and the trailing black prefix
        // makes any text after the insertion black even if the surrounding text used another
        // colour.
        string name = "<color=#" + RedColorHex + ">" + RubaFont;
        name += replacement;
        name += "<color=#" + BlackColorHex + ">" + VerverineFont;
        text = text.Replace(toReplace, name);
        return text;
    }

    public string ReplaceInRubaBrown(string text, string toReplace, string replacement)
    {
        string name = "<color=#" + BrownColorHex + ">" + RubaFont;
        name += replacement;
        name += "<color=#" + BlackColorHex + ">" + VerverineFont;
        text = text.Replace(toReplace, name);
        return text;
    }

    /// <summary>
    /// Removes any remaining occurrences of a placeholder.
    /// </summary>
    public string ReplaceToNull(string text, string toReplace)
    {
        return text.Replace(toReplace, string.Empty);
    }
}
