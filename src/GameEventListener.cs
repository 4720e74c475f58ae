/*
 * Listens to its GameEvent only while enabled and forwards each event's parameters to the
 * Inspector-set response; gameEvent must be assigned before enabling.
 */
using UnityEngine;

public class GameEventListener : MonoBehaviour
{
    [SerializeField]
    public GameEvent gameEvent;
    public UnityEventParams response;

    private void OnDisable()
    {
        gameEvent.unregisterListener(this);
    }
    private void OnEnable()
    {
        gameEvent.registerListener(this);
    }

    public virtual void onEventRaised(EventParams eventParams)
    {
        response.Invoke(eventParams);
    }
}
