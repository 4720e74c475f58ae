/*
 * Shows a prologue popup and its input blocker only while the "firstTime" PlayerPrefs key is
 * absent. It fills two labels from a TextTable in the selected language and plays intro and outro
 * animations. Awake creates the key and quitting deletes it, so in each run only the first load
 * shows the popup. Start, which runs only if the object stayed active, enables the blocker and
 * triggers the intro.
 */
using PixelCrushers;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class PopupPrologueCardControl : MonoBehaviour
{
    [SerializeField] private TextTable textTable;
    [SerializeField] private TextMeshProUGUI mainText;
    [SerializeField] private TextMeshProUGUI buttonText;
    [SerializeField] private HellSettings settings;
    [SerializeField] private GameObject blocker;
    private Animator animator = null;
    private string selectedLanguage;

    void Awake()
    {
        animator = GetComponent<Animator>();

        if (!PlayerPrefs.HasKey("firstTime"))
        {
            PlayerPrefs.SetInt("firstTime", 0);
        }
        else
        {
            // Deactivating here stops Start from running, so the blocker is not turned back on.
            gameObject.SetActive(false);
            blocker.SetActive(false);
        }

        Application.quitting += Application_quitting;

        UpdateLanguage();
        // Runs UpdateLanguage once now and then on every language change, until OnDestroy removes
        // it.
        settings.language.languageChangedEvent.registerEvent(UpdateLanguage);
    }

    private void Application_quitting()
    {
        if (PlayerPrefs.HasKey("firstTime"))
        {
            PlayerPrefs.DeleteKey("firstTime");
        }
    }

    public void UpdateLanguage()
    {
        selectedLanguage = settings.language.selectedLanguageCode;
        // Falls back to the "en" fields when the table has no entry for the selected code.
        if (textTable.HasLanguage(selectedLanguage))
        {
            mainText.SetText(textTable.GetFieldTextForLanguage("main", selectedLanguage));
            buttonText.SetText(textTable.GetFieldTextForLanguage("button", selectedLanguage));

            // Rebuilds the text meshes now instead of waiting for the next render.
            mainText.ForceMeshUpdate();
            buttonText.ForceMeshUpdate();

            return;
        }

        mainText.SetText(textTable.GetFieldTextForLanguage("main", "en"));
        buttonText.SetText(textTable.GetFieldTextForLanguage("button", "en"));

        mainText.ForceMeshUpdate();
        buttonText.ForceMeshUpdate();
    }

    // Start is called before the first frame update
    void Start()
    {
        blocker.SetActive(true);
        animator.SetTrigger("playInAnim");
        animator.SetBool("playStaticAnim", true);
    }

    private void OnDestroy()
    {
        settings.language.languageChangedEvent.unregisterEvent(UpdateLanguage);
    }

    public void PlayOutAnim()
    {
        // Releases the blocker as soon as the outro trigger is set.
        blocker.SetActive(false);
        animator.SetTrigger("playOutAnim");
    }

    /// <summary>
    /// Editor context-menu action. Deleting the key makes the popup appear on the next load.
    /// </summary>
    [ContextMenu("Clear play once popup prologue")]
    public void ClearPlayerPrefsPopup()
    {
        if (PlayerPrefs.HasKey("firstTime"))
        {
            PlayerPrefs.DeleteKey("firstTime");
        }
    }
}
