/*
 * Builds the list of player reply buttons for a scenario dialogue and passes the chosen entry
 * upward. The list view treats its first child button as a template, grows a pool by cloning it
 * and hides surplus buttons. Each button raises OnClicked with its stored entry, which the view
 * forwards through OnPlayerResponded. An empty response list still shows one button, which carries
 * a null entry.
 */
using System;
using System.Collections.Generic;
using PixelCrushers;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using TMPro;

public class ScenarioDialoguePlayerResponseButtonView : MonoBehaviour
{
    /// <summary>
    /// Starting with an empty lambda lets the event be invoked without a null check.
    /// </summary>
    public event Action<DialogueEntry> OnClicked = (a) => { };
    public StringField gotit;
    public DialogueEntry playerResponse { get; private set; }

    private TextMeshProUGUI _label;
    public TextMeshProUGUI label
    {
        get
        {
            if (_label == null)
                _label = GetComponentInChildren<TextMeshProUGUI>();
            return _label;
        }
    }

    void Awake()
    {
        GetComponentInChildren<UnityEngine.UI.Button>().onClick.AddListener(OnButtonClicked);
    }

    void Update() 
    {
        // A right mouse press anywhere counts as a click on every active button instance, because
        // each instance runs this check in its own Update.
        if (Mouse.current.rightButton.wasPressedThisFrame)
        {
            RunDialogClickingPPM();
        }
    }

    void RunDialogClickingPPM() {
        if (gameObject.activeSelf)
        {
            OnButtonClicked();
        }
    }

    public void SetPlayerResponse(DialogueEntry aPlayerResponse)
    {
        playerResponse = aPlayerResponse;
        // Caches the label the same way the label property's lazy lookup does, so later reads skip
        // the search.
        if (_label == null)
            _label = GetComponentInChildren<TextMeshProUGUI>();


        if (aPlayerResponse == null)
        {
            string lng = GlobalDataContainer.It.mainSettings.language.selectedLanguageCode;
            string field = gotit.textTableFieldID.ToString();
        }
    }

    private void OnButtonClicked()
    {
        OnClicked(playerResponse);
    }
}

public class ScenarioDialoguePlayerResponsesView : MonoBehaviour
{
    /// <summary>
    /// Starts as a no-op, so a pick with no subscriber does nothing.
    /// </summary>
    public Action<DialogueEntry> OnPlayerResponded = (a) => { };
    private List<ScenarioDialoguePlayerResponseButtonView> _playerResponses = new List<ScenarioDialoguePlayerResponseButtonView>();
    private ScenarioDialoguePlayerResponseButtonView _playerResponsePrefab;

    private void Awake()
    {
        InitializePrefab();
    }

    void InitializePrefab()
    {
        // Guards against a second scan when SetPlayerResponses runs after Awake, so the template
        // is registered and subscribed only once.
        if(_playerResponsePrefab)
        {
            return;
        }

        // The first child button becomes both the template and pool entry 0, so it is reused as a
        // visible response rather than kept hidden.
        _playerResponsePrefab = GetComponentInChildren<ScenarioDialoguePlayerResponseButtonView>();
        AddResponseButton(_playerResponsePrefab);
    }

    private void AddResponseButton(ScenarioDialoguePlayerResponseButtonView button)
    {
        _playerResponses.Add(button);
        // Each pooled button is subscribed once, when it is added, so reusing it for later
        // response lists never doubles its handler.
        button.OnClicked += OnResponsePicked;
    }

    private void SetElementsCount(int count)
    {
        // The index i carries over between the loops. Existing buttons are shown below count and
        // hidden above it, and then clones are added from the pool size up to count. A pool of 2
        // with a count of 4 shows both and adds two, while a pool of 4 with a count of 1 shows one
        // and hides three.
        int i = 0;
        for (; i < _playerResponses.Count; i++)
        {
            _playerResponses[i].gameObject.SetActive(i < count);
        }
        for (; i < count; i++)
        {
            // Clones are parented under the template's parent, so they join the same layout.
            var button = GameObject.Instantiate(_playerResponsePrefab, _playerResponsePrefab.transform.parent);
            AddResponseButton(button);
            button.gameObject.SetActive(true);
        }
    }

    public void SetPlayerResponses(List<DialogueEntry> playerResponses)
    {
        InitializePrefab();
        // With no responses, one button is kept holding a null entry, and clicking it reports null
        // to OnPlayerResponded.
        if (playerResponses.Count == 0)
        {
            SetElementsCount(1);
            _playerResponses[0].SetPlayerResponse(null);
            return;
        }

        SetElementsCount(playerResponses.Count);
        // Relies on SetElementsCount having grown the pool to at least playerResponses.Count, so
        // every index here exists.
        for (var i = 0; i < playerResponses.Count; ++i)
        {
            _playerResponses[i].SetPlayerResponse(playerResponses[i]);
        }
    }

    private void OnResponsePicked(DialogueEntry dialogueEntry)
    {
        OnPlayerResponded(dialogueEntry);
    }
}
