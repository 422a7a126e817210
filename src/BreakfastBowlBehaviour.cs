/*
 * Drives the breakfast bowl: the player picks it up, drags it, drops it into a slot, gets muesli
 * and milk into it, and drags it to the animal's mouth to feed it. Start registers the bowl as a
 * listener on the muesli and milk box, then resets it to an empty, milk-free bowl sitting in its
 * slot. Touch and drag handlers switch the rigidbody between kinematic and physics-driven.
 * Raycasts along +z find a door shelf to open, a slot to snap into, or the mouth to feed.
 * isBowlFull and isMilkInBowl gate the next step: milk needs muesli, and feeding needs both.
 */
using UnityEngine;

public class BreakfastBowlBehaviour : DispatchingMonoBehaviour
{
	private BreakfastAnimalBehaviour animal;
	private BreakfastMuesliBehaviour muesli;
	private BreakfastMilkBoxBehaviour milkBox;
	private BreakfastDoorShelfBehaviour doorShelf;
	private tk2dSprite emptyBowl;
	private tk2dSprite muesliSprite;
	private tk2dSprite bowlWithMilk;
	private tk2dAnimatedSprite sugarSplashAnimation;
	private Transform putMuesliPoint;
	private Transform bottomPoint;
	private Transform pointBringFoodForward;
	
	private bool dragBowl;
	private bool isBowlFull;
	private bool isMilkInBowl;
	private bool inSlot;
	private bool isBowl;
	private PhysicDrag physicDrag;
	private AudioSource pickUpItemSound, sugarSplashSound;

