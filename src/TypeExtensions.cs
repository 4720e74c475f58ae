/*
 * Gathers the instance fields that scenario saving stores. It walks from the given type up through
 * its base types, derived type first, stops after ScenarioElement, and keeps only private,
 * protected or [NonSerialized] fields.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public static class TypeExtensions
{
	public static List<FieldInfo> GetFieldsRecursive(this Type type)
	{
		var currentType = type;
		var allFields = new List<FieldInfo>();
		var cutFields = new List<FieldInfo>();

		const BindingFlags FLAGS = BindingFlags.Instance |
								   BindingFlags.Public |
								   BindingFlags.NonPublic;

		while (currentType != null)
		{
			allFields.AddRange(currentType.GetFields(FLAGS));

			// Include private field from base classes.
			if (currentType == typeof(ScenarioElement))
			{
				break;
			}

			currentType = currentType.BaseType;
		}

		foreach (var field in allFields)
		{
			// Public serialized fields are left out, so the save holds only this runtime state.
			if (field.IsPrivate || field.IsFamily || field.IsNotSerialized)
			{
				cutFields.Add(field);
			}
		}

		return cutFields;
	}
}
