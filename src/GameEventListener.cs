using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Listens to one GameEvent while enabled and runs its response when the event is raised.
/// </summary>
public class GameEventListener : MonoBehaviour
{
    public GameEvent gameEvent;
    public UnityEvent response = new UnityEvent();

    void OnEnable()
    {
        gameEvent.Register(this);
    }

    void OnDisable()
    {
        gameEvent.Deregister(this);
    }

    public void RaiseEvent()
    {
        response.Invoke();
    }
}
