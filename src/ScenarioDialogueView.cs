/*
 * Displays dialogue lines for the actors it owns. ShowDialogueEntry picks the actor's portrait,
 * plays a mood trigger, sets the text and responses, shows the view and plays a matching voice
 * clip if one loads. When the player responds, the view hides itself and then passes the response
 * to the stored callback. BobMessageHack shows two fixed text-table messages in turn; the second
 * appears when the view is hidden after the first.
 */
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class ScenarioDialogueView : MonoBehaviour
{
	[SerializeField]
	private List<ActorData> _actors;
	[SerializeField]
	private TextMeshProUGUI _content;
	[SerializeField]
    private ObjectLocalizedText _responseText;

	private ScenarioDialoguePlayerResponsesView _playerResponseView;
	public ActorData currentActor { get; private set; }
	internal DialogueEntry currentDialogueEntry;

	private System.Action<DialogueEntry> _dialogueClosedCallback;

	[SerializeField]
	private AudioSource _AudioSource;

	/// <summary>
	/// Trigger names are hashed once per instance so SetTrigger calls avoid hashing strings each
	/// time.
	/// </summary>
	private int _neutralTriggerAnimatorHash = Animator.StringToHash("Neutral");
	private int _irritatedTriggerAnimatorHash = Animator.StringToHash("Irritated");
	private int _laughTriggerAnimatorHash = Animator.StringToHash("Laugh");
	private int _ironicTriggerAnimatorHash = Animator.StringToHash("Ironic");
	private int _scaredTriggerAnimatorHash = Animator.StringToHash("Scared");
	private int _friendlyTriggerAnimatorHash = Animator.StringToHash("Friendly");
	private int _intrestedTriggerAnimatorHash = Animator.StringToHash("Interested");
	private int _smilingTriggerAnimatorHash = Animator.StringToHash("Smiling");

	private void Awake()
	{
		_playerResponseView = GetComponentInChildren<ScenarioDialoguePlayerResponsesView>();
		_playerResponseView.OnPlayerResponded += OnPlayerResponded;
		// Starts hidden, with every actor portrait off, until an entry is shown.
		gameObject.SetActive(false);
		foreach(var actor in _actors) {
			actor.animator.gameObject.SetActive(false);
		}
        _responseText.registerEventStandalone();
	}

    private void Start() {
        _responseText.updateText();
    }
    private void OnPlayerResponded(DialogueEntry playerResponse)
	{
		// Hiding comes before the callback, so a follow-up show from the dialogues controller
		// finds the view inactive.
		Hide();
		_dialogueClosedCallback?.Invoke(playerResponse);
	}

	public void UpdateLocalization(Actor actor)
	{
		// Only the text and actor name are refreshed; mood and response buttons keep their current
		// state.
		SetContent(currentDialogueEntry.GetTextLocalized());
		SetActor(actor);
	}


	public void ShowDialogueEntry(Actor actor, DialogueEntry dialogueEntry, List<DialogueEntry> playerResponses, System.Action<DialogueEntry> onClosed = null)
	{
		currentDialogueEntry = dialogueEntry;
		_dialogueClosedCallback = onClosed;
		SetActor(actor);
		SetMood(dialogueEntry.GetMood());
		SetContent(dialogueEntry.GetTextLocalized());
		SetPlayerResponses(playerResponses);
		gameObject.SetActive(true);

		var conv = GlobalDataContainer.It.scenarioController.currentScenario.descriptionLocalization.dialogueDatabase.GetConversation(dialogueEntry.conversationID);
		string name = conv.Title + "_" + dialogueEntry.id;

		// Clips are looked up by scenario name plus conversation title and entry id: title Intro
		// with id 3 gives Intro_3. A missing clip means no voice.
		var clip = Resources.Load<AudioClip>("VO_test/" + GlobalDataContainer.It.scenarioController.currentScenario.name + "/" + name);
        if(clip != null && clip!=null) {
            MyAudioSource.clip = clip;
            MyAudioSource.Play();
        }
    }

    public AudioSource MyAudioSource
    {
        get {
            // Adds an AudioSource on first use when none was assigned in the inspector.
            if(_AudioSource == null) {
                _AudioSource = gameObject.AddComponent<AudioSource>();
            }
            return _AudioSource;
        }
    }

	private void Hide()
	{
		currentActor.animator.gameObject.SetActive(false);
		gameObject.SetActive(false);

        // A counter of 1 means the first BobMessageHack message was just closed, so the second one
        // is shown in place of staying hidden.
        if (bobCounter == 1) {
            BobMessageHack();
        }
	}

	public bool IsForActor(string actorName)
	{
		return GetActorData(actorName) != null;
	}

	private void SetActor(Actor actor)
	{
		// An unknown actor only logs an error and leaves currentActor as it was, so mood and
		// content then go to the previous actor.
		var actorData = GetActorData(actor.Name);
		if (actorData != null) {
			currentActor = actorData;
			// All backgrounds and portraits are turned off first so only the matched actor's are
			// visible.
			for (int i = 0; i < _actors.Count; i++) {
				_actors[i].background.SetActive(false);
				_actors[i].animator.gameObject.SetActive(false);
			}
			var playerLang = "en";
			if (GlobalDataContainer.It)
			{
				playerLang = GlobalDataContainer.It.mainSettings.language.selectedLanguageCode;
			}else
			{
				// Without the global container, the language code comes from the first
				// LanguageConfig among loaded objects.
				playerLang = ((LanguageConfig)Resources.FindObjectsOfTypeAll(typeof(LanguageConfig))[0]).selectedLanguageCode;
			}
			currentActor.background.SetActorName(actor.GetFieldValue(playerLang));
			currentActor.background.SetActive(true);
			currentActor.animator.gameObject.SetActive(true);
			return;
		}

		Debug.LogError($"Could not find dialogue view for actor {actor.Name}");
	}

	private ActorData GetActorData(string actorName)
	{
		// Names match exactly and case-sensitively, and the first matching entry wins.
		return _actors.Find(actorData => actorData.name.Equals(actorName) );
	}

	private void SetMood(string mood)
	{
		// Mood strings must match these upper-case keys exactly, INTRESTED included; anything else
		// logs an error and sets no trigger.
		switch (mood)
		{
			case "NEUTRAL":
				currentActor.animator.SetTrigger(_neutralTriggerAnimatorHash);
				break;
			case "IRRITATED":
				currentActor.animator.SetTrigger(_irritatedTriggerAnimatorHash);
				break;
			case "LAUGH":
				currentActor.animator.SetTrigger(_laughTriggerAnimatorHash);
				break;
			case "IRONIC":
				currentActor.animator.SetTrigger(_ironicTriggerAnimatorHash);
				break;
			case "SCARED":
				currentActor.animator.SetTrigger(_scaredTriggerAnimatorHash);
				break;
			case "FRIENDLY":
				currentActor.animator.SetTrigger(_friendlyTriggerAnimatorHash);
				break;
			case "INTRESTED":
				currentActor.animator.SetTrigger(_intrestedTriggerAnimatorHash);
				break;
			case "SMILING":
				currentActor.animator.SetTrigger(_smilingTriggerAnimatorHash);
				break;
			default:
				Debug.LogError($"There is no mood {mood} used in dialogue");
				break;
		}
	}


	private void SetContent(string content)
	{
		_content.SetText(content);
	}

	private void SetPlayerResponses(List<DialogueEntry> playerResponses)
	{
		_playerResponseView.SetPlayerResponses(playerResponses);
	}




    //hack for bob monologs
    public PixelCrushers.Wrappers.TextTable textTable;
    private int bobCounter = 0;
    public void BobMessageHack() {
        // langID is the selected language plus one, so language 0 reads column 2 of the text table
        // and any higher language reads column 1.
        var langID = GlobalDataContainer.It.mainSettings.language.selectedLanguage + 1;

        currentActor = _actors[0];
        currentActor.animator.gameObject.SetActive(true);

        string text;
        // The counter moves from 0 to 1 on the first message and to 2 on the second; a call while
        // it is 2 shows the first message again and sets it back to 1.
        if (bobCounter != 1) {
            if (langID > 1) {
                text = textTable.GetFieldTextForLanguage("ShowAssignment", 1);
            } else {
                text = textTable.GetFieldTextForLanguage("ShowAssignment", 2);
            }
            SetContent(text);
            bobCounter = 1;
        } else {
            if (langID > 1) {
                text = textTable.GetFieldTextForLanguage("ShowAssignment2", 1);
            } else {
                text = textTable.GetFieldTextForLanguage("ShowAssignment2", 2);
            }
            SetContent(text);
            bobCounter = 2;
        }
        gameObject.SetActive(true);
    }
}
