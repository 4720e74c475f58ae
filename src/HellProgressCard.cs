/*
 * Progress panel that lists hell progress tasks or perks by cloning template rows and shows the
 * end-goal status as text. ShowTasks and ShowPerks each destroy the rows spawned by the previous
 * list, so only one list exists at a time. Update refreshes the level and talent header labels
 * once per whole second of game time. Buying a perk from a row button rebuilds the perk list so it
 * shows the new state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HellProgressCard : BaseConstructionPanel
{
    ConstructionObject constructionObj;

    [SerializeField] private TextMeshProUGUI _HellLevelLabel;
    [SerializeField] private TextMeshProUGUI _AvailableTalentsLabel;
    [SerializeField] private TextMeshProUGUI _TotalTalentsLabel;
    [SerializeField] private TextMeshProUGUI _EndGoalLabel;

    [SerializeField] private GameObject _ViewTasks;
    [SerializeField] private GameObject _ViewPerks;
    [SerializeField] private GameObject _ViewEndGoal;

    [SerializeField] private GameObject _TaskItemTemplate;
    [SerializeField] private GameObject _PerkItemTemplate;

    /// <summary>
    /// Null until the first list is shown; holds the clones so that the next list call can destroy
    /// them.
    /// </summary>
    private List<GameObject> _SpawnedItems;

    public override void SetParams(SpriteConstruction buildingData, ResourcesData resources,
		ConstructionObject obj = null)
    {
        selectedBuilding = obj;
        constructionObj = obj;
        this.buildingData = buildingData;
        // The task list is the view shown each time the panel receives a building.
        ShowTasks();
    }

    protected override void updateTextsFromSelectedBuilding()
    {
    }

    public override void hidePanel()
    {
        visual.SetActive(false);
    }

    public void ShowTasks()
    {
        _ViewTasks.SetActive(true);
        _ViewPerks.SetActive(false);
        _ViewEndGoal.SetActive(false);


        if (_SpawnedItems != null)
        {
            for (int i = 0; i < _SpawnedItems.Count; ++i)
            {
                GameObject.Destroy(_SpawnedItems[i]);
            }
        }


        _SpawnedItems = new List<GameObject>();
        HellProgressController hp = GlobalDataContainer.It.hellProgressController;
        HellProgressTask[] tasks = hp.Config.AllTasks;
        for (int i = 0; i < tasks.Length; ++i)
        {
            int id = tasks[i].ID;
            // Each clone is placed under the template's parent and is activated only after its
            // text is filled in.
            GameObject spawnItem = GameObject.Instantiate(_TaskItemTemplate, _TaskItemTemplate.transform.parent);
            // The row text is the description, then the ID in angle brackets, then the done state,
            // for example "... <3> (DONE)".
            spawnItem.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text =
                tasks[i].GetTempDesc() + " <" + tasks[i].ID + "> (" + (hp.HasTask(id) ? "DONE)" : "NOT DONE)");
            spawnItem.SetActive(true);
            _SpawnedItems.Add(spawnItem);
        }
    }

    public void ShowPerks()
    {
        _ViewTasks.SetActive(false);
        _ViewPerks.SetActive(true);
        _ViewEndGoal.SetActive(false);

        if (_SpawnedItems != null)
        {
            for (int i = 0; i < _SpawnedItems.Count; ++i)
            {
                GameObject.Destroy(_SpawnedItems[i]);
            }
        }


        _SpawnedItems = new List<GameObject>();
        HellProgressController hp = GlobalDataContainer.It.hellProgressController;
        HellProgressPerk[] perks = hp.Config.AllPerks;
        for (int i = 0; i < perks.Length; ++i)
        {
            int id = perks[i].ID;
            // Blocked perks get no row at all.
            if (!hp.IsPerkBlocked(id))
            {
                bool hasPerk = hp.HasPerk(id);
                // id and cost are declared inside the loop, so each button's closure captures its
                // own perk's values.
                int cost = perks[i].Talents;
                GameObject spawnItem = GameObject.Instantiate(_PerkItemTemplate, _PerkItemTemplate.transform.parent);
                spawnItem.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text =
                    perks[i].name + " (" + (hasPerk ? "ACTIVE)" : "INACTIVE)")
                    + " [COST=" + cost.ToString() + "]";

                Button actionButton = spawnItem.transform.GetChild(1).GetComponent<Button>();
                if (hasPerk)
                {
                    actionButton.gameObject.SetActive(false);
                }
                else
                {
                    actionButton.onClick.AddListener(() =>
                    {
                        // Talents are checked again when the button is clicked, and a click does
                        // nothing if there are too few. After a purchase, ShowPerks destroys every
                        // row, including this one, and rebuilds the list.
                        if (GlobalDataContainer.It.hellProgressController.AvailableTalents >= cost)
                        {
                            GlobalDataContainer.It.hellProgressController.BuyPerk(id);
                            ShowPerks();
                        }
                    });
                }

                spawnItem.SetActive(true);
                _SpawnedItems.Add(spawnItem);
            }
        }
    }

    public void ShowEndGoal()
    {
        _ViewTasks.SetActive(false);
        _ViewPerks.SetActive(true);
        _ViewEndGoal.SetActive(true);

        HellProgressController hp = GlobalDataContainer.It.hellProgressController;
        // Shows the raw values of the controller's end-goal fields, one per line.
        _EndGoalLabel.text = "ACTIVE = "+hp.EndGoalActive.ToString() + System.Environment.NewLine + 
            "DONE = "+ hp.EndGoalDone.ToString() + System.Environment.NewLine +
            "TYPE = " + hp.EndGoalType.ToString();
    }

    private void Update()
    {
        // Game time is truncated to whole seconds, so 12.3 and 12.9 both give 12 and the headers
        // update at most once per second. Because _LastUpdate starts at 0, the first refresh
        // happens when time reaches 1.
        int t = (int)Time.time;
        if(t != _LastUpdate)
        {
            _LastUpdate = t;
            UpdateHeaderTexts();
        }
    }
    
    private void UpdateHeaderTexts()
    {
        HellProgressController hp = GlobalDataContainer.It.hellProgressController;
        // The level is shown one higher, so HellLevel 0 displays as "1".
        _HellLevelLabel.text = (hp.HellLevel + 1).ToString();
        _AvailableTalentsLabel.text = hp.AvailableTalents.ToString();
        _TotalTalentsLabel.text = hp.TotalTalents.ToString();
    }

    private int _LastUpdate;
}
