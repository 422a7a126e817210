/*
 * Disables its own renderer at start, so the marker object stays in the scene but is not drawn.
 */
using UnityEngine;

public class Marker : MonoBehaviour {

	void Start(){
		renderer.enabled = false;
	}
}
