/*
 * Every frame loops over an array of UnityEngine.Object references and compares each with null
 * through Unity's overloaded equality; the loop bodies are empty.
 */
using UnityEngine;

public class NullCheckTester : MonoBehaviour
{
    /// <summary>
    /// 100 × 1000 × 2 = 200,000 slots, all null because nothing fills the array.
    /// </summary>
    Object[] _objects = new Object[100 * 1000 * 2];
    // Update is called once per frame
    void Update()
    {
        NullCheckObjects();
    }

    void NullCheckObjects()
    {

        NullCheckObjectsOldWay();

    }

    void NulCheckObjectsNewWay()
    {
        foreach (var _object in _objects)
        {
            // ReferenceEquals bypasses Unity's overloaded == and tests only for a null reference.
            if (ReferenceEquals(_object, null))
            {

            }
        }
    }

    void NullCheckObjectsOldWay()
    {
        foreach (var _object in _objects)
        {
            if (_object == null)
            {

            }
        }
    }
}
