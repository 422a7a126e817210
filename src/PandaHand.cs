/*
 * A hand that carries a game object. Show parents the object under the sprite's Anchor child at an
 * offset, makes the sprite visible, plays a sound and restarts the animation. Take detaches and
 * returns the object and lets the animation continue. OnHandIn and OnHandOver dispatch OnHandedIn
 * and OnHandedOver to listeners. A Show call made before Start only stores the object and offset,
 * and Start replays it.
 */
using UnityEngine;

public class PandaHand : DispatchingMonoBehaviour
{
	private GameObject holdedObject;
	private Transform anchor;
	private Transform sprite;
	private bool initialized;
	private AudioSource handInSound;
	private AudioSource handOverSound;
	private Vector3 offset = Vector3.zero;
	
	void Start ()
	{
		sprite = transform.Find("Sprite");
		anchor = sprite.Find("Anchor");
		handInSound = transform.Find("HandInSound").audio;
		handOverSound = transform.Find("HandOverSound").audio;
		SetVisible(false);
		initialized = true;
		if(holdedObject != null)
		{
			Show(holdedObject, offset);
		}
	}
	
	public void Show(GameObject objectToShow, Vector3 offset)
	{
		this.offset = offset;
		holdedObject = objectToShow;
		if(initialized)
		{
			SetVisible(true);
			holdedObject.transform.parent = anchor;
			holdedObject.transform.localPosition = this.offset;
			PlayHandInSound();
			AnimationHelper.SetToPercentageAndPlay(animation, 0);
		}
	}
	
	/// <summary>
	/// With nothing held, the animation keeps playing; with an object held, it pauses at speed 0
	/// until Take sets the speed back to 1.
	/// </summary>
	private void OnHandIn()
	{
		if(holdedObject == null)
		{
			AnimationHelper.SetPlaySpeed(animation, 1);
		}
		else
		{
			AnimationHelper.SetPlaySpeed(animation, 0);
			DispatchMessage("OnHandedIn", this);
		}
	}
	
	private void OnHandOver()
	{
		DispatchMessage("OnHandedOver", this);
	}
	
	public void Show(GameObject objectToShow)
	{
		Show(objectToShow, Vector3.zero);
	}
	
	public GameObject Take()
	{
		GameObject takenObject = holdedObject;
		// The object is unparented only while it still sits under the anchor; holdedObject is
		// cleared either way, and null is returned if nothing was held.
		if(AssertObjectAttached()) 
		{
			holdedObject.transform.parent = null;
		}
		holdedObject = null;
		PlayHandOverSound();
		AnimationHelper.SetPlaySpeed(animation, 1);
		return takenObject;
	}
	
	private bool AssertObjectAttached()
	{
		bool result = false;
		if(holdedObject != null && holdedObject.transform.parent == anchor)
		{
			result = true;
		}
		return result;
	}
	
	private void SetVisible(bool on)
	{
		sprite.renderer.enabled = on;
	}
	
	private void PlayHandInSound()
	{
		handInSound.PlayOneShot(handInSound.clip);
	}
	
	private void PlayHandOverSound()
	{
		handOverSound.PlayOneShot(handOverSound.clip);
	}
	
	public bool HasObject()
	{
		bool result = false;
		if(holdedObject != null)
		{
			result = true;
		}
		return result;
	}
}
