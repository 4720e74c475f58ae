/*
 * Holds one random event: the scenario sequence it runs, the conditions checked before it starts,
 * and the localized texts and image for its window. Callers go through GetEvent, which a subclass
 * may override to hand back another event. They check areConditionsFullfileld before starting, and
 * use resetConditions and ResetSequence to restore state for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(menuName = "HellAssets/Data/RandomEvents/RandomEvent")]
public class RandomEvent : ScriptableObject
{
    [SerializeField]
    private ScenarioElementSequence scenarioElement;

    [SerializeField]
    private List<ScenarioCondition> conditions;

    [Header("Event Window Specific Data ")]
    [SerializeField]
    ObjectLocalizedText localizedNameText;
    [SerializeField]
    ObjectLocalizedText localizedDescription;
    [SerializeField]
    Sprite eventImage;
    [SerializeField]
    ObjectLocalizedText optionALocalizedText;
    [SerializeField]
    ObjectLocalizedText optionBLocalizedText;

	public ScenarioElementSequence ScenarioElement { get { return scenarioElement; } }

	public List<ScenarioCondition> ConditionsForStart { get { return conditions; } }

    public ObjectLocalizedText LocalizedNameText { get { return localizedNameText; } }
    public ObjectLocalizedText LocalizedDescription { get { return localizedDescription; } }
    public Sprite EventImage { get { return eventImage; } }
    public ObjectLocalizedText OptionALocalizedText { get { return optionALocalizedText; } }
    public ObjectLocalizedText OptionBLocalizedText { get { return optionBLocalizedText; } }

	internal bool areConditionsFullfileld()
	{
        // Each condition gets OnEnter(false) just before its check, and the loop stops at the
        // first incomplete one, so later conditions are not entered. An empty list returns true.
        for (int i=0;i<conditions.Count;i++)
        {
            conditions[i].OnEnter(false);
            if (!(conditions[i].IsCompleted()))
            {
                return false;
            }
                
        }
        return true;
	}

	public virtual RandomEvent GetEvent()
	{
		return this;
	}

	public string GetDesc(out Sprite sprite, out string txt)
	{

		// The description comes from the sequence's second element, which may also supply a
		// sprite, so the sequence needs at least two elements.
		string desc = scenarioElement.elements[1].PrepareRandomEventDesc(LocalizedDescription?.getText(), out sprite);

        txt = desc;
		// Falls back to the event's own image when that element supplies none.
		if (sprite == null)
		{
			sprite = EventImage;
		}

		return desc;
	}

	public void resetConditions()
	{
        foreach(ScenarioCondition condition in conditions)
        {
            condition.Reset();

		}
	}

	internal void ResetSequence()
	{
        this.ScenarioElement.Reset();
	}
}
