/*
 * A UI panel that shows one random event. fillPanelWithData writes the event's description, option
 * labels and image into TextMeshPro and Image references set in the inspector. Type tells the
 * controller whether this panel is the single-response or the two-option kind.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RandomEventUIPanel : MonoBehaviour
{
    public enum RandomEventPanelType
    {
        SINGLE,
        OPTION
    }

    [Header("UI")]
    [SerializeField]
    private TextMeshProUGUI header;
    public TextMeshProUGUI Header { get => header; set => header = value; }

    [SerializeField]
    private TextMeshProUGUI description;
    public TextMeshProUGUI Description { get => description; }

    [SerializeField]
    private TextMeshProUGUI optionAName;
    public TextMeshProUGUI OptionAName { get => optionAName; }

    [SerializeField]
    private TextMeshProUGUI optionBName;
    public TextMeshProUGUI OptionBName { get => optionBName; }

    [SerializeField]
    private Image eventImage;
    public Image EventImage { get => eventImage; }

    /// <summary>
    /// Overwritten with the second out value of GetDesc every time the panel is filled.
    /// </summary>
    [SerializeField]
    public string desc = "";

    public RandomEventPanelType Type;

    /// <summary>
    /// A null event leaves the panel as it was. OptionBName may be absent, but OptionAName,
    /// Description and EventImage must be assigned. A missing localized option text sets that
    /// label's text to null.
    /// </summary>
    public virtual void fillPanelWithData(RandomEvent chosenRandomEvent)
    {
        if (chosenRandomEvent == null)
        {
            return;
        }

        Sprite sprite;
        Description.text = chosenRandomEvent.GetDesc(out sprite, out desc);
        OptionAName.text = chosenRandomEvent.OptionALocalizedText?.getText();

        if (OptionBName != null)
        {
            OptionBName.text = chosenRandomEvent.OptionBLocalizedText?.getText();
        }

        EventImage.sprite = sprite;
    }
}
