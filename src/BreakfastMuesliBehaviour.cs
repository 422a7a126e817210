/*
 * Drives the muesli box: while dragged it opens any door shelf in front of it, on release it snaps
 * onto a shelf slot found under its base, and when dragged into the bowl's trigger it tweens to
 * the bowl, plays the pour rotation and sound, and freezes every other draggable item. MoveDown,
 * reached through the return tween, thaws those items and restores the box's physics. The flags
 * dragMuesli, inSlot and canPlayAnimation decide which of these paths a touch or trigger can take.
 */
using UnityEngine;
using System.Collections.Generic;

public class BreakfastMuesliBehaviour : DispatchingMonoBehaviour {
	
	private BreakfastBowlBehaviour bowl;
	private BreakfastBowlTrigger bowlTrigger;
	private BreakfastMilkBoxBehaviour milkBox;
	private BreakfastCoffeeCupBehaviour coffeeCup;
	private BreakfastTeapotBehaviour teapot;
	
	private tk2dSprite muesliBoxSprite;
	
	private bool dragMuesli = false;
    private bool touchBowl = false;
    private bool inSlot = false;
	private bool canPlayAnimation = true;
	
	/// <summary>
	/// Set when a pour starts so EndMuesliAnimation can return the box there.
	/// </summary>
	private Vector3 oldMuesliPos;
	
	private Transform bottomPoint;
	private Transform pointBringFoodForward;
	
	private PhysicDrag physicDrag;
	
	private List<BreakfastPutFoodOnSlot> food;
	
	private AudioSource pickUpItemSound;
	private AudioSource pourMuesliSound;
	
