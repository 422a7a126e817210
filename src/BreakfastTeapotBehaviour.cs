/*
 * Lets the player drag a teapot onto the coffee cup's trigger and then runs an automatic pour. The
 * teapot is taken out of input and physics, tweened to the cup's pour position, and tilted by its
 * "rotateTeapot" animation. TeaAnimationEnd tweens it back to where the drag ended. While the pour
 * runs, the other breakfast items cannot be dragged. MoveDown and TeaReady restore everything,
 * mark the cup full and record how it was filled. The dragging flag is set by a touch and cleared
 * on release or after a pour, and it decides whether a trigger contact can start a pour.
 */
using UnityEngine;
using System.Collections.Generic;

public class BreakfastTeapotBehaviour : DispatchingMonoBehaviour
{
	private tk2dSprite teapotSprite;
	private tk2dSprite teaWaterSprite;
	/// <summary>
	/// Must be true for a trigger contact to start a pour; leaving a cup trigger sets it back to
	/// true.
	/// </summary>
	private bool canPlayAnimation = true;

	private BreakfastCoffeeCupBehaviour coffeeCup;
	private BreakfastCupTrigger cupTrigger;

	private BreakfastMilkBoxBehaviour milkBox;
	private BreakfastBowlBehaviour bowl;
	private BreakfastMuesliBehaviour muesliBox;
	/// <summary>
	/// Every food slot found at start; the teapot registers as their event listener and switches
	/// their drag off and on together with the other items.
	/// </summary>
	private List<BreakfastPutFoodOnSlot> food;

	/// <summary>
	/// True between a touch and its release. MoveDown also clears it, so after a pour the teapot
	/// must be touched again before another contact can start a pour.
	/// </summary>
	private bool dragging;
	private bool touchTeapotCup;
	private PhysicDrag drag;

	/// <summary>
	/// Captured when the pour starts so TeaAnimationEnd has a position to return to.
	/// </summary>
	private Vector3 teapotOldPosition;

	private AudioSource pickUpItemSound;
	private AudioSource pourTeaSound;

	// Use this for initialization
	void Start ()
	{
		// These child paths must exist under this object; the stream sprite is nested inside the
		// teapot sprite, so it moves and rotates with it.
		teapotSprite = transform.FindChild ("TeapotSprite").GetComponent<tk2dSprite> ();
		teaWaterSprite = transform.FindChild ("TeapotSprite/TeaWaterSprite").GetComponent<tk2dSprite> ();
		cupTrigger = UnityObjectHelper.FindObjectByType<BreakfastCupTrigger> ();
		coffeeCup = UnityObjectHelper.FindObjectByType<BreakfastCoffeeCupBehaviour> ();
		milkBox = UnityObjectHelper.FindObjectByType<BreakfastMilkBoxBehaviour> ();
		bowl = UnityObjectHelper.FindObjectByType<BreakfastBowlBehaviour>();
		muesliBox = UnityObjectHelper.FindObjectByType<BreakfastMuesliBehaviour>();
		food = new List<BreakfastPutFoodOnSlot>(UnityObjectHelper.FindObjectsByTypeAsList<BreakfastPutFoodOnSlot>());
		food.ForEach(item => item.AddEventListener(gameObject));
		drag = GetComponent<PhysicDrag>();

		// Hides the pour stream so none shows until a pour begins.
		Initialize();

		pickUpItemSound = GameObject.Find("PickUpTeapotSound").audio;
		pourTeaSound = GameObject.Find ("PourTeaSound").audio;
	}

	void Update()
	{
	}

	private void Initialize()
	{
		DisableTeaWaterSprite ();
	}

