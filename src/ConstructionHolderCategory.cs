/*
 * Serializable pairing of a construction category with its localized name and description texts;
 * initLocalization calls updateText on both, and the getters return their current text.
 */
using UnityEngine;

[System.Serializable]
public class ConstructionHolderCategory
{
    [SerializeField] public ConstructionsManager.ConstructionCategory category;

    [SerializeField]
    public ObjectLocalizedText categoryNameText;

    [SerializeField]
    public ObjectLocalizedText categoryDescriptionText;

    public void initLocalization()
    {
        // Both texts must be assigned, since each is used without a null check.
        categoryNameText.updateText();
        categoryDescriptionText.updateText();
    }

    public string getName()
    {
        return categoryNameText.getText();
    }

    public string getCategoryDescription()
    {
        return categoryDescriptionText.getText();
    }
}
