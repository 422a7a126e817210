/*
 * At start, places the object horizontally using half the orthographic camera's visible world
 * width.
 */
using UnityEngine;

public class BackButtonBlocker : MonoBehaviour {
	public Camera usedCamera;
	// Use this for initialization
	void Start () {
		transform.position = Vector3Helper.ModifyX(transform.position, -0.5f * GetCameraWidth());
	}
	
	float GetCameraWidth()
	{
		// orthographicSize is half the view height, so size 5 at aspect 1.6 gives width 16.
		float height = 2.0f * usedCamera.orthographicSize;
		return height * usedCamera.aspect;
	}
}
