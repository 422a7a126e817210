/*
 * Runs a toaster. An untoasted slice dragged into its trigger is tweened to the slot, then slid
 * down into it while the button sinks, and is marked toasted as the smoke starts. Four seconds
 * after the contact, Complete pops it up to a ready position with the toasted sprite shown and
 * dragging restored. The steps are chained by iTween onComplete callbacks and one timed Invoke,
 * all working on the breadSlice field as the current slice. The state field moves to Toasting once
 * the slice reports InToaster and back to WaitBread after the pop-up.
 */
using UnityEngine;

public class BreakfastToastMachineBehaviour : DispatchingMonoBehaviour
{
	/// <summary>
	/// The state field starts at WaitBread because an enum field defaults to its first member.
	/// </summary>
	private enum ToasterState
	{
		WaitBread,
		Toasting,
		Complete,
	}
	
	private BreakfastToastMachineButtonBehaviour toastButton;
	private BreakfastBreadSliceBehaviour breadSlice;
	private ToasterState state;

	private Transform putBreadPoint;
	private Transform finalBreadPoint;
	private Transform breadReadyPos;
	
	private bool touchMachineTrigger;

	private ParticleSystem smokeEffect;

	private AudioSource breadInToasterSound;
	private AudioSource breadToastingSound;
	private AudioSource breadToastPopsUpSound;

	// Use this for initialization
	void Start ()
    {
		toastButton = GetComponentInChildren<BreakfastToastMachineButtonBehaviour> ();
		toastButton.AddEventListener (gameObject);
		breadSlice = UnityObjectHelper.FindObjectByType<BreakfastBreadSliceBehaviour> ();

		putBreadPoint = transform.Find("PutBreadPoint");
		finalBreadPoint = transform.Find("FinalBreadPoint");
		breadReadyPos = transform.Find("BreadReadyPosition");

		smokeEffect = transform.FindChild ("Smoke").GetComponent<ParticleSystem>();
		DisableSmokeEffect ();

		breadInToasterSound = GameObject.Find("BreadInToasterSound").audio;
		breadToastingSound = GameObject.Find("BreadToastingSound").audio;
		breadToastPopsUpSound = GameObject.Find("BreadPopsUpSound").audio;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Here the state changes only from WaitBread to Toasting, when the current slice reports
		// it is in the toaster; Toasting waits for BreadSlicePosZ to reset it.
		if(breadSlice!=null)
        {
			switch (state)
            {
			case ToasterState.WaitBread:
				if(breadSlice.InToaster)
                {
					state = ToasterState.Toasting;
				}
				break;
			case ToasterState.Toasting:
				break;
			case ToasterState.Complete:
				break;
			}
		}
	}

	private void Toasting()
	{
		// Called when the slice reaches the slot. Setting InToaster lets Update switch state, and
		// the toasting sound starts one second later.
		breadSlice.InToaster = true;
		MoveBreadDown ();
		toastButton.MoveButtonDown ();
		breadToastingSound.PlayDelayed(1.0f);
	}

	private void Complete()
	{
		// Acts only if EnableSmokeEffect has already marked the slice toasted; if the slide down
		// has not finished within the four seconds, this single call does nothing and the slice
		// stays in.
		if (breadSlice.IsToasted ())
        {
			toastButton.MoveButtonToStartPosition ();
			MoveBreadToReadyPos();
			breadSlice.EnablePhysicDragBread();
			breadSlice.EnableReadyBreadRenderer();
			breadSlice.DisableNormalBreadRenderer();
			DisableSmokeEffect ();
			breadSlice.EnableBreadCollider();
		}
	}

	private void MoveBreadToPosition()
	{
		Vector3 breadPutPointPos = GetPutBreadPoint ();

		iTweenParams tweenParams = new iTweenParams();
		tweenParams.position = breadPutPointPos;
		tweenParams.speed = 1.0f;
		tweenParams.easeType = iTween.EaseType.linear;
		// When the slice arrives at the slot, iTween calls Toasting on this object.
		tweenParams.onComplete = "Toasting";
		tweenParams.onCompleteTarget = gameObject;
		iTween.MoveTo (breadSlice.gameObject, tweenParams.ToHash());
	}