	private void OnTouch(UnityInputDetectorTouch touch)
	{
		dragging = true;
		// Gravity is off while held so the rigidbody does not fall away from the finger; release
		// turns it back on.
		rigidbody.useGravity = false;
		pickUpItemSound.Play ();
	}

	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		dragging = false;
		rigidbody.useGravity = true;
	}

	private void TeaAnimationStart()
    {
		teapotOldPosition = transform.position;

		Vector3 coffeePutTeaPos = coffeeCup.GetPutTeaPos();

		iTweenParams tweenParams = new iTweenParams();
		tweenParams.position = coffeePutTeaPos;
		tweenParams.easeType = iTween.EaseType.linear;
		tweenParams.speed = 1.0f;
		// iTween sends MoveUp to this object when the teapot reaches the cup, which starts the
		// tilt animation.
		tweenParams.onComplete = "MoveUp";
		tweenParams.onCompleteTarget = gameObject;

		// With a speed instead of a time, iTween derives the duration from distance: 2 units at
		// speed 1.0 take 2 seconds.
		iTween.MoveTo (this.gameObject, tweenParams.ToHash ());
	}

	private void TeaAnimationEnd()
	{
		iTweenParams tweenParams = new iTweenParams ();
		tweenParams.position = teapotOldPosition;
		tweenParams.easeType = iTween.EaseType.linear;
		tweenParams.speed = 1.0f;
		// Once the teapot is back in place, MoveDown restores physics and input and finishes the
		// pour.
		tweenParams.onComplete = "MoveDown";
		tweenParams.onCompleteTarget = gameObject;

		iTween.MoveTo(this.gameObject, tweenParams.ToHash ());
	}

	void OnTriggerEnter(Collider other)
	{
		// A pour starts only if the cup is not yet full, the teapot is being dragged and pours are
		// allowed; a cup whose isOnAir is set is also rejected.
		if (!coffeeCup.IsCupFull() && dragging == true && canPlayAnimation == true)
        {
			// The field is overwritten with whatever the contact carries, so for a collider
			// without a cup trigger it is null and no pour starts.
			cupTrigger = other.GetComponent<BreakfastCupTrigger>();

			if (cupTrigger && !coffeeCup.isOnAir)
            {
				touchTeapotCup = true;

				TeaAnimationStart ();
				// The tween is queued first, then the other items, the teapot's drag and its
				// collider are disabled and the body made kinematic, so neither the player,
				// physics nor another trigger moves the teapot during the tween.
				ItemsDragPrevention();
				drag.StopDragging();
				DisableTeapotCollider();
				rigidbody.isKinematic = true;
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		// Only leaving an object that has a cup trigger re-allows pours.
		cupTrigger = other.GetComponent<BreakfastCupTrigger>();

		if(cupTrigger)
        {
			canPlayAnimation = true;
		}
	}

	/// <summary>
	/// Disables dragging on the milk box, cup, muesli box, bowl and every food slot while the pour
	/// runs.
	/// </summary>
	private void ItemsDragPrevention()
	{
		milkBox.DisableMilkBoxDrag();
		coffeeCup.DisablePhysicDrag();
		muesliBox.DisableMuesliDrag();
		bowl.DisableBowlPhysicDrag();
		muesliBox.DisableMuesliDrag();

		food.ForEach(item => item.DisableFoodDrag());
	}

	private void MoveUp()
	{
		animation.Play ("rotateTeapot");
	}

	private void MoveDown()
	{
		// Undoes what OnTriggerEnter locked: collider on, body non-kinematic with gravity, drag
		// flag cleared; TeaReady then updates the cup and releases the other items.
		coffeeCup.EnablePhysicDrag();
		milkBox.EnableMilkBoxCollider();
		EnableTeapotCollider();
		rigidbody.isKinematic = false;

		touchTeapotCup = false;
		rigidbody.useGravity = true;
		dragging = false;

		TeaReady ();
	}

	private void TeaReady()
	{
		// A full cup makes later trigger contacts skip the pour; the other flags record that the
		// contents came from the teapot, not the machine or milk.
		coffeeCup.SetCupFull ();
		coffeeCup.SetOutFromTeapot ();
		coffeeCup.SetNotFromMachine ();
		coffeeCup.SetNotFromMilk ();
		coffeeCup.EnablePhysicDrag();
		milkBox.EnableMilkBoxDrag();
		bowl.EnableBowlPhysicDrag();
		muesliBox.EnableMuesliDrag();
		food.ForEach(item => item.EnableFoodDrag());
		EnableTeapotDrag();
	}

	/// <summary>
	/// Shows the stream sprite and plays the pour sound; StopDropTeatoCup hides the stream again.
	/// </summary>
	private void DropTeatoCup()
	{
		EnableTeaWateSprite ();
		pourTeaSound.Play();
	}

	private void StopDropTeatoCup()
	{
		DisableTeaWaterSprite ();
	}

	/// <summary>
	/// Asks the cup to show its tea and animate it.
	/// </summary>
	private void AddTeaToCup()
	{
		coffeeCup.EnableTeaInsideCup ();
		coffeeCup.AnimateTeaInsideCup ();
	}

	// ================================================================================================================
	// PUBLIC ---------------------------------------------------------------------------------------------------------
	// ================================================================================================================

	public void EnableTeaWateSprite()
	{
		teaWaterSprite.renderer.enabled = true;
	}

	public void DisableTeaWaterSprite()
	{
		teaWaterSprite.renderer.enabled = false;
	}

	public void EnableTeapotCollider()
	{
		collider.enabled = true;
	}

	public void DisableTeapotCollider()
	{
		collider.enabled = false;
	}

	public void EnableTeapotDrag()
	{
		drag.enabled = true;
	}

	public void DisableTeapotDrag()
	{
		drag.enabled = false;
	}
}
