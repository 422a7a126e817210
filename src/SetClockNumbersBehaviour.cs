using UnityEngine;

/// <summary>
/// Labels a number prefab with its hour; when the thinking bubbles spawn it, this value becomes the
/// target to set on the clock.
/// </summary>
public class SetClockNumbersBehaviour : MonoBehaviour {

	public int number;

	void Start () {
	
	}

	void Update () {
	
	}

}
