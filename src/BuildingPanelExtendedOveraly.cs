/*
 * Overlay that lists resources as pages of cycle buttons and reports whether the selected
 * production cycle is complete. SetCycleButtons caches the list and fills one page, where the page
 * size is cycleButtons.Count and the page number is resourcesIndex. setNextResources advances the
 * page and wraps to the start. SelectCycleByIndex highlights a slot and places buttonOverOthers
 * over it. setCycle stores a cycle, and Update keeps checking it against the construction manager
 * to switch between the complete and incomplete panels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class BuildingPanelExtendedOveraly : MonoBehaviour
{
    /// <summary>
    /// The slot chosen last, used to unchoose it on the next selection and to read the chosen
    /// resource.
    /// </summary>
    private CycleChooseButton currentChoosen;

    [SerializeField]
    private CycleChooseButton buttonOverOthers;

    private BuildingProductionCycle currentSelectedCycle;
    [SerializeField]
    private Button setNextResourcesButton;

    [Header("Current cycle info")]
    [SerializeField]
    private Image cycleIncompleteBackgroundImage;
    
    [SerializeField]
    private Image cycleCompleteBackgroundImage;
    
    [SerializeField]
    private Sprite allCyclesBackground;

    [SerializeField]
    private Sprite notEnoughCyclesBackground;

    

    [SerializeField]
    private ObjectLocalizedText cycleCompleteText;
    
    [SerializeField]
    private ObjectLocalizedText cycleIncompleteText;   


    [SerializeField]
    private TextMeshProUGUI completeCycleText;

    [SerializeField]
    private TextMeshProUGUI incompleteCycleHeaderText;
    
    [SerializeField]
    private TextMeshProUGUI incompleteCycleListText;

    [SerializeField]
    private Color cycleCompleteTextColor;

    [SerializeField]
    private Color cycleIncompleteTextColor;


    [SerializeField]

    private List<CycleChooseButton> cycleButtons=new List<CycleChooseButton>();
    
    public List<CycleChooseButton> CycleButtons { get => cycleButtons; }
    
    /// <summary>
    /// SetCycleButtons compares this list by reference, so passing the same list keeps the current
    /// page.
    /// </summary>
    public List<Resource> resorucesCached = new List<Resource>();

    /// <summary>
    /// Current page number, counted from zero.
    /// </summary>
    private int resourcesIndex = 0;

    public int GetActiveButttonsCount()
    {
        int cnt = 0;
        foreach (var item in cycleButtons)
        {
            if (item.gameObject.activeSelf == true)
                cnt++;
        }
        return cnt;
    }

    void Awake()
    {
        cycleCompleteText.updateText();
        cycleIncompleteText.updateText();
        setNextResourcesButton.onClick.AddListener(setNextResources);
    }

    /// <summary>
    /// Wraps once the next page would start at or past the end. With 4 slots and 9 resources, page
    /// 1 shows items 4–7, page 2 shows item 8, and page 3 gives 9 &lt;= 12, so it goes back to page
    /// 0.
    /// </summary>
    private void setNextResources()
    {
        resourcesIndex++;
        if (resorucesCached.Count <= cycleButtons.Count*resourcesIndex)
        {
            resourcesIndex = 0;
        }
        SetCycleButtons(resorucesCached);
        // Clears the UI selection so the paging button does not stay selected after the click.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }


    public void setCycle(BuildingProductionCycle cycle)
    {
        currentSelectedCycle = cycle;

        UpdateMissingBuildingsFromCurrent();


    }

    private void hideAndUnchooseAllButtons()
    {
        buttonOverOthers.gameObject.SetActive(false);
        foreach (var cyclerButton in cycleButtons)
        {
            cyclerButton.Hide();
            cyclerButton.Unchoose();
        }

    }

    /// <summary>
    /// Index is a button slot; the overlay reads the resource at that slot on the current page.
    /// </summary>
    public void SelectCycleByIndex(int index)
    {
       // The overlay's resource index is page * slots + slot. With 4 slots, page 1 and slot 2 that
       // is 6. A slot past the list end is still chosen, but the overlay button is not moved or
       // shown.
       if(currentChoosen!=null)
        currentChoosen.Unchoose();
        cycleButtons[index].Choose();
        currentChoosen = cycleButtons[index];
        int resourceIndex = cycleButtons.Count * resourcesIndex + index;
        if (resorucesCached.Count > resourceIndex)
        {
            buttonOverOthers.transform.position = currentChoosen.transform.position;
            buttonOverOthers.setData(resorucesCached[resourceIndex]);
            buttonOverOthers.gameObject.SetActive(true);
        }
    }

    public void SetCycleButtons(List<Resource> resources)
    {
        // A different list restarts paging at page 0. setNextResources passes the cached list
        // itself, so its page survives.
        if (resources != resorucesCached)
            resourcesIndex = 0;
        resorucesCached = resources;
        hideAndUnchooseAllButtons();
        if (cycleButtons.Count > 0)
            SelectCycleByIndex(0);
        int cnt = 0;
        // Covers exactly one page of indices. Slots past the list end stay hidden from
        // hideAndUnchooseAllButtons. A null entry is logged and its slot stays hidden, but cnt
        // still advances, so later resources keep their own slots.
        for (int i = cycleButtons.Count * resourcesIndex; i < (cycleButtons.Count*resourcesIndex) + cycleButtons.Count; i++)
        {
            
            if (cnt >= cycleButtons.Count)
            {
                    Debug.Log("elementy nie mieszcza sie na ekranie, dodaj");                                 
            }
            else if (i < resources.Count)
            {
                if (resources[i] != null)
                {                    
                    cycleButtons[cnt].setData(resources[i]);
                    cycleButtons[cnt].Show();
                }
                else
                {
                    Debug.Log("Resource jest nullem");
                }
                cnt++;
            }
        }
        // With one page or fewer the paging button is hidden; otherwise it is shown.
        if (resources.Count <= cycleButtons.Count)
        {
            setNextResourcesButton.gameObject.SetActive(false);
        }
        else
        {
            setNextResourcesButton.gameObject.SetActive(true);
        }
    }

    public Resource GetCurrentChosenResource()
    {
        if (currentChoosen != null)
        {
            return currentChoosen.ResourceAssigned;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// A chosen PASTRIES resource hides both status panels. A cycle with no buildings leaves them
    /// unchanged. Otherwise the lookup runs only on every 21st frame unless skipTimeCooldown is
    /// set, and any missing building shows the incomplete panel instead of the complete one.
    /// </summary>
    public void UpdateMissingBuildingsFromCurrent(bool skipTimeCooldown=false)
    {
        if (currentChoosen!=null && currentChoosen.ResourceAssigned!=null && currentChoosen.ResourceAssigned.Type == ResourceType.PASTRIES)
        {            
            cycleCompleteBackgroundImage.gameObject.SetActive(false);
            cycleIncompleteBackgroundImage.gameObject.SetActive(false);
            return;
        }

        if (currentSelectedCycle.cycleBuildings!= null && currentSelectedCycle.cycleBuildings.Count > 0)
        {
            if (skipTimeCooldown || Time.frameCount % 21 == 0)
            {
                List<SpriteConstruction> missing = GlobalDataContainer.It.constrMgr.GetMissingConstructionsInCycle(currentSelectedCycle, true);

                if (missing.Count > 0)
                {
                    setCycleMissing(missing);
                    return;
                }
                setCycleOk();
            }
           

        }
    }

    private void setCycleMissing(List<SpriteConstruction> missing)
    {
       
            cycleCompleteBackgroundImage.gameObject.SetActive(false);
            cycleIncompleteBackgroundImage.gameObject.SetActive(true);

            incompleteCycleHeaderText.text = cycleIncompleteText.getText();
            incompleteCycleListText.text = getCyclesBuildingsNamesForMissing(missing);

    }

    private void setCycleOk()
    {        
            cycleCompleteBackgroundImage.gameObject.SetActive(true);
            cycleIncompleteBackgroundImage.gameObject.SetActive(false);
            completeCycleText.text = cycleCompleteText.getText();        
    }

    /// <summary>
    /// Joins the missing buildings' localized names with ", ", for example "A, B, C"; an empty list
    /// gives an empty string.
    /// </summary>
    private string getCyclesBuildingsNamesForMissing(List<SpriteConstruction> missing)
    {
        string result = "";
        for (int i=0;i<missing.Count;i++)
        {
            if (i > 0)
                result += ", ";

            result += missing[i].desc.buildingName.getText();
        }

        return result;
    }

    // Update is called once per frame
    void Update()
    {
        // Polls every frame; the 21-frame throttle inside limits the actual lookups.
        UpdateMissingBuildingsFromCurrent();
    }


}