	public bool isOnAir
	{
		get;
		set;
	}
	// Use this for initialization
	void Start ()
	{
		animal = GetAnimal ();
		emptyBowl = transform.FindChild ("EmptyBowlSprite").GetComponent<tk2dSprite> ();
		muesliSprite = transform.FindChild ("FullBowlSprite").GetComponent<tk2dSprite> ();
		bowlWithMilk = transform.FindChild("BowlWithMilk").GetComponent<tk2dSprite>();
		// Hides the milk sprite by fading its alpha to 0, so EnableBowlWithMilkRenderer can later
		// fade it in from transparent.
		iTween.ColorTo (bowlWithMilk.gameObject, new Color(1f,1f,1f,0f), 0.2f);
		sugarSplashAnimation = transform.FindChild ("BowlMilkSplashAnimation").GetComponent<tk2dAnimatedSprite> ();
		muesli = UnityObjectHelper.FindObjectByType<BreakfastMuesliBehaviour> ();
		// Registers this object as a listener so the muesli and milk box can dispatch messages to
		// the bowl.
		muesli.AddEventListener (gameObject);
		milkBox = UnityObjectHelper.FindObjectByType<BreakfastMilkBoxBehaviour> ();
		milkBox.AddEventListener (gameObject);
		doorShelf = UnityObjectHelper.FindObjectByType<BreakfastDoorShelfBehaviour>();
		putMuesliPoint = transform.Find("PutMuesliPoint");
		bottomPoint = transform.FindChild ("BottomPoint");

		physicDrag = GetComponent<PhysicDrag>();

		Initialize ();
		InitiateTouchPoint ();

		// Keeps the bowl still in its slot until a drag makes it physics-driven.
		rigidbody.isKinematic = true;
		// Collapses the muesli sprite to zero scale; AddMuesliToBowl grows it from here to full
		// size.
		muesliSprite.transform.localScale = Vector3.zero;

		pickUpItemSound = GameObject.Find("PickUpBowlSound").audio;
		sugarSplashSound = GameObject.Find("BowlSugarSplash").audio;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void LateUpdate()
	{
		RaycastHit hit;
		// Runs only while the bowl is dragged outside a slot. Every frame, any door shelf straight
		// behind the bowl along +z is told to open.
		if (inSlot == false && physicDrag.IsDragging())
		{
			if (Physics.Raycast (gameObject.transform.position, Vector3.forward, out hit))
			{
				if(hit.transform != null && hit.transform.GetComponent<BreakfastDoorShelfBehaviour>())
				{
					BreakfastDoorShelfBehaviour doorShelf = hit.transform.GetComponent<BreakfastDoorShelfBehaviour>();
					doorShelf.OpenDoor();
				}
			}
		}
	}

	private BreakfastAnimalBehaviour GetAnimal ()
	{
		return UnityObjectHelper.FindObjectByType<BreakfastAnimalBehaviour> ();
	}

	void Initialize ()
	{
		SetBowlEmpty ();
		SetNotMilkInBowl ();
		DisableFullBowlRenderer ();
		DisableBowlWithMilkRenderer ();
		EnableEmptyBowlRenderer ();
		StopSugarSplashAnimation ();
		// Sets the bowl as in its slot, so LateUpdate skips the door check until a drag clears
		// inSlot.
		SetBowlInSlot ();

	}

	void InitiateTouchPoint ()
	{
		Transform touchPoint = transform.FindChild ("TouchPoint");
		if (touchPoint != null) {
			touchPoint.GetComponent<UnityInputDetectorBehaviour> ().addExternalListener (gameObject);
		}
	}

	private void OnTouch (UnityInputDetectorTouch touch)
	{
		dragBowl = true;
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
		// Moves the picked-up bowl to the z of PointBringFoodForward, so it sits in front of other
		// objects while held.
		GetBringFoodPointForward ();
		pickUpItemSound.Play();
	}

	private void OnTouchRelease (UnityInputDetectorTouch touch)
	{
		RaycastHit hit;
		// Casts from the bowl's bottom point along +z. A slot under it takes the bowl and freezes
		// it. If the ray hits something that is not a slot, nothing changes. Only when the ray
		// hits nothing does gravity come back on, so the bowl falls.
		if (Physics.Raycast (bottomPoint.transform.position, Vector3.forward, out hit))
		{
			if (hit.transform != null && hit.transform.GetComponent<BreakfastSlotBehaviour>())
			{
				BreakfastSlotBehaviour slot = hit.transform.GetComponent<BreakfastSlotBehaviour>();
				slot.AttachBowlToSlot(gameObject);
				rigidbody.useGravity = false;
				rigidbody.isKinematic = true;
				inSlot = true;
			}
		}
		else
		{
			dragBowl = false;
			rigidbody.useGravity = true;
		}
	}

	private void OnDrag ()
	{
		// Feeding is checked only once muesli is in. Each mouth hit either feeds the animal, if
		// milk is in and no "Eat" animation is playing, or sends ShowShakeHead when there is no
		// milk.
		if (isBowlFull) {

			foreach (RaycastHit hit in Physics.RaycastAll(transform.position, Vector3.forward)) {
			
				BreakfastAnimalMouth animalMouth = hit.transform.GetComponent<BreakfastAnimalMouth> ();
	
				if (hit.transform != null && animalMouth != null) {
					if (isMilkInBowl) {

						if(animal == null)
						{
							animal = GetAnimal();
						}

						if(animal.GetComponentInChildren<HouseAnimal>().IsPlayingAnimation("Eat") == false)
						{
							animalMouth.EatItems (this);
							// Clears both muesli and milk, so the same bowl can't feed twice
							// without being refilled.
							SetBowlEmpty();
							DispatchMessage("OnOneActionFinish",null);
						}

					} else {

						DispatchMessage("ShowShakeHead",null);
					}
				}
			}
		}

		// Whether or not anything was eaten, dragging hands the bowl to physics and takes it out
		// of its slot. That turns on the door check in LateUpdate.
		dragBowl = true;
		rigidbody.isKinematic = false;
		inSlot = false;
	}

	void OnDragEnd ()
	{
		rigidbody.useGravity = true;
	}

	void OnTriggerEnter (Collider other)
	{
		milkBox = UnityObjectHelper.FindObjectByType<BreakfastMilkBoxBehaviour>();
		// Pouring starts only when the bowl already has muesli, has no milk yet, and the milk box
		// is being dragged and may animate. The collider that entered must also be the milk box
		// itself, and isOnAir, which is set from outside, must be false.
		if (IsBowlFull () && milkBox.Dragging() && milkBox.CanPlayAnimation() && !isMilkInBowl) {

			milkBox = other.GetComponent<BreakfastMilkBoxBehaviour>();

			if(milkBox != null && !isOnAir)
			{
				AnimationMilkStart();
				milkBox.EnableDragPrevention();
				SetMilkInBowl();
				// isBowl is left true until IsNotBowl is called.
				isBowl = true;
			}
		}

	}

	void OnTriggerExit (Collider other)
	{
		milkBox = other.GetComponent<BreakfastMilkBoxBehaviour>();
		
		if(milkBox != null)
		{	
			// Lets the milk box animate again once it leaves the bowl's trigger, so a later entry
			// can start pouring.
			milkBox.SetPlayAnimation();
		}
	}

	void AnimationMilkStart ()
	{
		// Called on the milk box before its tween starts.
		milkBox.GetMilkoldPosition ();
		Vector3 milkPoint = GetMuesliPoint();

		iTweenParams iTP = new iTweenParams();
		iTP.position = milkPoint;
		iTP.speed = 1f;
		iTP.easeType = iTween.EaseType.linear;
		iTP.onComplete = "MoveUpComplete";
		// The completion callback is sent to the milk box's own object, not to this bowl.
		iTP.onCompleteTarget = milkBox.gameObject;

		// Tweens the milk box linearly at speed 1 to the bowl's PutMuesliPoint.
		iTween.MoveTo (milkBox.gameObject,iTP.ToHash());
	}

	void MoveUpComplete ()
	{
		animation.Play("rotateMilkBox");
	}

	public void FillBowlWithMilk ()
	{
		milkBox.EnableDropMilkWaterRenderer();
		// Fades the milk sprite from its current alpha to opaque over 1.2 s; after Start that
		// means from 0.
		EnableBowlWithMilkRenderer();
		SetMilkInBowl();
	}

	public void StopFillBowlWithMilk ()
	{
		milkBox.DisableDropMilkWaterRenderer();
		DisableFullBowlRenderer();
		SetMilkInBowl();
	}

	void AddMuesliToBowl ()
	{
		EnableFullBowlRenderer ();
		iTweenParams iTP = new iTweenParams ();
		iTP.time = 0.40f;
		iTP.scale = Vector3.one;
		// Grows the muesli sprite from zero to unit scale over 0.4 s, then marks the bowl full so
		// milk can be poured.
		iTween.ScaleTo (muesliSprite.gameObject, iTP.ToHash ());
		SetBowlFull ();
	}

	void GetBringFoodPointForward ()
	{
		pointBringFoodForward = UnityObjectHelper.FindObjectByType<Game3Step1>().transform.Find("PointBringFoodForward");
		
		float defPosZ = pointBringFoodForward.transform.position.z;
		// Only z changes; x and y stay where the touch is.
		transform.position = new Vector3(transform.position.x,transform.position.y, defPosZ);
	}

	private Transform GetBottomPointTransform ()
	{
		// Finds the child lazily, in case Start has not run yet.
		if (bottomPoint == null) {
						bottomPoint = transform.FindChild ("BottomPoint");
				}
		return bottomPoint;
	}

	public Vector3 GetBottomPoint ()
	{

		Vector3 bottomPointPos = Vector3.zero;

		Transform bottomPointTransform = GetBottomPointTransform ();

		if (bottomPointTransform != null) {

						// Returns the local position, relative to the bowl, not world space. It is
						// Vector3.zero if the child is missing.
						bottomPointPos = bottomPoint.localPosition;
				}
		return bottomPointPos;
	}

	public bool IsBowlFull ()
	{
		return isBowlFull;
	}

	public void SetBowlFull ()
	{
		isBowlFull = true;
	}

	public void SetBowlEmpty ()
	{
		isBowlFull = false;
		SetNotMilkInBowl ();
		// Shrinks the muesli sprite back to zero. The empty-bowl renderer is left as it was.
		muesliSprite.transform.localScale = Vector3.zero;
		DisableBowlWithMilkRenderer ();
	}

	public bool InSlot ()
	{
		return inSlot;
	}

	public void SetBowlInSlot ()
	{
		inSlot = true;
	}

	public void BowlNotInSlot ()
	{
		inSlot = false;
	}

	public bool IsMilkInBowl ()
	{
		return isMilkInBowl;
	}

	public void SetNotMilkInBowl ()
	{
		isMilkInBowl = false;
	}

	public void SetMilkInBowl ()
	{
		isMilkInBowl = true;
	}

	public bool IsBowl ()
	{
		return isBowl;
	}

	public void IsNotBowl ()
	{
		isBowl = false;
	}

	public void PlaySugarAnimation ()
	{
		// A splash plays only when there is milk. The completion delegate hides the sprite once
		// the clip ends.
		if (isMilkInBowl) {
			PlaySugarSplashAnimation();
			sugarSplashSound.Play();
			sugarSplashAnimation.animationCompleteDelegate = EndSugarSplashAnimation;
		}
	}

	private void EndSugarSplashAnimation(tk2dAnimatedSprite sprite,int clipId)
	{
		StopSugarSplashAnimation();
	}

	public void PlaySugarSplashAnimation ()
	{
		sugarSplashAnimation.renderer.enabled = true;
		sugarSplashAnimation.Play ();
	}

	public void StopSugarSplashAnimation ()
	{
		sugarSplashAnimation.renderer.enabled = false;
	}

	public void EnableBowlWithMilkRenderer ()
	{
		iTween.ColorTo (bowlWithMilk.gameObject, new Color (1f, 1f, 1f, 1f), 1.2f);
		bowlWithMilk.renderer.enabled = true;
	}

	public void DisableBowlWithMilkRenderer ()
	{
		iTween.ColorTo(bowlWithMilk.gameObject, new Color(1f,1f,1f,0f),1.2f);
		// The renderer turns off at once, so the 1.2 s fade to alpha 0 isn't visible; it only
		// leaves alpha at 0 for the next fade-in.
		bowlWithMilk.renderer.enabled = false;
	}
	
	public void EnableFullBowlRenderer ()
	{
		muesliSprite.renderer.enabled = true;
	}

	public void DisableFullBowlRenderer ()
	{
		muesliSprite.renderer.enabled = false;
	}

	public void EnableEmptyBowlRenderer ()
	{
		emptyBowl.renderer.enabled = true;
	}

	public void DisableEmptyBowlRenderer ()
	{
		emptyBowl.renderer.enabled = false;
	}

	public Vector3 GetMuesliPoint ()
	{
		return putMuesliPoint.position;
	}

	public void EnableBowlPhysicDrag ()
	{
		physicDrag.enabled = true;
	}

	public void DisableBowlPhysicDrag ()
	{
		physicDrag.enabled = false;
	}
}
