/*
 * Memoizes Unity component lookups per component type and GameObject. Because the class is generic
 * and static, each T gets its own six dictionaries, one per lookup kind, keyed by the GameObject's
 * GetHashCode. The first call for a GameObject does the Unity lookup and stores the result, even a
 * null or empty one; later calls return the stored value without searching again. Entries stay
 * until ClearCache empties all six dictionaries for that T.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Actual cache class that is used, you can add other things if you need for cache  
/// </summary>
public static class ComponentCache<T> where T : class
{
	private static Dictionary<int, T> _componentCache = new Dictionary<int, T>();
	private static Dictionary<int, T[]> _componentsCache = new Dictionary<int, T[]>();

	private static Dictionary<int, T> _componentInParentCache = new Dictionary<int, T>();
	private static Dictionary<int, T[]> _componentsInParentCache = new Dictionary<int, T[]>();

	private static Dictionary<int, T> _componentInChildrenCache = new Dictionary<int, T>();
	private static Dictionary<int, T[]> _componentsInChildrenCache = new Dictionary<int, T[]>();

	public static T GetComponent(GameObject g, bool forceRefresh = false)
	{
		T component;

		// Only this lookup can be refreshed: forceRefresh true skips the stored value, searches
		// again and overwrites the entry.
		if(forceRefresh || !_componentCache.TryGetValue(g.GetHashCode(), out component))
		{
			component = g.GetComponent<T>();
			_componentCache[g.GetHashCode()] = component;
		}

		return component;
	}

	public static T[] GetComponents(GameObject g)
	{
		T[] components;

		if(!_componentsCache.TryGetValue(g.GetHashCode(), out components))
		{
			components = g.GetComponents<T>();
			// The stored array itself is returned on every later call, so a caller that changes
			// its elements changes what other callers get.
			_componentsCache[g.GetHashCode()] = components;
		}

		return components;
	}

	public static T GetComponentInParent(GameObject g)
	{
		T parentComponent;

		if(!_componentInParentCache.TryGetValue(g.GetHashCode(), out parentComponent))
		{
			parentComponent = g.GetComponentInParent<T>();
			_componentInParentCache[g.GetHashCode()] = parentComponent;
		}

		return parentComponent;
	}

	public static T[] GetComponentsInParent(GameObject g)
	{
		T[] parentComponents;

		if(!_componentsInParentCache.TryGetValue(g.GetHashCode(), out parentComponents))
		{
			parentComponents = g.GetComponentsInParent<T>();
			_componentsInParentCache[g.GetHashCode()] = parentComponents;
		}

		return parentComponents;
	}

	public static T GetComponentInChildren(GameObject g)
	{
		T childrenComponent;

		if(!_componentInChildrenCache.TryGetValue(g.GetHashCode(), out childrenComponent))
		{
			childrenComponent = g.GetComponentInChildren<T>();
			_componentInChildrenCache[g.GetHashCode()] = childrenComponent;
		}

		return childrenComponent;
	}

	public static T[] GetComponentsInChildren(GameObject g)
	{
		T[] childrenComponents;

		if(!_componentsInChildrenCache.TryGetValue(g.GetHashCode(), out childrenComponents))
		{
			childrenComponents = g.GetComponentsInChildren<T>();
			_componentsInChildrenCache[g.GetHashCode()] = childrenComponents;
		}

		return childrenComponents;
	}

	/// <summary>
	/// Clears only the dictionaries of the T it is called on; other component types keep their
	/// entries.
	/// </summary>
	public static void ClearCache()
	{
		_componentCache.Clear();
		_componentsCache.Clear();

		_componentInParentCache.Clear();
		_componentsInParentCache.Clear();

		_componentInChildrenCache.Clear();
		_componentsInChildrenCache.Clear();
	}
}
