using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset-based event; listeners register themselves and are called on Invoke.
/// </summary>
[CreateAssetMenu(menuName = "Game Event", fileName = "New Game Event")]
public class GameEvent : ScriptableObject
{
    /// <summary>
    /// HashSet keeps each listener once, so double registration does not raise twice.
    /// </summary>
    HashSet<GameEventListener> _listeners = new HashSet<GameEventListener>();

    /// <summary>
    /// Calls the RaiseEvent method on all it's registered listeners
    /// </summary>
    public void Invoke()
    {
        // A copy is enumerated, since a listener may register or deregister while it is raised.
        foreach (GameEventListener eventListener in new List<GameEventListener>(_listeners))
        {
            eventListener.RaiseEvent();
        }
    }

    /// <summary>
    /// Method that registers the event listener to this event
    /// </summary>
    /// <param name="gameEventListener"></param>
    public void Register(GameEventListener gameEventListener)
    {
        _listeners.Add(gameEventListener);
    }

    /// <summary>
    /// Method that unregisters the event listener to this event
    /// </summary>
    /// <param name="gameEventListener"></param>
    public void Deregister(GameEventListener gameEventListener)
    {
        _listeners.Remove(gameEventListener);
    }
}
