/*
 * A step that runs its child elements one after another, nested like the main story in
 * ScenarioConfig. Entering starts the first child, and each update moves past completed children.
 * The sequence completes when its index passes the last child.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Sequence", menuName = "Scenario/Sequence")]
public class ScenarioElementSequence : ScenarioElement
{
	[SerializeField] public List<ScenarioElement> elements;

	[System.NonSerialized]
	private int _currentSequenceElementId = 0;

	public int CurrentSequenceElementId
	{
		get { return _currentSequenceElementId; }
	}

	public override string GetElementCategory()
	{
		return "<b><size=16>Sequence</size></b>";
	}

	/// <summary>
	/// Lists every descendant that is not a sequence, with its category. It starts at j = 1 because
	/// index 0 is this sequence itself, and nested sequences contribute only their children. Tasks
	/// appear without their contents because unwrapTasks is false.
	/// </summary>
	public override string GetElementDescription()
	{
		var allElem = new List<ScenarioElement>();

		int i = 0;
		if (GetAllChildElements(ref allElem, false))
		{
			string result = "";

			for (int j = 1; j < allElem.Count; j++)
			{
				if (!(allElem[j] is ScenarioElementSequence))
				{
					if (i > 0)
					{
						result += "\n";
					}

					if (allElem[j] == null)
					{
						result += "<b><size=16><color=red>Null element</color></size></b>";
					}
					else
					{
						string elementCategory = allElem[j].GetElementCategory();
						result += elementCategory + ":\n" + allElem[j].GetElementDescription();
					}

					i++;
				}
			}

			return result;
		}

		return "<b><size=14>Error:</size></b> There is some infinite loop in this element";
	}

	public override void OnEnter(bool fromSave = false)
	{
		// base.OnEnter only sets _isActive. When entering from a save, the restored index is kept.
		base.OnEnter();

		if (!fromSave)
		{
			_currentSequenceElementId = -1;

			GoToNextSequenceElement();
		}
	}

	public override void Update()
	{
		UpdateSequence();
	}

	private void UpdateSequence()
	{
		if (_currentSequenceElementId >= elements.Count)
		{
			return;
		}

		// A not-yet-started index or a null child is passed over before updating.
		if (_currentSequenceElementId < 0 || elements[_currentSequenceElementId] == null)
		{
			GoToNextSequenceElement();
		}

		if (_currentSequenceElementId < elements.Count)
		{

			elements[_currentSequenceElementId].Update();

			if (elements[_currentSequenceElementId].IsCompleted())
			{
				GoToNextSequenceElement();

				// Recursing lets several children that complete instantly finish in one update.
				UpdateSequence();
			}
		}
	}

	public override bool IsCompleted()
	{
		return _currentSequenceElementId >= elements.Count;
	}

	public ScenarioElement GetCurrentElement()
	{
		// The List indexer throws when the index is -1 or at the end, so this is valid only while
		// the sequence is running.
		return elements[_currentSequenceElementId];
	}

	public void GoToNextSequenceElement()
	{
		if (_currentSequenceElementId >= 0)
		{
			elements[_currentSequenceElementId].OnExit();
		}

		_currentSequenceElementId++;

		if (_currentSequenceElementId < elements.Count)
		{
			elements[_currentSequenceElementId].OnEnter(false);
		}
	}

	protected override List<ScenarioElement> GetDirectChildElements()
	{
		return elements;
	}
}
