/*
 * A draggable grocery item that puts itself into its bag and, when released, casts a ray along its
 * forward axis to find a slot. A slot of the same category takes the item. A slot of the wrong
 * category, other than Table, shakes the item and sends it back. Missing any slot returns it to
 * the initial position. Start must run first: it caches components and scene objects, then
 * InitializeGrocery derives the frame and category from id and claims the bag's next position. The
 * touch-point child reports OnTouch and OnTouchRelease, and every door in the scene listens for
 * the attach and detach messages this item dispatches.
 */
using UnityEngine;

public class CategorizeGroceryScript : DispatchingMonoBehaviour {
	/// <summary>
	/// 1-based item number: id-1 selects the sprite frame, and SetCategory maps id to a category.
	/// </summary>
	public int id;
	
	private PhysicDrag drag;
	/// <summary>
	/// Kept as Bottles when id falls outside 1 to 23, because SetCategory then changes nothing.
	/// </summary>
	private CategorizeGroceryCategory category = CategorizeGroceryCategory.Bottles;
	private CategorizeBagScript parentBag;
	private tk2dAnimatedSprite sprite;
	private Transform targetSlot;
	private bool inSlot;
	private AreaSparks areaSparks;
	/// <summary>
	/// initPosition is both the return target and the depth restored on pick-up; moveOutBag is set
	/// only for the first two bag positions and stays zero otherwise.
	/// </summary>
	private Vector3 initPosition, 
		moveOutBag,
		posLeft,
	 	posRight,
		posLeftLeft,
		posRightRight;

	private AudioSource placeSound, pickUpSound,
		wrongMoveSound;
	
	void Start () {
		drag = GetComponent<PhysicDrag>();
		// The parent must carry a CategorizeBagScript, because SetBagPosition and OnTouch both
		// rely on it.
		parentBag = transform.parent.GetComponent<CategorizeBagScript>();
		sprite = GetComponentInChildren<tk2dAnimatedSprite>();
		areaSparks = transform.FindChild("AreaSparks").GetComponent<AreaSparks>();
		areaSparks.AddEventListener(gameObject);
		// Needs a scene object named InitialPosition; its position is the return point and its z
		// is the pick-up depth.
		initPosition = GameObject.Find("InitialPosition").transform.position;

		// Must follow the lookups above, since it uses sprite and parentBag.
		InitializeGrocery();

		// Each door is registered as a listener, so it receives OnAttachedToSlot and
		// OnDetachedToSlot.
		var doors = UnityObjectHelper.FindObjectsByTypeAsList<CategorizeDoorScript>();
		doors.ForEach((CategorizeDoorScript door) => {
			AddEventListener(door.gameObject);
		});

		placeSound = GameObject.Find("PlaceSound").audio;
		pickUpSound = GameObject.Find("PickUpSound").audio;
		wrongMoveSound = GameObject.Find("WrongMoveSound").audio;
	}
	
	private void InitializeGrocery() {
		// For example, id 7 shows frame 6.
		SetFrame(id- 1);
		SetCategory(id);
		SetBagPosition();
		SetCollider();
		// SetPutpoint reads the collider size, so it must run after SetCollider.
		SetPutpoint();
		InitTouchPoint();
	}
	
	private void InitTouchPoint(){
		// The touch point is optional here, but LockItem looks it up without a null check.
		Transform TouchPoint = transform.FindChild("TouchPoint");		
		if(TouchPoint!= null){
			TouchPoint.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
		}
	}
	
	void OnTouchRelease(){
		// The ray runs along the item's own forward axis, not a fixed world axis.
		Vector3 dwn = transform.TransformDirection (Vector3.forward);

		RaycastHit dwnhit;
		if (Physics.Raycast(transform.position, dwn, out dwnhit)) {
			if(dwnhit.transform.GetComponent<CategorizeSlotScript>()){
				CategorizeSlotScript slot = dwnhit.transform.GetComponent<CategorizeSlotScript>();

				// Same category: the item is parented to the slot, frozen out of physics, locked
				// against further touches and tweened into place, and then listeners are told
				// which category filled.
				if( slot.category.Equals(category)){
					targetSlot = dwnhit.transform;
	                transform.parent = targetSlot;
	                rigidbody.useGravity = false;
	                rigidbody.isKinematic = true;
	                LockItem();
	                SetSlotPosition();
                	DispatchMessage("OnAttachedToSlot", category);
				} else {
					// A Table slot does nothing, so the item stays under the gravity and
					// non-kinematic physics set in OnTouch.
					if(slot.category.Equals(CategorizeGroceryCategory.Table)){
					} else { 
						ShakeItem();
						// Any other wrong slot plays the wrong-move feedback and makes the animal
						// shake its head.
						UnityObjectHelper.FindObjectByType<CategorizeAnimalScript>().ShowShakeHead();
					}
				}                
			} else {
				MoveToInitPosition();
			}
		} else {
			MoveToInitPosition();
		}
	}

