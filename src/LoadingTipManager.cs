/*
 * Shows one random localized tip from a text table when the scene starts, and offers an editor
 * context-menu check that logs which tip fields exist.
 */
using PixelCrushers;
using TMPro;
using UnityEngine;

public class LoadingTipManager : MonoBehaviour
{
    [Header("TMP elements")]
    [SerializeField] private TextMeshProUGUI _tipText;
    [SerializeField] private TextTable _tipTextTable;

    [Header("Settings")]
    [SerializeField] private HellSettings _settings;
    
    private void Start()
    {
        DisplayRandomTip();
    }

    [ContextMenu("Display Random Tip")]
    private void DisplayRandomTip()
    {
        if (!_tipText || !_tipTextTable)
        {
            return;
        }

        int amount = _tipTextTable.fields.Count;
        
        if (amount == 0)
        {
            return;
        }

        // Fields are looked up as Tip#1 to Tip#N, where N is the field count; the int Random.Range
        // excludes its upper bound, so amount + 1 makes N reachable.
        int index = Random.Range(1, amount + 1);
        
        var field = _tipTextTable.GetField("Tip#" + index);

        if (field == null)
        {
            Debug.Log("Cant get field of rand index: " + index);
            return;
        }

        // The table's language id is selectedLanguage plus one.
        string translation = field.GetTextForLanguage(_settings.language.selectedLanguage + 1);
        
        _tipText.SetText(translation);
    }

    [ContextMenu("Check fields")]
    private void CheckAllFields()
    {
        int amount = _tipTextTable.fields.Count;
        
        if (amount == 0)
        {
            return;
        }

        for (int i = 1; i < amount + 1; i++)
        {
            var field = _tipTextTable.GetField("Tip#" + i);

            if (field == null)
            {
                Debug.Log("Field null @" + i);
            }
            else
            {
                Debug.Log("got field: " + field.fieldName);
            }
        }
    }
}
