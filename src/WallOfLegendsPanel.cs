/*
 * Fills the wall of legends panel with its localized header and two descriptions each time it is
 * enabled. After registering the three texts for events and refreshing them, it copies them into
 * their text fields. It then resizes the header's parent through a zero-delay Invoke, which
 * happens after OnEnable returns rather than inside it. Hiding the panel also closes the building
 * info click window.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
public class WallOfLegendsPanel : BaseConstructionPanel
{
    [Header("Wall Of Legends Panel")]
    [SerializeField]
    private ObjectLocalizedText header;
    [SerializeField]
    private ObjectLocalizedText firstDesc;
    [SerializeField]
    private ObjectLocalizedText secondDesc;

    [SerializeField]
    private TextMeshProUGUI headerText;
    [SerializeField]
    private TextMeshProUGUI firstDescText;
    [SerializeField]
    private TextMeshProUGUI secondDescText;
    [SerializeField]
    private RectTransform headerTextParent;

    private void OnEnable()
    {
        header.registerEventStandalone();
        firstDesc.registerEventStandalone();
        secondDesc.registerEventStandalone();
        header.updateText();
        firstDesc.updateText();
        secondDesc.updateText();
        headerText.text = header.getText();
        firstDescText.text = firstDesc.getText();
        secondDescText.text = secondDesc.getText();
        // Called by name, so renaming updateLocalization without changing this string stops the
        // header layout rebuild.
        Invoke("updateLocalization", 0f);
    }

    void updateLocalization()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(headerTextParent);
    }
    public void showInfoPanel()
    {

    }

    public override void hidePanel()
    {
        visual.SetActive(false);
        buildingInfoWindowClick.SetActive(false);
    }
}
