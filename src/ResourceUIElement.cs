/*
 * Displays one resource row, its localized name and its value as an integer, plus a hover tooltip
 * with name and description. Awake binds two localized-text helpers to the name and value labels.
 * Start writes the name, fills the values and registers for language changes. A parent can call
 * RegisterLocalization to register with a specific event and document instead.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ZalvaTor;

public class ResourceUIElement : MonoBehaviour
{
    [SerializeField] private Resource Resource;
    [SerializeField] private TextMeshProUGUI nameText;
    [SerializeField] private TextMeshProUGUI valueText;

    [SerializeField] private OnHoverTipWindow tipWindow;

    public void handleHover(Vector2 p)
    {
        string desc = "";
        // The description is requested only when localized description text exists, otherwise the
        // tooltip gets an empty string.
        if (Resource.DescriptionText.textLocalized != null)
        {
            desc = Resource.GetDescription();
        }
        // With ?. the arguments, including the offset lookup, are evaluated only when tipWindow is
        // non-null.
        tipWindow?.showStandardTipWindow(p-tipWindow.getPercOffset(-0.02f,0.03f),Resource.GetResourceName(),desc);
    }

    public void onEndHover()
    {
        tipWindow?.gameObject.SetActive(false);
    }


    private ObjectLocalizedText resourceLocalizedText = new ObjectLocalizedText();
    private ObjectLocalizedText resourceValueLocalizedText = new ObjectLocalizedText();

    void Awake()
    {
        resourceLocalizedText.optionalTextContainer = this.nameText;
        resourceValueLocalizedText.optionalTextContainer = this.valueText;
    }

    private void Start()
    {
        resourceLocalizedText.updateTextObject(Resource.NameText.textSearch);
        UpdateValues();
        resourceLocalizedText.registerEventStandalone();
    }

    public void UpdateValues()
    {
        updateResourceUIText();
        updateResourceUIValue();
    }

    private void updateResourceUIText()
    {
        if (resourceLocalizedText == null || Resource == null)
        {
            return;
        }
        // The helpers are rebound to the labels on every refresh before the name is written.
        resourceLocalizedText.optionalTextContainer = this.nameText;
        resourceValueLocalizedText.optionalTextContainer = this.valueText;
        resourceLocalizedText.optionalTextContainer.text = Resource.GetResourceName();
    }

    private void updateResourceUIValue()
    {
        if (resourceValueLocalizedText == null || Resource == null)
        {
            return;
        }
        // The cast truncates toward zero, for example 12.9 shows "12" and -0.5 shows "0".
        resourceValueLocalizedText.optionalTextContainer.text = ((int)Resource.GetValue()).ToString();
    }

    public void RegisterLocalization(LocalizationEvent eventType, GoogleSheetDocumentLocalization docLoc)
    {
        resourceLocalizedText.updateTextObject(Resource.NameText);
        resourceLocalizedText.registerEventStandalone(eventType, docLoc);
    }
}