	/// <summary>
	/// Uses RaycastAll so that a matching slot is found even when other colliders lie in front of
	/// it along the ray; the result is true if any hit is a slot of this item's category.
	/// </summary>
	private bool CheckRayCast(Vector3 pos) {
		bool ret = false;
		Vector3 dwn = transform.TransformDirection (Vector3.forward);

		var result = Physics.RaycastAll(pos, dwn);
		foreach(RaycastHit dwnhit in result){
			if(dwnhit.transform != null){
				if(dwnhit.transform.GetComponent<CategorizeSlotScript>()){
					CategorizeSlotScript slot = dwnhit.transform.GetComponent<CategorizeSlotScript>();
					if(slot.category.Equals(category)){
						ret = true;
					}
				}
            }
		}
		
		return ret;
	}

	/// <summary>
	/// Builds probe points at a quarter and half of the sprite width to each side, keeping y and z.
	/// </summary>
	private void UpdateRayPositions() {
		var size = sprite.GetBounds().size;
		posLeft = new Vector3(transform.position.x - size.x/4, transform.position.y, transform.position.z);
		posRight = new Vector3(transform.position.x + size.x/4, transform.position.y, transform.position.z);

		posLeftLeft = new Vector3(transform.position.x - size.x/2, transform.position.y, transform.position.z);
		posRightRight = new Vector3(transform.position.x + size.x/2, transform.position.y, transform.position.z);
	}
	
	/// <summary>
	/// Shifts x so the item lies inside the slot. With a width of 0.8: a miss at right-quarter
	/// gives -0.4; a hit there but a miss at the right edge gives -0.2; the left side then gives
	/// +0.4 or +0.2; if all four probes hit, the result is 0. The right side is tested first, so it
	/// wins when both sides overhang.
	/// </summary>
	private float SlotPositionAdjustment() {
		float ret = 0f;
		var size = sprite.GetBounds().size;
		UpdateRayPositions();
		if(!CheckRayCast(posRight)) {
            ret = -size.x/2;
        } else if(CheckRayCast(posRight) && !CheckRayCast(posRightRight)) {
            ret = -size.x/4;
        } else if(!CheckRayCast(posLeft)) {
            ret = size.x/2;
        } else if(CheckRayCast(posLeft) && !CheckRayCast(posLeftLeft)) {
            ret = size.x/4;
        }
		return ret;
	}
	
	/// <summary>
	/// Picking up returns the item to physics under the bag and moves it to the initial depth.
	/// </summary>
	void OnTouch(){
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		transform.parent = parentBag.transform;
		transform.position = new Vector3(transform.position.x, transform.position.y, initPosition.z);

		if(!pickUpSound.isPlaying) {
			pickUpSound.Play();
		}

		// Stops any running return or slot tween so that it does not keep moving the item during
		// the drag.
		if(GetComponent<iTween>()) {
			iTween.Stop(gameObject);
		}
		
		// The detach message carries id, whereas the attach message carries the category.
		DispatchMessage("OnDetachedToSlot", id);
	}
	
	/// <summary>
	/// Opens every door hit along the forward ray while the item is dragged.
	/// </summary>
	void OnDrag() {
		Vector3 dwn = transform.TransformDirection (Vector3.forward);
		var result = Physics.RaycastAll(transform.position, dwn);
		foreach(RaycastHit dwnhit in result){
			if(dwnhit.transform != null){
				if(dwnhit.transform.GetComponent<CategorizeDoorScript>()){
					CategorizeDoorScript door = dwnhit.transform.GetComponent<CategorizeDoorScript>();
					door.OpenDoor();
				}
            }
		}
	}
	
	/// <summary>
	/// Play, SetFrame, Stop leaves a single static frame showing.
	/// </summary>
	private void SetFrame(int frame) {
		sprite.Play();
		sprite.SetFrame(frame);
		sprite.Stop();
	}
	
