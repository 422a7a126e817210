/*
 * Toggles a cabinet door on each click. A closed door rotates open about its local y over three
 * seconds, and an open one rotates back to zero, with a sound for each.
 */
using UnityEngine;

public class BreakfastDoorShelfBehaviour : DispatchingMonoBehaviour 
{
	private bool isVertical;
	private bool doorClosed = true;
	/// <summary>
	/// A value of 1 or -1 sets the sign of the horizontal opening angle in Start; any other value
	/// keeps 150.
	/// </summary>
	public int direction = 1;
	private float openDoorTime = 3f;

	private float rotateAngleHorizontal = 150;
	private float rotateAngleVertical = -90;

	private AudioSource openDoorSound;
	private AudioSource closeDoorSound;

	// Use this for initialization
	void Start () 
	{
		if (direction == 1) {
			rotateAngleHorizontal = 150f;
		} else if (direction == -1) {
			rotateAngleHorizontal = -150f;
		}
		openDoorSound = GameObject.Find ("OpenDoorSound").audio;
		closeDoorSound = GameObject.Find ("CloseDoorSound").audio;
	}
	
	// Update is called once per frame
	void Update () 	{} 

	void OnMouseDown(){
		if (doorClosed) {
			OpenDoor();
		} else if (!doorClosed){
			CloseDoor ();
		}
	}

	public void OpenDoor(){
		if (doorClosed) {
			float localScaleX = transform.localScale.x;
			// A mirrored door (negative x scale) flips the angle. For example, direction -1 with x
			// scale -1 gives -1 × -150 = 150°.
			float facingDirection = Mathf.Sign (localScaleX);
			float rotateAngle = GetRotationAngle();
			iTween.RotateTo (gameObject, iTween.Hash ("rotation", new Vector3 (0, facingDirection * rotateAngle, 0), 
			                                          "islocal", true,
			                                          "time", openDoorTime));
			doorClosed = false;
			openDoorSound.Play();
		}
	}

	public void CloseDoor(){
		if (!doorClosed) {
			iTween.RotateTo (gameObject, iTween.Hash ("rotation", new Vector3 (0, 0, 0), 
			                                          "islocal", true,
			                                          "time", openDoorTime));
			doorClosed = true;
		} 
		closeDoorSound.Play();
	}

	/// <summary>
	/// A vertical door opens to -90° regardless of direction; otherwise the door uses the
	/// horizontal angle set in Start.
	/// </summary>
	private float GetRotationAngle(){
		float angle = rotateAngleHorizontal;
		if (isVertical) {
			angle = rotateAngleVertical;
		}
		return angle;
	}
}
