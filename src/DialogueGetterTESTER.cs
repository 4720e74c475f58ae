/*
 * Lets a developer run a DialogueGetterSO lookup with the configured title and type from the
 * Inspector context menu, and logs the returned text.
 */
using UnityEngine;


public class DialogueGetterTESTER : MonoBehaviour
{
    [SerializeField] DialogueGetterSO _getterSO;
    [SerializeField] string _title = string.Empty;
    [SerializeField] string _type = string.Empty;

    [ContextMenu("Get Localized text")]
    public void GetTestData()
    {
        string localized = _getterSO.GetLocalizedText(_title, _type);

        Debug.Log("Tester received: " + localized);
    }
}
