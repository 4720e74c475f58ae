/*
 * A scenario step that plays a Dialogue System conversation. It tracks the current entry id, steps
 * past player entries automatically when moving forward, and reports completion once the id passes
 * the end of the entry list. OnEnter starts from the entry linked from the conversation's first
 * entry and tells the controller that the dialogue started. GetCurrentDialogue,
 * GetCurrentPlayerResponses, GetActor and GoToNextEntry serve the code that shows the dialogue.
 * The first fetch made for display pauses the game when pauseGame is set.
 */
using System.Collections.Generic;
using UnityEngine;
using PixelCrushers.DialogueSystem;
using System;
using System.Linq;

[CreateAssetMenu(fileName = "Dialogue", menuName = "Scenario/Dialogue")]
public class ScenarioDialogue : ScenarioElement
{
	[SerializeField] public LocalizedConversation localization;
	[SerializeField] public bool pauseGame = false;
	[SerializeField] public bool waitForCompletion = true;

	/// <summary>
	/// int.MaxValue marks the conversation as finished. The field is still saved, because the save
	/// reflection includes NonSerialized fields.
	/// </summary>
	[NonSerialized] private int _currentDialogueId = 0;
	/// <summary>
	/// Ensures the pause on first display happens only once for this instance.
	/// </summary>
	[NonSerialized] private bool _isDisplayed = false;

	private void OnEnable()
	{
	}

	public override string GetElementCategory()
	{
		return "<b><size=16>Dialogue</size></b>";
	}

	public override string GetElementDescription()
	{
		string description = localization.GetDescription();

		if (!localization.IsLocalized())
		{
			return description;
		}

		description = "Show <b>Dialogue</b> <i>" + description + "</i>";

		if (pauseGame)
		{
			description += " [Pausing game]";
		}

		if (waitForCompletion)
		{
			description += " [Waitng for completition]";
		}
		else
		{
			description += " [<color=red>NOT</color> waiting for completition]";
		}

		return description;
	}

	public override void OnEnter(bool fromSave = false)
	{
		base.OnEnter(fromSave);

		if (!fromSave)
		{
			// Starts at the first link of the conversation's start entry and skips it if it is a
			// player entry. When entering from a save, the restored id is kept instead.
			_currentDialogueId = localization.GetConversation().GetFirstDialogueEntry().outgoingLinks[0].destinationDialogueID;

			if (IsPlayerDialogue(GetCurrentDialogue()))
			{
				GoToNextEntry();
			}
		}

		scenarioController.StartDialogue(this);
	}

	public override bool IsCompleted()
	{
		// A dialogue that does not wait counts as completed at once, so a sequence moves past it
		// in the same update that entered it.
		return (!waitForCompletion || !HasNextEntry());
	}

	public bool HasNextEntry()
	{
		// Example: with 10 entries, id 9 still has a next entry, while int.MaxValue does not.
		return localization.GetConversation().dialogueEntries.Count > _currentDialogueId;
	}

	/// <summary>
	/// Follows the first outgoing link of the given entry, or of the current entry when none is
	/// given. An entry with no links, or no current entry, ends the conversation. Landing on a
	/// player entry recurses to step past it.
	/// </summary>
	public void GoToNextEntry(DialogueEntry playerResponse = null)
	{
		if (playerResponse == null)
		{
			Debug.Log("PR NULL");
			playerResponse = GetCurrentDialogue();
			if (playerResponse == null)
			{
				Debug.Log("PR N2");
				_currentDialogueId = int.MaxValue;
				return;
			}
			else if (playerResponse.outgoingLinks == null)
			{
				Debug.Log("PR OL NULL");
			}
		}

		if (playerResponse.outgoingLinks.Count == 0)
		{
			_currentDialogueId = int.MaxValue;
		}
		else
		{
			_currentDialogueId = playerResponse.outgoingLinks[0].destinationDialogueID;
		}

		if (IsPlayerDialogue(GetCurrentDialogue()))
		{
			GoToNextEntry();
		}
	}

	public DialogueEntry GetCurrentDialogue(bool forDisplaying = false)
	{
		var conversation = localization.GetConversation();

		if (forDisplaying)
		{
			if (!_isDisplayed)
			{
				_isDisplayed = true;

				if (pauseGame)
				{
					scenarioController.PauseGame();
				}
			}
		}

		// Returns null once the id exceeds the entry count, which covers the int.MaxValue finished
		// state.
		if (conversation.dialogueEntries.Count < _currentDialogueId)
		{
			return null;
		}

		return conversation.dialogueEntries[_currentDialogueId];
	}

	/// <summary>
	/// Collects the player entries directly linked from the current entry as response choices;
	/// links to non-player entries are left out.
	/// </summary>
	public List<DialogueEntry> GetCurrentPlayerResponses()
	{
		var result = new List<DialogueEntry>();

		foreach (var link in GetCurrentDialogue().outgoingLinks)
		{
			var dialogue = localization.GetConversation().GetDialogueEntry(link.destinationDialogueID);

			if (IsPlayerDialogue(dialogue))
			{
				result.Add(dialogue);
			}
		}

		return result;
	}

	/// <summary>
	/// With no current entry, this advances once through GoToNextEntry, so calling it can move the
	/// dialogue forward. It falls back to actor id 5 when no actor resolves.
	/// </summary>
	public Actor GetActor(DialogueEntry dialogue = null)
	{
		if (dialogue == null)
		{
			dialogue = GetCurrentDialogue();
		}

		if (dialogue == null)
		{
			GoToNextEntry();
			dialogue = GetCurrentDialogue();
			if (dialogue == null)
			{
				return localization.dialogueDatabase.GetActor(5);
			}
		}

		if (localization.dialogueDatabase.GetActor(dialogue.ActorID) != null)
		{

			return localization.dialogueDatabase.GetActor(dialogue.ActorID);
		}

		return localization.dialogueDatabase.GetActor(5);
	}

	/// <summary>
	/// Always reads entry 0 in the current Localization.language, not the current entry.
	/// </summary>
	public string GetTextLocalized()
	{
		return localization.GetConversation().dialogueEntries[0].GetFieldValue(Localization.language);
	}

	/// <summary>
	/// A null entry is never a player entry, so the skipping recursion stops at the end of the
	/// conversation.
	/// </summary>
	private bool IsPlayerDialogue(DialogueEntry entry)
	{
		if (entry == null)
		{
			return false;
		}

		return localization.dialogueDatabase.IsPlayerDialogue(entry);
	}
}