	private void MoveBreadDown()
	{
		Vector3 breadFinalPos = GetFinalBreadPos ();
		// Kinematic so gravity and collisions do not fight the tween.
		breadSlice.EnableIsKinematic ();

		iTweenParams tweenParams = new iTweenParams();
		tweenParams.position = breadFinalPos;
		// Slower than the approach: a 0.6 unit drop at speed 0.4 takes 1.5 seconds.
		tweenParams.speed = 0.4f;
		tweenParams.easeType = iTween.EaseType.linear;
		// The slice counts as toasted as soon as it reaches the bottom, through EnableSmokeEffect.
		tweenParams.onComplete = "EnableSmokeEffect";
		tweenParams.onCompleteTarget = gameObject;
		iTween.MoveTo (breadSlice.gameObject, tweenParams.ToHash());

		breadInToasterSound.Play();
	}

	private void MoveBreadToReadyPos()
	{
		if (breadSlice.IsToasted ())
        {
			Vector3 breadReadyPos = GetBreadToReadyPos ();

			iTweenParams tweenParams = new iTweenParams();
			tweenParams.position = breadReadyPos;
			tweenParams.speed = 0.3f;
			// easeOutBack overshoots the target and settles back, giving the pop-up motion.
			tweenParams.easeType = iTween.EaseType.easeOutBack;
			tweenParams.onComplete = "BreadSlicePosZ";
			tweenParams.onCompleteTarget = gameObject;
			// The slice is passed to BreadSlicePosZ, which uses the callback only to reset the
			// state for the next slice.
			tweenParams.onCompleteParams = breadSlice;
			iTween.MoveTo (breadSlice.gameObject, tweenParams.ToHash ());

			breadToastPopsUpSound.Play();
			// The button stays unpressable until a slice leaves the trigger; OnTriggerExit turns
			// it back on.
			toastButton.DisableButtonCollider();
		}
	}

	private void BreadSlicePosZ(BreakfastBreadSliceBehaviour breadSlice)
	{
		state = ToasterState.WaitBread;
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Non-bread colliders are ignored, and a toasted slice is not taken back in.
		BreakfastBreadSliceBehaviour newBreadSlice = other.transform.GetComponent<BreakfastBreadSliceBehaviour> ();

		if (newBreadSlice == null)
			return;

		if (!newBreadSlice.IsToasted ()) {
			// The slice becomes current even if it is not being dragged, so later calls act on it.
			breadSlice = newBreadSlice;

			if (newBreadSlice.DraggingBread () == true && newBreadSlice.CanPlayAnimationBread () == true) {
				newBreadSlice.SetDraggingBreadFalse ();
				touchMachineTrigger = true;
				newBreadSlice.DisableBreadCollider ();
				MoveBreadToPosition ();
				newBreadSlice.DisablePhysicDragBread ();
				newBreadSlice.NotToasted ();
				// The finish is timed from this contact, not from when the tweens end.
				Invoke ("Complete", 4.0f);
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		// Any bread leaving the trigger resets the stored current slice: its animation is allowed
		// again, InToaster is cleared, the button is re-enabled, and a toasted slice is brought
		// forward.
		BreakfastBreadSliceBehaviour breadSlice = other.GetComponent<BreakfastBreadSliceBehaviour> ();
		
		if (breadSlice) {
			if(this.breadSlice!=null)
            {
				this.breadSlice.SetCanPlayAnimationBreadTrue ();
				this.breadSlice.InToaster = false;
				toastButton.EnableButtonCollider ();
				if (this.breadSlice.IsToasted ())
                {
					this.breadSlice.GetBringSliceForward ();
				}
			}
		}
	}

	private void EnableSmokeEffect()
	{
		smokeEffect.Play();
		// This is the flag Complete checks before popping the slice out.
		breadSlice.SetIsToasted();
	}

	private void DisableSmokeEffect()
	{
		smokeEffect.Stop();
	}

	public Vector3 GetPutBreadPoint()
	{
		return putBreadPoint.position;
	}

	private Vector3 GetFinalBreadPos()
	{
		return finalBreadPoint.position;
	}

	public Vector3 GetBreadToReadyPos()
	{
		return breadReadyPos.position;
	}
}
