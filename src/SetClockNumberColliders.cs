using UnityEngine;

/// <summary>
/// Labels a clock-face collider with its hour; the pointer compares this number with the target
/// when it is released over it.
/// </summary>
public class SetClockNumberColliders : MonoBehaviour {

	public int number;

	void Start () {
	
	}

	void Update () {
	
	}
}
