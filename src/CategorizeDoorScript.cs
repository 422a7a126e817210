/*
 * Door that opens on click with a rotation tween, closes itself two seconds later, and plays the
 * open and close sounds that match its category. isDoorClosed flips as soon as a tween starts, so
 * a click while the door is moving reverses it. Fridge doors play their close sound when the close
 * tween finishes, and other doors play it as closing starts.
 */
using UnityEngine;

public class CategorizeDoorScript : DispatchingMonoBehaviour
{
	private bool isDoorClosed = true;
	public CategorizeGroceryCategory category;
	public bool mirror;
	private float rotationAngleHorizontal;

	AudioSource openFridgeSound;
	AudioSource closeFridgeSound;

	AudioSource openNormalSound;
	AudioSource closeNormalSound; 

	// Use this for initialization
	void Start ()
	{
		// mirror flips the swing direction. OpenDoor also multiplies by the sign of the x scale,
		// so a mirrored door with a negative x scale turns to +150.
		rotationAngleHorizontal = (mirror) ? -150 : 150;

		// These sound objects are looked up by name in the scene, and Start throws if any one is
		// missing.
		openFridgeSound = GameObject.Find("OpenFridgeDoorSound").audio;
		closeFridgeSound = GameObject.Find("CloseFridgeDoorSound").audio;
		openNormalSound = GameObject.Find ("OpenNormalDoorSound").audio;
		closeNormalSound = GameObject.Find ("CloseNormalDoorSound").audio;
	}

	private void OnMouseDown()
	{
		if(isDoorClosed)
		{
			OpenDoor();
		}
		else
		if(!isDoorClosed)
		{
			CloseDoor();
		}
	}

	public void OpenDoor()
	{
		if(isDoorClosed)
		{
			float scaleX = transform.localScale.x;
			float side = Mathf.Sign(scaleX);
			float angle = rotationAngleHorizontal;

			iTweenParams hash = new iTweenParams();
			hash.rotation = new Vector3(0, side*angle, 0);
			hash.isLocal = true;
			hash.time = 0.7f;
			iTween.RotateTo(gameObject, hash.ToHash());
			isDoorClosed = false;

			// A close still pending from an earlier opening would shut this one early.
			CancelInvoke("CloseDoor");
			Invoke("CloseDoor", 2);
		}

		// The open sound plays even when the door is already open, for example when OpenDoor is
		// called from outside.
		if( category.Equals(CategorizeGroceryCategory.Fridge))
		{
			if(!openFridgeSound.isPlaying)
				openFridgeSound.Play();
		}
		else
		{
			if(!openNormalSound.isPlaying)
				openNormalSound.Play();
		}
	}

	private void CloseDoor()
	{
		if(!isDoorClosed)
		{
			iTweenParams hash = new iTweenParams();
			hash.rotation = new Vector3(0, 0, 0);
			hash.isLocal = true;
			hash.time = 0.7f;

			if(category.Equals(CategorizeGroceryCategory.Fridge))
			{
				hash.onComplete = "PlayCloseDoorSound";
				hash.onCompleteTarget = gameObject;
			}
			else
			{
				if(!closeNormalSound.isPlaying)
					closeNormalSound.Play();
			}

			iTween.RotateTo(gameObject, hash.ToHash());
			isDoorClosed = true;
		}

	}

	void PlayCloseDoorSound()
	{
		if(!closeFridgeSound.isPlaying)
			closeFridgeSound.Play();
	}
}