	// Use this for initialization
	void Start () {
		muesliBoxSprite = transform.FindChild("MuesliBoxSprite").GetComponent<tk2dSprite>();
		bowl = UnityObjectHelper.FindObjectByType<BreakfastBowlBehaviour>();
		bowlTrigger = UnityObjectHelper.FindObjectByType<BreakfastBowlTrigger>();
		milkBox = UnityObjectHelper.FindObjectByType<BreakfastMilkBoxBehaviour>();
		coffeeCup = UnityObjectHelper.FindObjectByType<BreakfastCoffeeCupBehaviour>();
		teapot = UnityObjectHelper.FindObjectByType<BreakfastTeapotBehaviour>();
		
		food = new List<BreakfastPutFoodOnSlot>(UnityObjectHelper.FindObjectsByTypeAsList<BreakfastPutFoodOnSlot>());
        food.ForEach((item) => {
            item.AddEventListener(gameObject);
        });
        
		physicDrag = GetComponent<PhysicDrag>();
		bottomPoint = transform.FindChild("BottomPoint");
		
		// Starts kinematic so it rests in its slot until picked up.
		rigidbody.isKinematic = true;
		
		pickUpItemSound = GameObject.Find("PickUpMuesliSound").audio;
		pourMuesliSound = GameObject.Find("PourMuesliSound").audio;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void LateUpdate()
	{
        RaycastHit hit;
        
        // Casts along +z every frame while the box is dragged out of a slot, so a door shelf keeps
        // receiving OpenDoor for as long as the box hovers over it.
        if (!inSlot && physicDrag.IsDragging() && Physics.Raycast (gameObject.transform.position, Vector3.forward, out hit)) {
            if (hit.transform != null && hit.transform.GetComponent<BreakfastDoorShelfBehaviour>()) {
                BreakfastDoorShelfBehaviour doorShelf = hit.transform.GetComponent<BreakfastDoorShelfBehaviour>();
                doorShelf.OpenDoor();

            }
        }
	}
	
	private void OnTouch( UnityInputDetectorTouch touch ) {
        dragMuesli = true;
        rigidbody.useGravity = false;
        rigidbody.isKinematic = true;
        GetBringFoodPointForward();
        
        pickUpItemSound.Play();
	}
	
	private void OnTouchRelease( UnityInputDetectorTouch touch )
	{
		RaycastHit hit;
		
		// The ray starts at the box's base, not its centre, so the slot must lie in front of the
		// base point.
		if(Physics.Raycast(bottomPoint.transform.position, Vector3.forward, out hit))
		{
			if(hit.transform != null && hit.transform.GetComponent<BreakfastSlotBehaviour>())
			{
				BreakfastSlotBehaviour breakfastSlotBehaviour = hit.transform.GetComponent<BreakfastSlotBehaviour>();
				// The slot reparents the box and lines its base up with the slot; the box stays
				// frozen there.
				breakfastSlotBehaviour.AttachMuesliToSlot(gameObject);
				rigidbody.useGravity = false;
				rigidbody.isKinematic = true;
				inSlot = true;
			}
			else
			{
				// Something that is not a slot (a wall, a shelf) is let go of as over nothing.
				dragMuesli = false;
				rigidbody.useGravity = true;
			}
		}
		else
		{
			// Nothing at all in front: the box falls.
			dragMuesli = false;
        	rigidbody.useGravity = true;
		}
    }
    
    private void OnDrag()
    {
    	// Lifting out of a slot: physics resumes and the door check in LateUpdate starts again.
    	dragMuesli = true;
    	rigidbody.isKinematic = false;
        inSlot = false;
    }
    
    private void OnDragEnd()
    {
        rigidbody.useGravity = true;
    }
	
	private void StartMuesliAnimation()
	{
		oldMuesliPos = transform.position;
		Vector3 muesliPoint = bowl.GetMuesliPoint();
		//Start Itween
		iTweenParams moveTo = new iTweenParams();
		moveTo.position = muesliPoint;
		moveTo.speed = 1f;
		moveTo.easeType = iTween.EaseType.linear;
		moveTo.onComplete = "MoveUp";
		moveTo.onCompleteTarget = gameObject;
		iTween.MoveTo(gameObject, moveTo.ToHash());
	}
	
	private void EndMuesliAnimation()
	{
		//Start Itween
		iTweenParams moveTo = new iTweenParams();
		moveTo.position = oldMuesliPos;
		moveTo.speed = 1f;
		moveTo.easeType = iTween.EaseType.linear;
		moveTo.onComplete = "MoveDown";
		moveTo.onCompleteTarget = gameObject;
		iTween.MoveTo(gameObject, moveTo.ToHash());
	}
	
	void OnTriggerEnter(Collider other)
	{
		// A box sitting in a slot, or a bowl that already reports full, takes no pour.
		if(!inSlot && !bowl.IsBowlFull())
		{
			if (dragMuesli && canPlayAnimation) 
	    	{
				// Cleared before the trigger is checked, so entering any trigger while dragging
				// uses up the flag; a later entry does nothing until OnTouch or OnDrag sets it
				// again.
				dragMuesli = false;
				bowlTrigger = other.GetComponent<BreakfastBowlTrigger>();
				// Only the bowl's own trigger counts, and not while the bowl is in the air.
				if (bowlTrigger != null  && !bowl.isOnAir)
				{
					touchBowl = true;
					StartMuesliAnimation();
					food.ForEach((item) => {
	    				item.DisableFoodDrag();
	    			});
	    			physicDrag.StopDragging();
	        		DisableMuesliCollider();
	        		milkBox.DisableMilkBoxDrag();
	        		coffeeCup.DisablePhysicDrag();
	        		teapot.DisableTeapotDrag();
	        		bowl.DisableBowlPhysicDrag();
	        		// Kinematic so the tween, not physics, moves the box.
	        		rigidbody.isKinematic = true;
				}
	    	}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
	    bowlTrigger = other.GetComponent<BreakfastBowlTrigger>();
		if (bowlTrigger != null)
		{
			canPlayAnimation = true;
		}
	}
	
	/// <summary>
	/// iTween calls this by name when the box reaches the bowl.
	/// </summary>
	void MoveUp()
	{
		animation.Play("rotateMuesliBox");
		pourMuesliSound.Play();
	}
	
	/// <summary>
	/// Reached by name after the return tween; reverses the freeze from OnTriggerEnter, including
	/// this box's own collider.
	/// </summary>
	void MoveDown()
	{
		bowl.EnableBowlPhysicDrag();
		rigidbody.isKinematic = false;
        touchBowl = false;
        rigidbody.useGravity = true;
        dragMuesli = false;
        
		EnableMuesliCollider();
		milkBox.EnableMilkBoxDrag();
		teapot.EnableTeapotDrag();
		food.ForEach((item) => {
    			item.EnableFoodDrag();
    		});
		coffeeCup.EnablePhysicDrag();
	}
	
	/// <summary>
	/// Moves the box to the z of the PointBringFoodForward child of the Game3Step1 object, keeping
	/// x and y; a box at (1, 2, 5) with that point at z -3 goes to (1, 2, -3).
	/// </summary>
	private void GetBringFoodPointForward()
	{
		pointBringFoodForward = UnityObjectHelper.FindObjectByType<Game3Step1>().transform.Find("PointBringFoodForward");
		float posBringFoodForward = pointBringFoodForward.transform.position.z;
		transform.position = new Vector3(transform.position.x, transform.position.y, posBringFoodForward);
	}
	
	void SendMessageToFillBowl()
	{
		DispatchMessage("AddMuesliToBowl", null);
	}
	
	/// <summary>
	/// Looked up lazily, so GetBottomPoint works even when a slot asks before this object's Start
	/// has run.
	/// </summary>
	private Transform GetBottomPointTransform()
    {
    	if(bottomPoint == null)
        {
        	bottomPoint = transform.FindChild("BottomPoint");
        }
        
        return bottomPoint;
    }
    
    /// <summary>
    /// Returns the base point in the box's local space, or zero if there is no BottomPoint child;
    /// slots subtract it so the base sits on the slot.
    /// </summary>
    public Vector3 GetBottomPoint() {
        Vector3 bottomPoint = Vector3.zero;

        Transform foodBottomPoint = GetBottomPointTransform();
        if(foodBottomPoint != null)
        {
            bottomPoint = foodBottomPoint.localPosition;
        }
        return bottomPoint;
    }
	
	public void EnableMuesliCollider()
	{
		gameObject.collider.enabled = true;
	}
	
	public void DisableMuesliCollider()
	{
		gameObject.collider.enabled = false;
	}
	
	/// <summary>
	/// Toggles only the drag component, not the collider.
	/// </summary>
	public void EnableMuesliDrag()
	{
		physicDrag.enabled = true;
	}
	
	public void DisableMuesliDrag()
	{
		physicDrag.enabled = false;
	}
}