	/// <summary>
	/// Ranges: 1 to 5 FruitVeggies, 6 to 11 Fridge, 12 to 15 Cleaning, 16 to 19 Bottles, 20 to 23
	/// Dark; for example, id 14 gives Cleaning.
	/// </summary>
	private void SetCategory(int id) {
		if(id >= 1 && id <= 5) {
			category = CategorizeGroceryCategory.FruitVeggies;
		} else if(id >= 6 && id <= 11) {
			category = CategorizeGroceryCategory.Fridge;
		} else if(id >= 12 && id <= 15) {
			category = CategorizeGroceryCategory.Cleaning;
		} else if(id >= 16 && id <= 19) {
			category = CategorizeGroceryCategory.Bottles;
		} else if(id >= 20 && id <= 23) {
			category = CategorizeGroceryCategory.Dark;
		}
	}
	
	private void SetCollider()
	{
		// Assumes the item's collider is a BoxCollider.
		BoxCollider boxCollider = (BoxCollider)collider;
		var sprite = transform.GetComponentInChildren<tk2dSprite>();
		var spriteSize = sprite.GetBounds().size;
		// Fits x and y to the sprite and keeps the collider's current depth.
		boxCollider.size = new Vector3(spriteSize.x, spriteSize.y, collider.bounds.size.z);
	}
	
	private void SetPutpoint()
	{
		BoxCollider boxCollider = (BoxCollider)collider;
		Transform putpoint = transform.FindChild("PutPoint");
		// Puts the PutPoint at the collider's bottom edge; for example, a height of 0.6 gives a
		// local y of -0.3.
		putpoint.transform.localPosition = new Vector3(0, -boxCollider.size.y/2, 0);
	}
	
	private void SetBagPosition() {
		// posIndicator is shared by all items in the bag, so each item takes the next position in
		// the order Start runs. Values above 3 leave the position unchanged but still increment.
		switch(parentBag.posIndicator) {
		case 0:
			transform.position = parentBag.posItem1.position;
			moveOutBag = new Vector3(-0.3f, 0, 0);
			break;
		case 1:
			transform.position = parentBag.posItem2.position;
			moveOutBag = new Vector3(0.3f, 0, 0);
			break;
		case 2:
			transform.position = parentBag.posItem3.position;
			break;
		case 3:
			transform.position = parentBag.posItem4.position;
			break;
		}

		parentBag.posIndicator++;
	}
	
	private void SetSlotPosition() {
		// Subtracting the negative put-point y raises the item so that its bottom meets the slot;
		// for example, slot y 1.0 and put-point -0.3 give 1.3.
		Transform putpoint = transform.FindChild("PutPoint");
		float yPos = targetSlot.position.y;
		if(putpoint != null) {
			yPos -= putpoint.localPosition.y;
		}

		if(!placeSound.isPlaying) {
			placeSound.Play();
		}

		// A random depth of 0.2 to 0.5 in front of the slot gives items placed in the same slot
		// different z values.
		float random = Random.Range(.2f, .5f);
		Vector3 finalPos = new Vector3(transform.position.x + SlotPositionAdjustment(), yPos, targetSlot.position.z - random);
		iTween.MoveTo(gameObject, finalPos, 1f);
	}

	private void MoveToInitPosition() {
		iTween.MoveTo(gameObject, initPosition, 1f);
	}
	
	private void DisableKinematic() {
		rigidbody.isKinematic = false;
	}
	
	private void MoveOutBag() {
		iTweenParams itParams = new iTweenParams();
		itParams.position = moveOutBag;
		itParams.speed = 1;
		itParams.onComplete = "EnableDrag";
		itParams.onCompleteTarget = gameObject;
		iTween.MoveBy(gameObject, moveOutBag, 1f);

		SetDragCamera();
		drag.enabled = true;
	}

	private void ShakeItem() {
		if(!wrongMoveSound.isPlaying) {
			wrongMoveSound.Play();
		}

		// A short 0.2 s shake of 0.02 units, after which onComplete calls MoveToInitPosition.
		iTweenParams itParams = new iTweenParams();
		itParams.amount = new Vector3(0.02f, 0.02f, 0.02f);
		itParams.time = 0.2f;
		itParams.onComplete = "MoveToInitPosition";
		itParams.onCompleteTarget = gameObject;
		iTween.ShakePosition(gameObject, itParams.ToHash());
	}
	
	private void LockItem() {
		// Disabling both colliders keeps a placed item from being picked up again; TouchPoint must
		// exist at this point.
		collider.enabled = false;
		transform.FindChild("TouchPoint").GetComponent<SphereCollider>().enabled = false;
		areaSparks.StartSparks();
	}
	
	private void EnableDrag() {
		drag.enabled = true;
	}

	private void SetDragCamera() {
		// Dragging uses the camera assigned on Game6Step1.
		var step1 = UnityObjectHelper.FindObjectByType<Game6Step1>();
		drag.overrideCamera = step1.mainCamera;
	}
}
