/*
 * Reuses GameObjects instead of creating and destroying them, through one static instance set in
 * Awake, which runs ahead of scripts with a higher execution order. Each prefab has a queue keyed
 * by its hash code, and each created instance maps by its own hash code to that queue.
 * CreatePooled dequeues or instantiates; DestroyPooled deactivates, reparents and enqueues. Start
 * fills queues from a prewarm config, and IsInstanceOf checks pool membership by comparing the
 * queues an object and a prefab map to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ObjectsPoolManagerControllerExtenstions
{
    public static bool IsInstanceOf(this GameObject obj, GameObject prefab)
    {
        return ObjectsPoolManager.IsInstanceOf(obj, prefab);
    }
}

[CreateAssetMenu(menuName = "Config/Pool Prewarm")]
public class PoolPrewarmConfig : ScriptableObject
{
    [Serializable]
    public struct PrewarmData
    {
        public GameObject prefab;
        /// <summary>
        /// Inactive instances made at start-up; zero or less makes none but still creates the
        /// prefab's empty queue.
        /// </summary>
        public int count;
    }

    public List<PrewarmData> prewamData;

}

[DefaultExecutionOrder(-99999)]
public class ObjectsPoolManager : MonoBehaviour
{
    public PoolPrewarmConfig prewarmConfig;
    /// <summary>
    /// The static methods go through this, so calling them before any pool has run Awake throws.
    /// </summary>
    private static ObjectsPoolManager _instance;

    private Dictionary<int, Queue<GameObject>> _prefabToPoolMap = new Dictionary<int, Queue<GameObject>>();
    /// <summary>
    /// Only instances made by this pool have entries, so DestroyPooled on any other object finds no
    /// key and throws.
    /// </summary>
    private Dictionary<int, Queue<GameObject>> _objectToPoolMap = new Dictionary<int, Queue<GameObject>>();
    private Transform _transformCached;

    private void Awake()
    {
        ResetPoolElements();
        _instance = this;
        _transformCached = transform;
    }


    private void Start()
    {
        Prewarm();
    }

    public static GameObject CreatePooled(GameObject prefab, Transform parent = null)
    {
        return CreatePooled(prefab, Vector3.zero, Quaternion.identity, parent);
    }

    public static GameObject CreatePooled(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent = null)
    {
        return _instance.CreatePooledInternal(prefab, position, rotation, parent);
    }

    public static void DestroyPooled(GameObject aObject, bool reparent = true)
    {
        _instance.DestroyPooledInternal(aObject, reparent);
    }

    /// <summary>
    /// An unknown prefab or an object the pool never made gives false; otherwise both must map to
    /// the same queue, compared by hash code.
    /// </summary>
    public static bool IsInstanceOf(GameObject gameObjectToCheck, GameObject prefab)
    {
        var prefabHash = prefab.GetHashCode();
        if (!_instance._prefabToPoolMap.TryGetValue(prefabHash, out var prefabPool))
        {
            return false;
        }
        var prefabPoolHash = prefabPool.GetHashCode();

        var objectToCheckHash = gameObjectToCheck.GetHashCode();
        if (!_instance._objectToPoolMap.TryGetValue(objectToCheckHash, out var gameObjectToCheckPool))
        {
            return false;
        }

        return (gameObjectToCheckPool.GetHashCode() == prefabPoolHash);
    }

    private void Prewarm()
    {
        if (prewarmConfig != null)
        {
            foreach (var unitPrewarmData in prewarmConfig.prewamData)
            {
                PrewarmPool(unitPrewarmData.prefab, unitPrewarmData.count);
            }
        }
    }

    /// <summary>
    /// Creates count inactive children under the pool and queues them, so that many later
    /// CreatePooled calls for this prefab reuse them.
    /// </summary>
    private void PrewarmPool(GameObject prefab, int count)
    {
        var prefabHash = prefab.GetHashCode();
        if (!_prefabToPoolMap.ContainsKey(prefabHash))
        {
            _prefabToPoolMap[prefabHash] = new Queue<GameObject>();
        }
        var pool = _prefabToPoolMap[prefabHash];

        for(var i = 0; i < count; i++)
        {
            var newInstance = Instantiate(prefab, _transformCached);
            newInstance.SetActive(false);
            _objectToPoolMap[newInstance.GetHashCode()] = pool;
            pool.Enqueue(newInstance);
        }
    }

    /// <summary>
    /// A null parent places the object under the pool. A reused instance is reparented only if
    /// needed, then moved, rotated and activated.
    /// </summary>
    private GameObject CreatePooledInternal(GameObject prefab, Vector3 position, Quaternion rotation, Transform root)
    {
        if (root == null)
        {
            root = _transformCached;
        }

        GameObject newInstance;

        var prefabHash = prefab.GetHashCode();
        if (!_prefabToPoolMap.ContainsKey(prefabHash))
        {
            _prefabToPoolMap[prefabHash] = new Queue<GameObject>();
        }
        var pool = _prefabToPoolMap[prefabHash];
        if (pool.Count > 0)
        {
            newInstance = pool.Dequeue();

            // Unity's bool conversion is false for a destroyed object, so one destroyed while
            // queued is dropped and replaced, without trying the rest of the queue.
            if (!newInstance)
            {
                // if it's been destroyed instantiate a new one
                newInstance = InstantiateNewPrefab(prefab, position, rotation, root, pool);
                return newInstance;
            }

            var newInstanceTransform = newInstance.transform;


            // SetParent keeps world position by default, which is why position and rotation are
            // set afterwards.
            if (newInstanceTransform.parent.GetHashCode() != root.GetHashCode())
            {
                newInstanceTransform.SetParent(root);
            }

            newInstanceTransform.position = position;
            newInstanceTransform.rotation = rotation;

            newInstance.SetActive(true);
        }
        else
        {
            newInstance = InstantiateNewPrefab(prefab, position, rotation, root, pool);

        }

        return newInstance;
    }

    /// <summary>
    /// A new instance starts active and is not queued; it joins the queue only when DestroyPooled
    /// returns it.
    /// </summary>
    private GameObject InstantiateNewPrefab(GameObject prefab, Vector3 position, Quaternion rotation, Transform root, Queue<GameObject> pool)
    {
        var newInstance = Instantiate(prefab, position, rotation, root);
        _objectToPoolMap[newInstance.GetHashCode()] = pool;

        return newInstance;
    }

    /// <summary>
    /// Nothing checks whether the object is already queued; returning it twice enqueues it twice.
    /// </summary>
    private void DestroyPooledInternal(GameObject aObject, bool reparent = true)
    {
        aObject.SetActive(false);

        if(reparent && aObject.transform.parent.GetHashCode() != _transformCached.GetHashCode())
        {
            aObject.transform.SetParent(_transformCached);
        }

        _objectToPoolMap[aObject.GetHashCode()].Enqueue(aObject);
    }

    /// <summary>
    /// Only the instance map is replaced; prefab queues keep their objects, but instances made
    /// earlier have no entry for DestroyPooled or IsInstanceOf.
    /// </summary>
    public void ResetPoolElements()
    {
        _objectToPoolMap = new Dictionary<int, Queue<GameObject>>();
    }
}
