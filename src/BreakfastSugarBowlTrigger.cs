using UnityEngine;

/// <summary>
/// Marker component; other scripts find the sugar bowl by this type.
/// </summary>
public class BreakfastSugarBowlTrigger : MonoBehaviour {
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
