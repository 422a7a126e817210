/*
 * Opens or closes the drawer in two stages. StartPushDrawer stores a callback and arms the door
 * with OnDoorClicked as the door's own callback; when the door is touched, OnDoorClicked plays the
 * matching sound and animation. Start puts an animation event at the end of each clip. Its handler
 * sends the stored callback and clears it.
 */
using UnityEngine;

public class WashingMachineDrawer : MonoBehaviour
{
	public WashingMachineDoor door;

	public AudioSource drawerAudioSource;
	
	public AudioClip openSound;
	public AudioClip closeSound;
	
	private GameObject pushDrawerFinishedCallTarget;
	private string pushDrawerFinishedCallFuncName;
	
	private bool isToOpen;
	
	public void StartPushDrawer(bool toOpen, GameObject finishedCallbackTarget, string funcName)
	{
		isToOpen = toOpen;
		
		pushDrawerFinishedCallTarget = finishedCallbackTarget;
		pushDrawerFinishedCallFuncName = funcName;
		door.StartPushing(toOpen, this.gameObject, "OnDoorClicked");
	}
	
	// adjust door collider, make it concise for anytouch detecting
	public void AjustDoorCollider()
	{
		// The door must carry a BoxCollider, since the cast yields null for any other collider.
		// Size and center are in the collider's local units.
		BoxCollider coll = door.collider as BoxCollider;
		Vector3 size = coll.size;
		size.y = 1.0f;
		coll.size = size;
		Vector3 center = coll.center;
		center.y = 0.18f;
		coll.center = center;
	}
	
	// Use this for initialization
	void Start ()
	{
		// ClampForever keeps the clip on its last frame after it ends.
		animation["close"].wrapMode = WrapMode.ClampForever;
		AnimationEvent closeAnimationFinishedCallback = new AnimationEvent();
		// An event at the clip's length fires when playback reaches the end.
		closeAnimationFinishedCallback.time = animation["close"].clip.length;
		closeAnimationFinishedCallback.functionName = "OnCloseAnimationFinished";
		// AddEvent changes the shared clip, so each Start adds one more event to it; the finish
		// handlers send the callback once per push.
		animation["close"].clip.AddEvent(closeAnimationFinishedCallback);
		
		animation["open"].wrapMode = WrapMode.ClampForever;
		AnimationEvent openAnimationFinishedCallback = new AnimationEvent();
		openAnimationFinishedCallback.time = animation["open"].clip.length;
		openAnimationFinishedCallback.functionName = "OnOpenAnimationFinished";
		animation["open"].clip.AddEvent(openAnimationFinishedCallback);
	}
	
	/// <summary>
	/// WashingMachineDoor sends this message when the armed door is touched; isToOpen from the last
	/// StartPushDrawer picks the clip.
	/// </summary>
	private void OnDoorClicked()
	{
		if (isToOpen)
		{
			PlaySound(openSound);
			animation.Play("open");
		}
		else
		{
			PlaySound(closeSound);
			animation.Play("close");
		}
	}
	
	private void OnOpenAnimationFinished()
	{
		if (pushDrawerFinishedCallTarget != null)
		{
			pushDrawerFinishedCallTarget.SendMessage(pushDrawerFinishedCallFuncName);
			pushDrawerFinishedCallTarget = null;
		}
		Debug.Log("OnOpenAnimationFinished");
	}
	
	private void OnCloseAnimationFinished()
	{
		if (pushDrawerFinishedCallTarget != null)
		{
			pushDrawerFinishedCallTarget.SendMessage(pushDrawerFinishedCallFuncName);
			pushDrawerFinishedCallTarget = null;
		}
		Debug.Log("OnCloseAnimationFinished");
		
	}
	
	private void PlaySound(AudioClip clip)
	{
		drawerAudioSource.PlayOneShot(clip);
	}
}
