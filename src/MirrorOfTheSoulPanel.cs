/*
 * Runs a character customisation panel with three parts: a list of sinner entries built from
 * Character data, tab buttons that swap an overlay sprite and switch between two grids, and
 * name/sex controls that edit a separate newSim. ChooseSinner sets currentSim from the list. Start
 * gives newSim its own parameters and copies currentSim's name and sex into them.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MirrorOfTheSoulPanel : MonoBehaviour
{
    public Character currentSim;
    public Character newSim;
    public CharacterParameters newSimParams;

    [Header("Sinners List")]
    public CharactersManager charactersManager;
    public Transform sinnerListParent;
    public GameObject sinnerPanelPrefab;
    public List<GameObject> sinners;

    [Header("Tab Section")]
    public int currentTab;
    public Image currentOverlay;
    public Sprite[] tabOverlays;
    public GameObject[] grids;
    public Image[] buttonImages;
    public GameObject cenzorTooltip;
    public GameObject cenzorLock;

    [Header("Headers & Descriptions")]
    [Header("Top Section")]
    public TextMeshProUGUI titleHeader;
    public TextMeshProUGUI buildingDesc;
    public ObjectLocalizedText titleHeaderDocLoc;
    public ObjectLocalizedText buildingDescDocLoc;

    [Header("Name/Sex Section")]
    public Image[] targetGraphicSexButton;
    public Sprite[] selectedSexButtonImage;
    public TextMeshProUGUI changeNameHeader;
    public TextMeshProUGUI chooseSexHeader;
    public ObjectLocalizedText changeNameDocLoc;
    public ObjectLocalizedText chooseSexDocLoc;

    [Header("Customize Section")]
    public TextMeshProUGUI tabHeader;
    public ObjectLocalizedText[] tabHeaderDocLoc;

    [Header("Cenzor")]
    public TextMeshProUGUI cenzorHeader;
    public TextMeshProUGUI cenzorDesc;
    public ObjectLocalizedText cenzorHeaderDocLoc;
    public ObjectLocalizedText cenzorDescDocLoc;

    [Header("Misc")]
    public TextMeshProUGUI sinnerHeader;
    public TextMeshProUGUI randomHeader;
    public TextMeshProUGUI acceptHeader;
    public TextMeshProUGUI cancelHeader;
    public ObjectLocalizedText sinnerHeaderDocLoc;
    public ObjectLocalizedText randomHeaderDocLoc;
    public ObjectLocalizedText acceptHeaderDocLoc;
    public ObjectLocalizedText cancelHeaderDocLoc;

    /// <summary>
    /// Each time the panel is shown it goes back to tab 0 and the first sinner. On the first
    /// activation this runs before Start.
    /// </summary>
    void OnEnable()
    {
        ChangeTab(0);
        ChooseSinner(0);
    }

    void Start()
    {
        // newSim gets newSimParams first, so ChangeSexButton edits that object. The name and sex
        // are then copied from the sinner that ChooseSinner(0) just selected, if there is one.
        newSim.charParams = newSimParams;
        ChooseSinner(0);
        if (currentSim != null)
        {
            newSim.charParams.charName = currentSim.charParams.charName;
            newSim.charParams.sex = currentSim.charParams.sex;
        }
    }

    void Update()
    {
    }

    public void OnCenzorHoverStart()
    {
        cenzorTooltip.SetActive(true);
    }
    public void OnCenzorHoverEnd()
    {
        cenzorTooltip.SetActive(false);
    }
    /// <summary>
    /// The prefab needs an Image at child index 1 and a TextMeshProUGUI at child index 2. The
    /// panel's Character receives the sinner's charParams so that ChooseSinner and RemoveSinner can
    /// work from the panel later.
    /// </summary>
    public void AddSinner(Character sinner)
    {
        GameObject newPanel = Instantiate(sinnerPanelPrefab, sinnerListParent);
        sinners.Add(newPanel);
        newPanel.transform.GetChild(1).GetComponent<Image>().sprite = sinner.charParams.charPortrait;
        newPanel.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = sinner.charParams.charName;
        newPanel.GetComponent<Character>().charParams = sinner.charParams;
    }
    /// <summary>
    /// id is used directly as an index into sinners, so it must be below sinners.Count. With an
    /// empty list nothing happens and currentSim keeps its previous value.
    /// </summary>
    public void ChooseSinner(int id)
    {
        if (sinners.Count > 0)
        {
            currentSim = sinners[id].GetComponent<Character>();
            UpdateNameSexPanel();
        }
    }
    /// <summary>
    /// Sets the selected sprite only on the button matching currentSim's sex: index 1 for MAN,
    /// index 0 for any other value.
    /// </summary>
    void UpdateNameSexPanel()
    {
        if (currentSim == null)
            return;
        if (currentSim.charParams.sex == CharacterParameters.Sex.MAN)
            targetGraphicSexButton[1].sprite = selectedSexButtonImage[1];
        else
            targetGraphicSexButton[0].sprite = selectedSexButtonImage[0];
    }
    /// <summary>
    /// Entries are matched by comparing charParams with ==. Only the list entry is removed; the
    /// instantiated panel GameObject stays in the hierarchy.
    /// </summary>
    public void RemoveSinner(Character sinner)
    {
        for (int i = 0; i < sinners.Count; i++)
        {
            if (sinner.charParams == sinners[i].GetComponent<Character>().charParams)
                sinners.RemoveAt(i);
        }
    }

    /// <summary>
    /// The tab header text is chosen by currentTab, so tabHeaderDocLoc needs one entry per tab.
    /// </summary>
    void UpdateLanguage()
    {
        titleHeader.text = titleHeaderDocLoc.getText();
        buildingDesc.text = buildingDescDocLoc.getText();
        changeNameHeader.text = changeNameDocLoc.getText();
        chooseSexHeader.text = chooseSexDocLoc.getText();
        tabHeader.text = tabHeaderDocLoc[currentTab].getText();
    }
    /// <summary>
    /// This runs while currentTab still holds the old tab, so it re-enables the old tab's button
    /// image and hides the new one's. Tabs 0 and 1 show grids[0], and higher tabs show grids[1].
    /// For example, ChangeTab(3) hides grids[0] and activates grids[1].
    /// </summary>
    void UpdateOverlay(int index)
    {
        buttonImages[currentTab].enabled = true;
        buttonImages[index].enabled = false;
        currentOverlay.sprite = tabOverlays[index];
        if (index > 1)
        {
            if (grids[0].activeInHierarchy)
                grids[0].SetActive(false);
            grids[1].SetActive(true);
        }
        else if (index <= 1)
        {
            if (grids[1].activeInHierarchy)
                grids[1].SetActive(false);
            grids[0].SetActive(true);
        }
    }
    public void ChangeTab(int index)
    {
        UpdateOverlay(index);
        currentTab = index;
        FeedDataToGrid();
        UpdateTabHeader();
    }
    /// <summary>
    /// Returns early until a sinner is chosen. It writes only newSim's sex; currentSim is used just
    /// for the null check.
    /// </summary>
    public void ChangeSexButton(bool toBeMale)
    {
        if (currentSim == null)
            return;
        if (toBeMale)
        {
            // Sex only changes when it differs from newSim's.
            if (newSim.charParams.sex == CharacterParameters.Sex.WOMAN)
                newSim.charParams.sex = CharacterParameters.Sex.MAN;
            else
                return;
        }
        else
        {
            if (newSim.charParams.sex == CharacterParameters.Sex.MAN)
                newSim.charParams.sex = CharacterParameters.Sex.WOMAN;
        }
    }
    void UpdateTabHeader()
    {
        Debug.Log("Updating Header");
    }
    void FeedDataToGrid()
    {
        Debug.Log("Feeding grid");
    }
    /// <summary>
    /// Accept and Cancel both only deactivate the panel. The next OnEnable resets the tab and the
    /// sinner.
    /// </summary>
    public void Cancel()
    {
        gameObject.SetActive(false);
    }
    public void Accept()
    {
        gameObject.SetActive(false);
    }
    public void Randomize()
    {
        Debug.Log("Randomize");
    }

}
