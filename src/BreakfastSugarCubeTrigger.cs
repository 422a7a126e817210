using UnityEngine;

/// <summary>
/// Marker component; other scripts find sugar cubes by this type.
/// </summary>
public class BreakfastSugarCubeTrigger : MonoBehaviour {
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
