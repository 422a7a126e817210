using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A MonoBehaviour that sends its events as messages to the GameObjects listening to it. The list
/// exists from construction, so listeners may register before this object's Awake.
/// </summary>
public class DispatchingMonoBehaviour : MonoBehaviour
{
	private List<GameObject> eventListeners = new List<GameObject>();

	/// <summary>
	/// A listener already in the list is not added twice, so it gets each message once.
	/// </summary>
	public void AddEventListener(GameObject listener)
	{
		if (!eventListeners.Contains(listener))
		{
			eventListeners.Add(listener);
		}
	}

	/// <summary>
	/// Sends the message to every listener as SendMessage does, without requiring a receiver.
	/// Destroyed listeners are skipped; the list is copied first, so a receiver may add listeners.
	/// </summary>
	public void DispatchMessage(string message, object parameter = null)
	{
		foreach (GameObject listener in eventListeners.ToArray())
		{
			if (listener != null)
			{
				listener.SendMessage(message, parameter, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
