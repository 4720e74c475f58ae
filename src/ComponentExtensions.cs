/*
 * Extension methods that route GetComponent-style calls through ComponentCache<T>. Each of the six
 * lookup kinds has a GameObject overload and a Component overload; the Component overload passes
 * the component's gameObject, so both reach the same cache entry. AutoCacheComponents finds the
 * GameObject overloads by name and parameter types through reflection, so renaming them or
 * changing their parameters breaks that lookup.
 */
using UnityEngine;

/// <summary>
/// Class to extend for cache
/// </summary>
public static class ComponentExtensions
{
	public static T GetComponentCached<T>(this GameObject @this, bool forceRefresh = false) where T : class
	{
		return ComponentCache<T>.GetComponent(@this, forceRefresh);
	}

	/// <summary>
	/// Calling this on any component of a GameObject reads the same entry as calling it on the
	/// GameObject, since the key comes from the GameObject.
	/// </summary>
	public static T GetComponentCached<T>(this Component @this, bool forceRefresh = false) where T : class
	{
		return ComponentCache<T>.GetComponent(@this.gameObject, forceRefresh);
	}

	public static T[] GetComponentsCached<T>(this GameObject @this) where T : class
	{
		return ComponentCache<T>.GetComponents(@this);
	}

	public static T[] GetComponentsCached<T>(this Component @this) where T : class
	{
		return ComponentCache<T>.GetComponents(@this.gameObject);
	}

	public static T GetComponentInParentCached<T>(this GameObject @this) where T : class
	{
		return ComponentCache<T>.GetComponentInParent(@this);
	}

	public static T GetComponentInParentCached<T>(this Component @this) where T : class
	{
		return ComponentCache<T>.GetComponentInParent(@this.gameObject);
	}

	public static T[] GetComponentsInParentCached<T>(this GameObject @this) where T : class
	{
		return ComponentCache<T>.GetComponentsInParent(@this);
	}

	public static T[] GetComponentsInParentCached<T>(this Component @this) where T : class
	{
		return ComponentCache<T>.GetComponentsInParent(@this.gameObject);
	}

	public static T GetComponentInChildrenCached<T>(this GameObject @this) where T : class
	{
		return ComponentCache<T>.GetComponentInChildren(@this);
	}

	public static T GetComponentInChildrenCached<T>(this Component @this) where T : class
	{
		return ComponentCache<T>.GetComponentInChildren(@this.gameObject);
	}

	public static T[] GetComponentsInChildrenCached<T>(this GameObject @this) where T : class
	{
		return ComponentCache<T>.GetComponentsInChildren(@this);
	}

	public static T[] GetComponentsInChildrenCached<T>(this Component @this) where T : class
	{
		return ComponentCache<T>.GetComponentsInChildren(@this.gameObject);
	}
}
