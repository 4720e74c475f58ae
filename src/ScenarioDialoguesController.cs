/*
 * Routes each started scenario dialogue to the view whose actor matches and steps it through its
 * entries as the player responds. A dialogue waits in a queue while its view is busy. When one
 * finishes, the game is unpaused, it leaves the queue and half a second later every queued
 * dialogue is tried again. Language changes refresh all active views.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Opencoding.CommandHandlerSystem;
using PixelCrushers.DialogueSystem;
using UnityEngine;

public class ScenarioDialoguesController : MonoBehaviour
{
    private ScenarioDialogueView[] _views;

    private void Awake()
    {
        // Inactive views are included so hidden ones can still be found by actor.
        _views = GetComponentsInChildren<ScenarioDialogueView>(true);
        GlobalDataContainer.It.scenarioController.OnDialogueStarted += OnDialogueStarted;
        GlobalDataContainer.It.localizationHandler.languageChanged.registerEvent(onLangChanged);
    }

    private ScenarioDialogue currentDialogue;
    private void onLangChanged() {
        foreach (var dialogueView in _views) {
            if (dialogueView.isActiveAndEnabled) {
                // Every active view is refreshed with the actor of the last dialogue shown, not
                // with its own.
                Actor currentActor = currentDialogue.GetActor();
                dialogueView.UpdateLocalization(currentActor);
            }
        }
    }

    private void OnDialogueStarted(ScenarioDialogue dialogue)
    {
        ShowDialogue(dialogue);
    }

    List<ScenarioDialogue> _dialoguesQueue = new List<ScenarioDialogue>();

    public bool ShowDialogue(ScenarioDialogue dialogue)
    {
        currentDialogue = dialogue;
        Actor currentActor = dialogue.GetActor();

        ScenarioDialogueView dialogueView = GetScenarioDialogueView(currentActor.Name);

        // Queuing comes before the busy check, so a dialogue refused below is retried later; a
        // dialogue already queued is not added twice.
        if (!_dialoguesQueue.Contains(dialogue))
        {
            _dialoguesQueue.Add(dialogue);
        }

        // Every actor needs a view here, and a busy view makes this return false.
        if (dialogueView.gameObject.activeSelf)
        {
             return false;
        }
        
        dialogueView.ShowDialogueEntry(currentActor, dialogue.GetCurrentDialogue(), dialogue.GetCurrentPlayerResponses(), playerResponse => {
            ProcessDialogueResponse(dialogue, playerResponse);
        });

        return true;
    }

	private void ProcessDialogueResponse(ScenarioDialogue dialogue, DialogueEntry playerResponse)
	{
		dialogue.GoToNextEntry(playerResponse);
		if (dialogue.HasNextEntry())
		{
			// The view has already hidden itself before this callback runs, so the next entry can
			// be shown at once.
			ShowDialogue(dialogue);
		}
		else
		{
            dialogue.scenarioController.UnpauseGame();

			_dialoguesQueue.Remove(dialogue);
			ShowQueuedDialogueDelayed(.5f);
        } 
    }

    private void ShowQueuedDialogueDelayed(float delay) {
        StartCoroutine(ShowQueuedDialogueDelayed_Coroutine(delay));
    }

    private IEnumerator ShowQueuedDialogueDelayed_Coroutine(float delay) {
        yield return new WaitForSeconds(delay);
        // ShowDialogue does not add to the queue during this loop, because each dialogue here is
        // already in it.
        foreach (var dialogue in _dialoguesQueue) {
            ShowDialogue(dialogue);
        }
    }

    public ScenarioDialogueView GetScenarioDialogueView(string actorName)
    {
        foreach (var dialogueView in _views) {
            if (dialogueView.IsForActor(actorName)) {
                return dialogueView;
            }
        }
        
        return null;

    }



}
