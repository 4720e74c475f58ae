/*
 * Drives a sortable table of characters: loadSlots builds one slot per character taken from the
 * CharactersManager, and header clicks, the need and skill dropdowns and their toggles reorder
 * slotItems and reposition the slots. A shared array of ten per-column flags, sortedAscending,
 * decides each sort's direction. Most column sorts flip their own flag after sorting, while the
 * need and skill sorts leave the flag for their caller to toggle. After a sort, updatePostSort
 * swaps the real and placeholder dropdown labels, shows the active column's arrow and refreshes
 * the other headers' localized text. showList resets every flag to true and sorts by name, and
 * switchSimListView also mirrors the open state into a global flag.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using System;
using System.Linq;
using ZalvaTor.HellArchitect.Map.Overlays;

public class SimListPanel : ListPanel<SimListData>
{
    [SerializeField]
    private SimListLocalization loc;
    [SerializeField]
    private CharactersManager manager;
    public TMP_Dropdown needsDropdown;
    public TMP_Dropdown skillDropdown;
    public int lastSortedColumn = 0;
    private const bool _DefaultSort = true;
    /// <summary>
    /// One direction flag per column, indexed like the headers and arrows; true means that column's
    /// next sort runs ascending. They stay false until showList sets them all true.
    /// </summary>
    bool[] sortedAscending = new bool[10];
    public OnHoverTipWindow usedTipWindow;
    [SerializeField]
    private Sprite arrowUpSprite;
    [SerializeField]
    private Sprite arrowDownSprite;
    [SerializeField]
    private SingleAudioPlayer onClickAudio;
    [SerializeField]
    private Scrollbar scrollbar;
    RectTransform listRectTransform;
    [SerializeField]
    private UnityEngine.UI.Image image;
    [SerializeField]
    private UnityEngine.UI.Image[] arrowImages = new UnityEngine.UI.Image[10];
    [SerializeField]
    private Sprite onSprite;
    [SerializeField]
    private Sprite offSprite;
    /// <summary>
    /// Characters already in this list are placed first by loadSlots, in manager order, ahead of
    /// all others.
    /// </summary>
    List<Character> characters = new List<Character>();
    [SerializeField]
    private ObjectLocalizedText[] tableLocalizedHeaders = new ObjectLocalizedText[10];

    /// <summary>
    /// Columns 2 and 3 each have a real label, shown while that column is the active sort, and a
    /// placeholder label shown otherwise.
    /// </summary>
    public TextMeshProUGUI realLabelNeed;
    public TextMeshProUGUI fakeLabelNeed;
    public TextMeshProUGUI realLabelSkill;
    public TextMeshProUGUI fakeLabelSkill;
    /// <summary>
    /// -1 means no skill sort has run yet; dropdownSkillItemClicked treats that value as a first
    /// click.
    /// </summary>
    int lastSkillIndex = -1;

    public OverlayController overlayCtrl;

    public void playOnClickAudio()
    {
        // A new source is created at the panel's position for each click; spatialBlend 0 plays it
        // as 2D sound so position does not change its volume, and pitch is forced to 1.
        CustomAudioSource audioSource = GlobalDataContainer.It.audioManager.CreateAudioSource(transform.position);

        audioSource.audioSource.volume = onClickAudio.volume;
        audioSource.audioSource.outputAudioMixerGroup = onClickAudio.mixer;
        audioSource.audioSource.pitch = 1f;
        audioSource.audioSource.spatialBlend = 0f;
        audioSource.Play(onClickAudio.clip);
    }
    protected override void onStart()
    {
        base.onStart();
        listRectTransform = GetComponent<RectTransform>();
        
        GlobalDataContainer.It.UtilityFlags.IsPopulationTabOpen = false;
    }

    public void updatePostSort(int lastSortIndex)
    {
        fakeLabelNeed.gameObject.SetActive(lastSortIndex != 2);
        realLabelNeed.gameObject.SetActive(lastSortIndex == 2);

        fakeLabelSkill.gameObject.SetActive(lastSortIndex != 3);
        realLabelSkill.gameObject.SetActive(lastSortIndex == 3);

        updateArrowImages(lastSortIndex);

        if(listRectTransform != null)
        {
            // Rebuilding immediately lets the toggled labels and arrow take their new layout in
            // this frame rather than the next layout pass.
            LayoutRebuilder.ForceRebuildLayoutImmediate(listRectTransform);
        }
        
        // Requires tableLocalizedHeaders to hold at least ten entries.
        for (int i = 0; i < 10; i++)
        {
            if(i != lastSortIndex)
            {
                updateHeader(i); //update all except the last one
            }
        }
    }
    public void updateHeader(int index)
    {
        tableLocalizedHeaders[index].updateText();
    }

    /// <summary>
    /// Hides every arrow, then shows only the active column's arrow: the up sprite when its flag is
    /// true, the down sprite when false. Name sorts flip the flag after sorting, so an ascending
    /// name sort ends with the flag false and the down sprite shown.
    /// </summary>
    private void updateArrowImages(int lastSortIndex)
    {
        for (int i = 0; i < arrowImages.Length; i++)
        {
            var currArrow = arrowImages[i];
            if (currArrow != null)
            {
                currArrow.gameObject.SetActive(false);
            }
        }

        // An index outside the array leaves every arrow hidden.
        if (lastSortIndex >= arrowImages.Length || lastSortIndex < 0)
        {
            return;
        }
        arrowImages[lastSortIndex].gameObject.SetActive(true);

        bool spriteWanted = sortedAscending[lastSortIndex];
        Sprite sprite = (spriteWanted) ? arrowUpSprite : arrowDownSprite;

        arrowImages[lastSortIndex].sprite = sprite;
    }

    [ContextMenu("Load slots test")]
    public override void loadSlots()
    {
        clearSlots();

        List<Character> charactersList = manager.characters;
        List<Character> newCharacterList = new List<Character>();
        List<Character> newCharacterList2 = new List<Character>();

        // Splits the manager list in two, keeping manager order within each part: characters
        // already in the local list go first and the rest follow. Example: manager [A, B, C] with
        // local list [C] gives [C, A, B].
        for (int i = 0; i < charactersList.Count; i++)
        {
            if (characters.Contains(charactersList[i]))
            {
                newCharacterList.Add(charactersList[i]);
            }
            else
            {
                newCharacterList2.Add(charactersList[i]);
            }
        }

        for (int i = 0; i < newCharacterList2.Count; i++)
        {
            newCharacterList.Add(newCharacterList2[i]);
        }


        for (int i = 0; i < newCharacterList.Count; i++)
        {
            ListSlot<SimListData> slot = createSlot();
            SimListData data = new SimListData();
            data.character = newCharacterList[i];
            slotItems[i].assign(data);


            slot.updateElementValues();
        }

        // Flipping first cancels the flip that the name-style sorts do afterwards, so the previous
        // direction survives a reload: a flag left false by an ascending name sort becomes true,
        // sorts ascending again, and ends false.
        sortItemsWithFlipControl(lastSortedColumn, flip: true);
    }

    /// <summary>
    /// Also closes the hover tip window and switches the toggle button to its off sprite.
    /// </summary>
    public override void hideList()
    {
        base.hideList();
        usedTipWindow.disableObject();
        image.sprite = offSprite;
    }
    public void clearOverlay()
    {
        overlayCtrl.onHideOverlays();
    }

    /// <summary>
    /// Re-runs a sort for the given column, optionally toggling its flag first. Columns 2 and 3
    /// reuse the last chosen need and skill rather than the dropdowns' current values.
    /// </summary>
    private void sortItemsWithFlipControl(int colIndex, bool flip = true)
    {
        if (colIndex < 0)
        {
            //when not initialized its -1
            return;
        }

        if (flip)
        {
            sortedAscending[colIndex] = !sortedAscending[colIndex];
        }

        if (colIndex == 2)
        {
            sorttItemsByNeedDropdown(lastNeedIndex);
        }
        else if (colIndex == 3)
        {
            handleSkillDropdown(lastSkillIndex);
        }
        else if (colIndex >= 0)
        {
            sortByColumn(colIndex);
        }
    }

    /// <summary>
    /// Builds the rows on wake and sets the scrollbar handle size to zero; Start builds them again
    /// once the scene runs.
    /// </summary>
    protected override void onAwake()
    {
        loadSlots();

        scrollbar.size = 0f;
    }
    private void Start()
    {
        loadSlots();
    }

    /// <summary>
    /// Resets every other column's flag to true, so a newly chosen column starts from true, while
    /// the chosen column keeps its flag and can alternate on repeated clicks. Columns 4, 5 and 9
    /// fall through to the default name sort under their own index.
    /// </summary>
    public override void sortByColumn(int columnIndex)
    {
        for (int i = 0; i < (sortedAscending.Length); i++)
        {
            if (i != columnIndex)
            {
                sortedAscending[i] = true;
            }
        }

        switch (columnIndex)
        {
            case 0:
                sortByCharacterName(columnIndex);
                break;
            case 1:
                sortByState(columnIndex);
                break;
            // Column 2 is sorted through the need dropdown; on this path it only gets the header
            // update below.
            case 2:
                
                break;
            case 3:
                sortByModifiersCount(columnIndex);
                break;
            case 6:
                sortByTraits();
                break;
            case 7:
                sortBySinName(columnIndex);
                break;
            case 8:
                sortByLimbo();
                break;
            default:
                sortByCharacterName(columnIndex);
                break;
        }
        lastSortedColumn = columnIndex;
        updatePostSort(columnIndex);
    }

    /// <summary>
    /// Ascending puts characters not in limbo first, since false orders before true; the flag is
    /// flipped afterwards so the next call reverses.
    /// </summary>
    private void sortByLimbo(int columnIndex = 8)
    {
        if (sortedAscending[columnIndex] == true)
        {
            slotItems = slotItems.OrderBy(s => s.getAssignedValue().character.IsInLimbo).ToList();
        }
        else
        {
            slotItems = slotItems.OrderByDescending(s => s.getAssignedValue().character.IsInLimbo).ToList();
        }

        sortedAscending[columnIndex] = !sortedAscending[columnIndex];
        updateSlotItemsPosition();
    }

    /// <summary>
    /// Orders by sanity value, lowest first when the flag is true, then flips the flag.
    /// </summary>
    private void sortByState(int columnIndex = 1)
    {
        if (sortedAscending[columnIndex] == true)
        {
            slotItems = slotItems.OrderBy(s => s.getAssignedValue().character.needsControl.SanityValue).ToList();
        }
        else
        {
            slotItems = slotItems.OrderByDescending(s => s.getAssignedValue().character.needsControl.SanityValue).ToList();
        }

        sortedAscending[columnIndex] = !sortedAscending[columnIndex];
        updateSlotItemsPosition();
    }

    /// <summary>
    /// Need index used by the last need sort; loadSlots reuses it when it re-applies column 2.
    /// </summary>
    int lastNeedIndex = 0;

    /// <summary>
    /// Choosing a different need restarts at ascending. Choosing the same one keeps the current
    /// direction, because this path does not toggle the flag.
    /// </summary>
    public void handleNeedDropdown(int need)
    {
        if (lastNeedIndex != need)
            sortedAscending[2] = true;

        lastNeedIndex = need;
        sorttItemsByNeedDropdown(need);
    }

    /// <summary>
    /// Unlike the name-style sorts, this leaves the flag as it is, so the caller decides the
    /// direction. The index must exist in every character's needs list.
    /// </summary>
    private void sorttItemsByNeedDropdown(int need)
    {
        if (sortedAscending[2] == true)
        {
            slotItems = slotItems.OrderBy(s => s.getAssignedValue().character.needsControl.needs[need].currentNeedValue).ToList();
        }
        else
        {
            slotItems = slotItems.OrderByDescending(s => s.getAssignedValue().character.needsControl.needs[need].currentNeedValue).ToList();
        }

        lastSortedColumn = 2;
        updatePostSort(lastSortedColumn);

        updateSlotItemsPosition();
    }

    /// <summary>
    /// Toggles the direction and sorts by the dropdown's current value. lastNeedIndex is not
    /// updated here, so a later reload uses the need last passed to handleNeedDropdown.
    /// </summary>
    public void dropdownItemClicked()
    {
        sortedAscending[2] = !sortedAscending[2];
        sorttItemsByNeedDropdown(needsDropdown.value);

    }
    private void sorttItemsBySkillDropdown(int skill)
    {
        // Maps a dropdown position to an index in usedSkills: 0 becomes 2, 1 stays 1, 2 becomes 0
        // and 3 becomes 5. Any other value is used unchanged, so 4 stays 4.
        int fixedSkill = skill;
        if (skill == 0)
        {
            fixedSkill = 2;
        }
        else if (skill == 1)
        {
            fixedSkill = 1;
        }
        else if (skill == 2)
        {
            fixedSkill = 0;
        }
        else if (skill == 3)
        {
            fixedSkill = 5;
        }


        if (sortedAscending[3] == true)
        {
            slotItems = slotItems.OrderBy(s => s.getAssignedValue().character.modifiers.Skills.usedSkills[fixedSkill].SkillLevel).ToList();
        }
        else
        {
            slotItems = slotItems.OrderByDescending(s => s.getAssignedValue().character.modifiers.Skills.usedSkills[fixedSkill].SkillLevel).ToList();
        }

        lastSortedColumn = 3;
        // Stores the dropdown position rather than the mapped index, so handleSkillDropdown can
        // compare it with the next selection.
        lastSkillIndex = skill;
        updatePostSort(lastSortedColumn);

        updateSlotItemsPosition();
    }

    /// <summary>
    /// A new skill restarts at ascending; the same skill keeps the current direction.
    /// </summary>
    public void handleSkillDropdown(int skill)
    {
        if (lastSkillIndex != skill)
            sortedAscending[3] = true;

        lastSkillIndex = skill;
        sorttItemsBySkillDropdown(skill);
    }

    public void dropdownSkillItemClicked()
    {
        // With no skill sort yet, the flag is set false, so the first click sorts the current
        // dropdown skill highest level first.
        if (lastSkillIndex == -1)
        {
            //for now -1 is used for localization test 
            sortedAscending[3] = false;
            lastSkillIndex = 0;
        }
        else
        {
            sortedAscending[3] = !sortedAscending[3];
        }
        
        sorttItemsBySkillDropdown(skillDropdown.value);
    }

    /// <summary>
    /// Reverses the direction and re-sorts by the current dropdown entry, without the first-click
    /// case of dropdownSkillItemClicked.
    /// </summary>
    public void ToggleSortModeSkills()
    {
        sortedAscending[3] = !sortedAscending[3];
        sorttItemsBySkillDropdown(skillDropdown.value);
    }
    public void ToggleSortModeNeeds()
    {
        sortedAscending[2] = !sortedAscending[2];
        sorttItemsByNeedDropdown(needsDropdown.value);
    }



    /// <summary>
    /// Orders by modifier count. This path only reorders slotItems and leaves both the flag and the
    /// slot positions unchanged.
    /// </summary>
    private void sortByModifiersCount(int colIndex)
    {
        if (sortedAscending[colIndex] == true)
        {
            slotItems = slotItems.OrderBy(s => s.getAssignedValue().character.modifiers.modifiers.Count).ToList();
        }
        else
        {

            slotItems = slotItems.OrderByDescending(s => s.getAssignedValue().character.modifiers.modifiers.Count).ToList();
        }

    }

    /// <summary>
    /// Public entry point, so it records lastSortedColumn and updates the headers itself. It keys
    /// on the text of each character's first trait, so every character needs at least one trait.
    /// </summary>
    public void sortByTraits()
    {
        int colIndex = 6;
        lastSortedColumn = colIndex;

        if (sortedAscending[colIndex] == true)
        {
            slotItems = slotItems.OrderBy(s => s.getAssignedValue().character.characterTraits.traits[0].traitNameText.getText()).ToList();
            sortedAscending[colIndex] = false;
        }
        else
        {
            slotItems = slotItems.OrderByDescending(s => s.getAssignedValue().character.characterTraits.traits[0].traitNameText.getText()).ToList();
            sortedAscending[colIndex] = true;
        }

        updateSlotItemsPosition();
        updatePostSort(colIndex);
    }

    public void toggleSortByTraits()
    {
        sortByTraits();
    }

    /// <summary>
    /// Sorts by displayed name in the current direction, then flips the flag so the next call
    /// reverses. It repositions the slots but leaves header updates to sortByColumn.
    /// </summary>
    private void sortByCharacterName(int colIndex)
    {
        if (sortedAscending[colIndex] == true)
        {
            slotItems = slotItems.OrderBy(s => s.getAssignedValue().character.charParams.GetSimName()).ToList();
            sortedAscending[colIndex] = false;
        }
        else
        {

            slotItems = slotItems.OrderByDescending(s => s.getAssignedValue().character.charParams.GetSimName()).ToList();
            sortedAscending[colIndex] = true;

        }

        updateSlotItemsPosition();
    }

    /// <summary>
    /// Uses the same alternation as the name sort, keyed on the localized name text of the
    /// character's sin.
    /// </summary>
    private void sortBySinName(int colIndex)
    {
        if (sortedAscending[colIndex] == true)
        {
            slotItems = slotItems.OrderBy(s => s.getAssignedValue().character.charParams.sin.modifierNameText.getText()).ToList();
            sortedAscending[colIndex] = false;
        }
        else
        {

            slotItems = slotItems.OrderByDescending(s => s.getAssignedValue().character.charParams.sin.modifierNameText.getText()).ToList();
            sortedAscending[colIndex] = true;

        }

        updateSlotItemsPosition();
    }


    /// <summary>
    /// Chooses by visualParent's actual visibility, unlike switchSimListView, which keeps its own
    /// toggle.
    /// </summary>
    public void showHideList()
    {
        if (visualParent.activeSelf)
        {
            hideList();
        }
        else
        {
            showList();
        }
    }
    /// <summary>
    /// Every opening starts fresh: all flags reset to true, the dropdown texts are refreshed, then
    /// an ascending sort by name leaves flag 0 false and shows the down arrow.
    /// </summary>
    public override void showList()
    {
        base.showList();
        image.sprite = onSprite;
        //map the bools affter the new data was loaded
        for (int i = 0; i < sortedAscending.Length; i++)
        {
            sortedAscending[i] = true;
        }
        loc.updateDropdowns();
        sortByColumn(0);
    }

    /// <summary>
    /// Syncs the toggle button sprite with the panel's current visibility.
    /// </summary>
    public void changeActiveButtonSprite()
    {
        if (visualParent.activeSelf)
        {
            image.sprite = onSprite;
        }
        else
        {
            image.sprite = offSprite;
        }
    }

    /// <summary>
    /// Returns the array itself, so callers see and can change the same header entries.
    /// </summary>
    public ObjectLocalizedText[] TableLocalizedHeaders { get { return tableLocalizedHeaders; } }

    /// <summary>
    /// Open state for switchSimListView only. showHideList and direct showList or hideList calls do
    /// not update it, so it can differ from visualParent.
    /// </summary>
    bool on;
    /// <summary>
    /// Each call flips the state and mirrors it into the global population-tab flag before showing
    /// or hiding the list.
    /// </summary>
    public void switchSimListView()
    {
        on = !on;
        if(on == true)
        {
            GlobalDataContainer.It.UtilityFlags.IsPopulationTabOpen = true;
            showList();
        }
        else
        {
            GlobalDataContainer.It.UtilityFlags.IsPopulationTabOpen = false;
            hideList();
        }
    }
}
