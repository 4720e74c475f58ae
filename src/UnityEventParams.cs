/*
 * Concrete subclass of UnityEvent<EventParams> so Unity can serialize it in the Inspector.
 */
using UnityEngine.Events;

[System.Serializable]
public class UnityEventParams : UnityEvent<EventParams>
{
}
