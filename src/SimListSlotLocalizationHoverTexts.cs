/*
 * A serializable bundle of localized hover texts for a sinner list row, covering state, buying,
 * limbo availability and limbo blocking.
 */
using UnityEngine;

[System.Serializable]
public class SimListSlotLocalizationHoverTexts
{

    public ObjectLocalizedText simStateHoverHeaderLocalization;
    public ObjectLocalizedText simStateHoverDescriptionLocalization;
    public ObjectLocalizedText simBuyHoverHeaderLocalization;
    public ObjectLocalizedText simBuyHoverDescriptionLocalization;
    public ObjectLocalizedText simAlreadyInHellBuyHoverDescriptionLocalization;
    public ObjectLocalizedText noLimboBuildingLocalization;
    public ObjectLocalizedText limboBlockedDescription;

    /// <summary>
    /// Refreshes all seven texts in declaration order. The owner must call it, because a plain
    /// serializable class receives no Unity callbacks.
    /// </summary>
    public void initLocalization()
    {
        simStateHoverHeaderLocalization.updateText();
        simStateHoverDescriptionLocalization.updateText();
        simBuyHoverHeaderLocalization.updateText();
        simBuyHoverDescriptionLocalization.updateText();
        simAlreadyInHellBuyHoverDescriptionLocalization.updateText();
        noLimboBuildingLocalization.updateText();
        limboBlockedDescription.updateText();
    }

}
