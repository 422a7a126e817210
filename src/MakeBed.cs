/*
 * Marker component that MakeBedBear looks for on the collided object to recognise the bed.
 */
using UnityEngine;

public class MakeBed : MonoBehaviour {
	void Start () {
	}
	
	void Update () {
	
	}
}
