/*
 * Invokes inspector-configured UnityEvents by string ID, for example from animation events that
 * call Run.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimEventRelay : MonoBehaviour
{
    [System.Serializable]
    public class EventData
    {
        public string ID;
        public UnityEvent Event;
    }

    [SerializeField] private EventData[] _Events;

    public void Run(string id)
    {
        if (_Events != null)
        {
            for (int i = 0; i < _Events.Length; i++)
            {
                // Every entry whose ID matches fires, so duplicate IDs all run, in array order.
                if (_Events[i] != null && _Events[i].ID.Equals(id))
                {
                    _Events[i].Event?.Invoke();
                }
            }
        }
    }
}
