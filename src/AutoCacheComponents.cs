/*
 * Warms the component cache for this GameObject before it is needed. Each string array names
 * component types, and Cache handles every name the same way: it resolves the name with
 * Type.GetType, closes the matching generic ComponentExtensions method over that type, and invokes
 * it statically on this gameObject. Later cached lookups then find stored results. The arrays are
 * filled in the Inspector, and nothing in this class calls Cache, so another script must call it.
 */
using System;
using System.Reflection;
using UnityEngine;

// Class used to cache components, usefull for a lot of calculations
public class AutoCacheComponents : MonoBehaviour
{
	public string[] component;
	public string[] components;

	public string[] componentInParent;
	public string[] componentsInParent;

	public string[] componentInChildren;
	public string[] componentsInChildren;

	/// <summary>
	/// Resolved once, when the class is first used, by method name and exact parameter list. The
	/// GameObject overloads in ComponentExtensions must therefore keep these names and signatures;
	/// this lookup also includes the bool forceRefresh parameter.
	/// </summary>
	private static MethodInfo getComponentCachedMethodInfo = typeof(ComponentExtensions).GetMethod("GetComponentCached", new Type[] { typeof(GameObject), typeof(bool) });
	private static MethodInfo getComponentsCachedMethodInfo = typeof(ComponentExtensions).GetMethod("GetComponentsCached", new Type[] { typeof(GameObject) });

	private static MethodInfo getComponentInParentCachedMethodInfo = typeof(ComponentExtensions).GetMethod("GetComponentInParentCached", new Type[] { typeof(GameObject) });
	private static MethodInfo getComponentsInParentCachedMethodInfo = typeof(ComponentExtensions).GetMethod("GetComponentsInParentCached", new Type[] { typeof(GameObject) });

	private static MethodInfo getComponentInChildrenCachedMethodInfo = typeof(ComponentExtensions).GetMethod("GetComponentInChildrenCached", new Type[] { typeof(GameObject) });
	private static MethodInfo getComponentsInChildrenCachedMethodInfo = typeof(ComponentExtensions).GetMethod("GetComponentsInChildrenCached", new Type[] { typeof(GameObject) });

	public void Cache()
	{
		// Shared by every single-component call; false means an entry that is already cached is
		// reused rather than refreshed.
		object[] parametersComponents = new object[] { gameObject, false };

		foreach(var component in component)
		{
			getComponentCachedMethodInfo.MakeGenericMethod(Type.GetType(component)).Invoke(null, parametersComponents);
		}

		foreach(var components in components)
		{
			getComponentsCachedMethodInfo.MakeGenericMethod(Type.GetType(components)).Invoke(null, new object[] { gameObject });
		}

		// Holds only the gameObject and is reused for the parent and children lookups, which each
		// take one argument.
		object[] parametersInParent = new object[] { gameObject };

		foreach(var componentInParent in componentInParent)
		{
			getComponentInParentCachedMethodInfo.MakeGenericMethod(Type.GetType(componentInParent)).Invoke(null, parametersInParent);
		}

		foreach(var componentsInParent in componentsInParent)
		{
			getComponentsInParentCachedMethodInfo.MakeGenericMethod(Type.GetType(componentsInParent)).Invoke(null, parametersInParent);
		}

		foreach(var componentInChildren in componentInChildren)
		{
			getComponentInChildrenCachedMethodInfo.MakeGenericMethod(Type.GetType(componentInChildren)).Invoke(null, parametersInParent);
		}

		foreach(var componentsInChildren in componentsInChildren)
		{
			getComponentsInChildrenCachedMethodInfo.MakeGenericMethod(Type.GetType(componentsInChildren)).Invoke(null, parametersInParent);
		}
	}
}
