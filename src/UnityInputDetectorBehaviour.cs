using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Put on an object with a collider. A touch that lands on that collider (the nearest one under
/// the finger) gives OnTouch, OnTouchMove while it moves and OnTouchRelease when it lifts, plus
/// OnTouchAndRelease when it was a tap that also ended on the collider. Every touch, wherever it
/// lands, gives OnTouchAnywhere, OnTouchMoveAnywhere and OnTouchReleaseAnywhere. Each message
/// carries a UnityInputDetectorTouch and goes to this object and then to the external listeners.
/// A disabled detector sends nothing; with detectMove off it sends no move messages.
/// </summary>
public class UnityInputDetectorBehaviour : MonoBehaviour
{
	public bool detectMove = true;
	
	private List<GameObject> externalListeners = new List<GameObject>();
	
	
	void Awake()
	{
		// Scenes do not carry the detector that reads the input, so the first behaviour makes it.
		UnityInputDetector.Create();
	}
	
	
	/// <summary>
	/// This object already gets every message, so adding it (or a listener twice) changes nothing.
	/// </summary>
	public void addExternalListener(GameObject listener)
	{
		if (listener != gameObject && !externalListeners.Contains(listener))
		{
			externalListeners.Add(listener);
		}
	}
	
	
	public void Send(string message, UnityInputDetectorTouch touch)
	{
		gameObject.SendMessage(message, touch, SendMessageOptions.DontRequireReceiver);
		foreach (GameObject listener in externalListeners.ToArray())
		{
			// Destroyed listeners are skipped.
			if (listener != null)
			{
				listener.SendMessage(message, touch, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
