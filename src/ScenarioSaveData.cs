/*
 * Serializable save records for a scenario. They hold its name, the current element id, and one
 * entry per element with a list of untyped field values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ScenarioSaveDataEntry
{
	public List<System.Object> values;
	public ScenarioSaveDataEntry()
	{
		values = new List<System.Object>();
	}
	public void Add(System.Object element)
	{
		values.Add(element);
	}
	public System.Object GetFieldValue(int index)
	{
		// A negative index or one past the end returns null instead of throwing.
		if (index >-1 && index < values.Count)
		{
			return values[index];
		}
		return null;
	}
}

[Serializable]
public class ScenarioSaveData
{
	public string scenarioName;
	public int currentElementId;
	public List<ScenarioSaveDataEntry> data;
	public ScenarioSaveData()
	{
		data = new List<ScenarioSaveDataEntry>();
	}
	public void Add(ScenarioSaveDataEntry entry)
	{
		data.Add(entry);
	}
	public ScenarioSaveDataEntry GetElement(int index)
	{
		// Uses the same bounds rule as the entry lookup: an invalid index gives null.
		if(index > -1 && index < data.Count)
		{
			return data[index];
		}
		return null;
	}
}
