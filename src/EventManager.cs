/*
 * Keeps one string-keyed table of UnityEvents on a scene object reached through the lazily found
 * instance: StartListening adds listeners under a name, TriggerEvent invokes them, and names
 * nobody listens to are ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class EventManager : MonoBehaviour {
	
    private Dictionary<string, UnityEvent> eventDictionary;

    private static EventManager eventManager;

    public static EventManager instance
    {
        get
        {
            if (!eventManager)
            {
                eventManager = FindObjectOfType (typeof (EventManager)) as EventManager;

                // If no EventManager is in the scene the error is logged and null is returned, and
                // the next access searches again.
                if (!eventManager) {
                    Debug.LogError ("There needs to be one active EventManger script on a GameObject in your scene.");
                } else {
                    eventManager.Init (); 
                }
            }

            return eventManager;
        }
    }

    void Init ()
    {
        if (eventDictionary == null) {
            eventDictionary = new Dictionary<string, UnityEvent>();
        }
    }

    public static void StartListening (string eventName, UnityAction listener)
    {
        UnityEvent thisEvent = null;
		
		Debug.Log( "[EventManager::StartListening] " + eventName);
		
        if (instance.eventDictionary.TryGetValue (eventName, out thisEvent))
        {
            thisEvent.AddListener (listener);
        } 
		else 
		{
            // The event for a name is created with its first listener, so triggering a name before
            // anyone subscribes does nothing.
            thisEvent = new UnityEvent ();
            thisEvent.AddListener (listener);
            instance.eventDictionary.Add (eventName, thisEvent);
        }
    }

    public static void StopListening (string eventName, UnityAction listener)
    {
		
		Debug.Log( "[EventManager::StopListening] " + eventName);
		
        // Unlike the other calls, this returns without searching the scene when no manager has
        // been found yet.
        if (eventManager == null) return;
		
        UnityEvent thisEvent = null;
		
        if (instance.eventDictionary.TryGetValue (eventName, out thisEvent))
        {
            thisEvent.RemoveListener (listener);
        }
    }

    public static void TriggerEvent (string eventName)
    {
        UnityEvent thisEvent = null;
		
		Debug.Log( "[EventManager::TriggerEvent] " + eventName);
		
        if (instance.eventDictionary.TryGetValue (eventName, out thisEvent))
        {
            thisEvent.Invoke ();
        }
    }
}
