/*
 * Displays the active random event's name and remaining time. Every third frame it refreshes them
 * from RandomEventController and the per-event timers on HellProgressController. An info button
 * toggles a popup with the event's localized description. When the looked-up time reaches zero,
 * the whole object deactivates itself, which also stops its Update.
 */
using TMPro;
using UnityEngine;

public class CurrentRandomEventUI : MonoBehaviour
{
    public ScenarioAction united;
    public HellProgressController hpc;
    public LanguageConfig language;
    public int lang = -1;
    public int currentID = -1;
    public RandomEventController randomEventController;
    public RandomEventsList randomEvents;
    public TextMeshProUGUI header;
    public TextMeshProUGUI currentEventName;
    public TextMeshProUGUI timeLeft;
    public GameObject infoPopUp;
    public TextMeshProUGUI title;
    public TextMeshProUGUI description;

    public ObjectLocalizedText DocLoc_header;

    private void OnEnable()
    {
        Debug.Log("Enabled");
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (Time.frameCount % 3 == 0)
        {
            lang = language.selectedLanguage;
            header.text = DocLoc_header.getText();
            currentEventName.text = randomEvents.AllEvents[randomEventController.RandomEventID].LocalizedNameText.getText();
            currentID = randomEventController.RandomEventID;
            RefreshTimers(currentID);
        }
    }

    public void OnClickInfoIcon(int id)
    {
        if (infoPopUp.activeInHierarchy)
        {
            infoPopUp.SetActive(false);
        }
        else
        {
            title.text = currentEventName.text;
            // The description always comes from the controller's current event. The timer below
            // uses the id passed by the button until the next refresh overwrites currentID.
            description.text = randomEvents.AllEvents[randomEventController.RandomEventID].LocalizedDescription.getText(lang);
            infoPopUp.SetActive(true);
            currentID = id;
            RefreshTimers(id);
        }
    }

    public void RefreshTimers(int id)
    {
        int time = 0;
        // Only the listed event IDs have a countdown. Any other ID yields 0, so the panel hides
        // itself on that refresh. IDs 12 and 17 read the same lights timer.
        switch (id)
        {
            case 12:
                time = hpc.RandomEventsOffLightsTime;
                break;
            case 13:
                time = hpc.RandomEventsExecutionDoubleTime;
                break;
            case 17:
                time = hpc.RandomEventsOffLightsTime;
                break;
            case 18:
                time = hpc.RandomEventsWaterProductionTime;
                break;
            case 21:
                time = hpc.RandomEventsHeatTime;
                break;
            case 23:
                time = hpc.RandomEventsSummoningIsueTime;
                break;
            case 25:
                time = hpc.RandomEventEcologyTime;
                break;
            case 26:
                time = hpc.RandomEventsBeautyContestTime;
                break;
            case 27:
                time = hpc.RandomEventsNewDecoTime;
                break;
            default:
                time = 0;
                break;
        }
        // Splits the seconds into m:ss, e.g. 125 becomes 2:05.
        int minutes = Mathf.FloorToInt(time / 60f);
        int seconds = Mathf.FloorToInt(time - (minutes * 60));
        string timer = string.Format("{0:0}:{1:00}", minutes, seconds);
        timeLeft.text = timer;
        if (minutes <= 0 && seconds <= 0)
        {
            this.gameObject.SetActive(false);
        }
    }
}
