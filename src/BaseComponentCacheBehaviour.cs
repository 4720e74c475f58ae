/*
 * Base behaviour that stores its own GameObject and Transform in fields on first access and routes
 * activation calls through the stored GameObject.
 */
using UnityEngine;

public abstract class BaseComponentCacheBehaviour : MonoBehaviour
{
	private GameObject _gameObjectCached;
	private Transform _transformCached;

	public GameObject gameObjectCached
	{
		get
		{
			if(_gameObjectCached == null)
			{
				_gameObjectCached = gameObject == null ? null : gameObject;
			}

			return _gameObjectCached;
		}
	}

	public Transform transformCached
	{
		get
		{
			// Filled on the first read; later reads return the stored Transform.
			if(_transformCached == null)
			{
				_transformCached = transform;
			}

			return _transformCached;
		}
	}

	public void SetActive(bool newIsActive)
	{
		// Skips the call when gameObjectCached is null.
		if(gameObjectCached != null)
			gameObjectCached.SetActive(newIsActive);
	}

	public bool IsActiveSelf()
	{
		return gameObjectCached.activeSelf;
	}

	public bool IsActiveInHierarchy()
	{
		return gameObjectCached.activeInHierarchy;
	}
}
