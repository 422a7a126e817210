/*
 * Drives the milk carton: the player drags it, and when it enters the cup's trigger the cup's
 * state decides how the cup is marked, every other draggable item is frozen, and the carton tweens
 * to the cup's pour point and plays its pour rotation. The shared flags dragging, touchCoffeeCup,
 * isAlreadyMilk and canPlayAnimation gate that path. FillCup and StopFillCup read the same cup
 * state to choose which stream effect to show, or dispatch a bowl message instead.
 * MoveDownComplete ends a pour by restoring physics, clearing the flags and unfreezing the other
 * items.
 */
using UnityEngine;
using System.Collections.Generic;

public class BreakfastMilkBoxBehaviour : DispatchingMonoBehaviour {
    
    private BreakfastCoffeeCupBehaviour coffeeCup;
    /// <summary>
    /// Reassigned on every trigger enter and exit to whatever trigger was touched, so after a
    /// non-cup trigger it holds null.
    /// </summary>
    private BreakfastCupTrigger cupTrigger;
    private BreakfastBowlBehaviour bowl;
    private BreakfastMuesliBehaviour muesliBox;
    private BreakfastTeapotBehaviour teapot;
    /// <summary>
    /// Every food item found at start; this object registers on each and switches their drag off
    /// and on around a pour.
    /// </summary>
    private List<BreakfastPutFoodOnSlot> food;
    
    private tk2dSprite milkBoxSprite;
    private tk2dSprite milkWaterSprite;
    /// <summary>
    /// Where the carton stood when a pour began; AnimationEnd tweens back here.
    /// </summary>
    private Vector3 milkBoxOldPosition;
    
    private bool dragging = false;
    /// <summary>
    /// Set only once the carton has gone to the cup; FillCup's cup branches require it, so without
    /// it a pour goes to the bowl check instead.
    /// </summary>
    private bool touchCoffeeCup = false;
    private bool canPlayAnimation = true;
    /// <summary>
    /// Set after milk goes into coffee or tea, and blocks a second such pour until
    /// SetNotIsAlreadyMilk clears it; the empty-cup pour does not set it.
    /// </summary>
    private bool isAlreadyMilk = false;
    
    private PhysicDrag drag;
    private AudioSource pourMilkSound;
    private AudioSource pickUpItemSound;
    
    // Use this for initialization
    void Start () {
        // The child paths must match the prefab; FindChild returns null for a missing child, and
        // GetComponent on that null then throws.
        milkBoxSprite = transform.FindChild("BoxSprite").GetComponent<tk2dSprite>();
        milkWaterSprite = transform.FindChild("BoxSprite/MilkSprite").GetComponent<tk2dSprite>();
        coffeeCup = UnityObjectHelper.FindObjectByType<BreakfastCoffeeCupBehaviour>();
        cupTrigger = UnityObjectHelper.FindObjectByType<BreakfastCupTrigger>();
        bowl = UnityObjectHelper.FindObjectByType<BreakfastBowlBehaviour>();
        muesliBox = UnityObjectHelper.FindObjectByType<BreakfastMuesliBehaviour>();
        teapot = UnityObjectHelper.FindObjectByType<BreakfastTeapotBehaviour>();
        
        food = new List<BreakfastPutFoodOnSlot>(UnityObjectHelper.FindObjectsByTypeAsList<BreakfastPutFoodOnSlot>());
        food.ForEach((item) => {
            item.AddEventListener(gameObject);
        });
        drag = GetComponent<PhysicDrag>();
        // The pouring stream stays hidden until a pour starts.
        DisableDropMilkWaterRenderer();
        
        // Both objects must exist under these names, or reading audio from the null result of
        // GameObject.Find throws.
        pourMilkSound = GameObject.Find("PourMilkSound").audio;
        pickUpItemSound = GameObject.Find("PickUpMilkSound").audio;
	}
	
	// Update is called once per frame
	void Update () {
	}
    
    /// <summary>
    /// Gravity is off while the carton is held, so it does not fall out of the drag.
    /// </summary>
    private void OnTouch( UnityInputDetectorTouch touch ) {
        dragging = true;
        rigidbody.useGravity = false;
        pickUpItemSound.Play();
	}
	
	/// <summary>
	/// Releasing anywhere, not only over the carton, drops it back under gravity.
	/// </summary>
	private void OnTouchReleaseAnywhere( UnityInputDetectorTouch touch ) {
        dragging = false;
        rigidbody.useGravity = true;
    }
	
	void OnTriggerEnter(Collider other)
	{      
		// Three cases by cup state: empty, full from the machine, or full from the teapot; a full
		// cup that reports neither source ignores the carton.
		if(!coffeeCup.IsCupFull())
		{
			if (dragging && canPlayAnimation) 
	    	{
				// Only the cup's own trigger counts, and not while the cup itself is in the air.
				cupTrigger = other.GetComponent<BreakfastCupTrigger>();
				if (cupTrigger != null  && !coffeeCup.isOnAir)
				{
					touchCoffeeCup = true;
					// EnableDragPrevention then ends the live drag and disables this collider, so
					// no further trigger can start a second pour while the carton moves.
					AnimationCupStart();
	        		EnableDragPrevention();
	        		// The cup's source flags and full flag set here are what FillCup and
	        		// StopFillCup read later.
	        		coffeeCup.SetNotFromTeapot();
					coffeeCup.SetNotFromMachine();
					coffeeCup.SetOutFromMilk();
					coffeeCup.SetCupFull();
					bowl.IsNotBowl();
				}
	    	}
		}
		else if(coffeeCup.IsCupFull() && coffeeCup.IsFromMachine())
		{
			if (dragging && canPlayAnimation) 
	    	{
				cupTrigger = other.GetComponent<BreakfastCupTrigger>();
				if (cupTrigger != null  && !coffeeCup.isOnAir && !isAlreadyMilk)
				{
					touchCoffeeCup = true;
					// Blocks a repeat pour into the same coffee.
					isAlreadyMilk = true;
					AnimationCupStart();
	        		EnableDragPrevention();
	        		coffeeCup.SetNotFromTeapot();
					coffeeCup.SetNotFromMilk();
					coffeeCup.SetOutFromMachine();
					coffeeCup.SetCupFull();
					bowl.IsNotBowl();
				}
	    	}
		}
		else if(coffeeCup.IsCupFull() && coffeeCup.IsFromTeapot())
		{
			if (dragging && canPlayAnimation) 
	    	{
				cupTrigger = other.GetComponent<BreakfastCupTrigger>();
				if (cupTrigger != null  && !coffeeCup.isOnAir && !isAlreadyMilk)
				{
					touchCoffeeCup = true;
					isAlreadyMilk = true;
					AnimationCupStart();
	        		EnableDragPrevention();
	        		coffeeCup.SetNotFromMachine();
					coffeeCup.SetNotFromMilk();
					coffeeCup.SetOutFromTeapot();
					coffeeCup.SetCupFull();
					bowl.IsNotBowl();
				}
	    	}
		}
  	}
  	
  	void OnTriggerExit(Collider other)
	{
	    cupTrigger = other.GetComponent<BreakfastCupTrigger>();
		if (cupTrigger != null)
		{
			canPlayAnimation = true;
		}
	}
	
	private void FillCup()
	{
		// Checked in order, so a cup case wins over the bowl; the bowl message goes out only when
		// no cup case matches and the bowl reports full.
		if(coffeeCup.IsFromMilk() && touchCoffeeCup)
		{
			DropMilkToCup();
		}
		else if(coffeeCup.IsFromMachine() && touchCoffeeCup)
		{
			DropMilkToCoffeeCup();
		}
		else if(coffeeCup.IsFromTeapot() && touchCoffeeCup)
		{
			DropMilkToTeaCup();
		}
		else if(bowl.IsBowlFull())
		{
			DispatchMessage("FillBowlWithMilk", null);
		}
	}
	
	private void StopFillCup()
	{
		// Unlike the other branches, the plain-milk stop does not need touchCoffeeCup, only that
		// bowl.IsBowl() is false, which OnTriggerEnter arranges through bowl.IsNotBowl().
		if(coffeeCup.IsCupFull() && coffeeCup.IsFromMilk() && !bowl.IsBowl())
		{
			StopMilkToCup();
		}
		else if(coffeeCup.IsCupFull() && coffeeCup.IsFromMachine() && touchCoffeeCup)
		{
			StopDropMilkToCoffeeCup();
		}
		else if(coffeeCup.IsCupFull() && coffeeCup.IsFromTeapot() && touchCoffeeCup)
		{
			StopDropMilkToTeaCup();
		}
		else if(bowl.IsBowlFull())
		{
			DispatchMessage("StopFillBowlWithMilk", null);
		}
	}
  	
  	private void AnimationCupStart()
	{
		// Saved before the move so AnimationEnd can return the carton to the spot where the player
		// brought it in.
		milkBoxOldPosition = transform.position;
		Vector3 milkPos = coffeeCup.GetPutMilkPos();
		//Start Itween
		iTweenParams moveTo = new iTweenParams();
		moveTo.position = milkPos;
		moveTo.easeType = iTween.EaseType.linear;
		// iTween reads speed as units per second, so a longer move takes longer.
		moveTo.speed = 1f;
		// iTween calls the method named here on onCompleteTarget when the move ends, so renaming
		// MoveUpComplete breaks the chain.
		moveTo.onComplete = "MoveUpComplete";
		moveTo.onCompleteTarget = gameObject;
		iTween.MoveTo(gameObject, moveTo.ToHash());
	}
	
	private void AnimationEnd()
	{
		//Start Itween
		iTweenParams moveTo = new iTweenParams();
		moveTo.position = milkBoxOldPosition;
		moveTo.speed = 1f;
		moveTo.easeType = iTween.EaseType.linear;
		// Leads to MoveDownComplete, which ends the pour.
		moveTo.onComplete = "MoveDownComplete";
		moveTo.onCompleteTarget = gameObject;
		iTween.MoveTo(gameObject, moveTo.ToHash());
	}
	
	void MoveUpComplete()
	{
		// The clip must exist on this object's Animation component.
		animation.Play("rotateMilkBox");
	}
	
	/// <summary>
	/// Undoes EnableDragPrevention: cup drag, this collider and physics come back and the touch
	/// flags clear before MilkReady frees the other items.
	/// </summary>
	void MoveDownComplete()
	{
		coffeeCup.EnablePhysicDrag();
		EnableMilkBoxCollider();
	
		rigidbody.isKinematic = false;
        rigidbody.useGravity = true;
        dragging = false;
        touchCoffeeCup = false;
        
        MilkReady();
	}
	
	private void MilkReady()
	{
		bowl.EnableBowlPhysicDrag();
		muesliBox.EnableMuesliDrag();
		teapot.EnableTeapotDrag();
    	food.ForEach((item) => {
    		item.EnableFoodDrag();
    	});
	}
	
	/// <summary>
	/// Freezes the table for a pour: ends this carton's drag, disables its collider and every other
	/// item's drag, and makes it kinematic so only the tween moves it.
	/// </summary>
	public void EnableDragPrevention()
	{
		drag.StopDragging();
		DisableMilkBoxCollider();
		bowl.DisableBowlPhysicDrag();
		muesliBox.DisableMuesliDrag();
		teapot.DisableTeapotDrag();
		coffeeCup.DisablePhysicDrag();
    	food.ForEach((item) => {
    		item.DisableFoodDrag();
    	});
    	
    	rigidbody.isKinematic = true;
	}
	
	Vector3 GetMilKOldPos()
	{
		return milkBoxOldPosition;
	}
  	
  	/// <summary>
  	/// Despite its name it returns nothing; it stores the current position as the return point.
  	/// </summary>
  	public void GetMilkoldPosition()
  	{
  		milkBoxOldPosition = transform.position;
  	}
    
    private void DropMilkToCup()
    {
        EnableDropMilkWaterRenderer();
        coffeeCup.EnableMilkInsideCup();
        coffeeCup.AnimateMilkInsidCup();
    }
    
    private void StopMilkToCup()
    {
        DisableDropMilkWaterRenderer();
    }
    
    private void DropMilkToCoffeeCup()
    {
    	EnableDropMilkWaterRenderer();
        coffeeCup.PlayMilkWaterEffectAnimation();
        coffeeCup.EnableMilkWithCoffeeInCup();
    }
    
    private void StopDropMilkToCoffeeCup()
    {
    	DisableDropMilkWaterRenderer();
        coffeeCup.StopMilkWaterEffectAnimation();
        coffeeCup.DisableCoffeeInsideCup();
    }
    
    private void DropMilkToTeaCup()
    {
    	EnableDropMilkWaterRenderer();
        coffeeCup.PlayTeaWaterEffectAnimation();
        coffeeCup.EnableMilkWithTeaInCup();
    }
    
    private void StopDropMilkToTeaCup()
    {
    	DisableDropMilkWaterRenderer();
        coffeeCup.StopTeaWaterEffectAnimation();
        coffeeCup.DisableTeaInsideCup();
    }
    
    public bool IsAlreadyMilk()
    {
    	return isAlreadyMilk;
    }
    
    public void SetNotIsAlreadyMilk()
    {
    	isAlreadyMilk = false;
    }
	
	public bool Dragging()
	{
		return dragging;
	}
	
	public bool CanPlayAnimation()
	{
		return canPlayAnimation;
	}
	
	public void SetPlayAnimation()
	{
		canPlayAnimation = true;
	}
    
    /// <summary>
    /// Each call also restarts the pour sound; DisableDropMilkWaterRenderer hides the stream but
    /// does not stop the sound.
    /// </summary>
    public void EnableDropMilkWaterRenderer() 
    {
        pourMilkSound.Play();
		milkWaterSprite.renderer.enabled = true;
    }
    
    public void DisableDropMilkWaterRenderer() 
    {
		milkWaterSprite.renderer.enabled = false;
    }
    
    /// <summary>
    /// Changes only the stream sprite's local z and keeps x and y; local (0.1, -0.5, 0) with posZ 2
    /// becomes (0.1, -0.5, 2).
    /// </summary>
    public void ResetPosZ(float posZ) {
        Vector3 position = milkWaterSprite.transform.localPosition;
        position.z = posZ;
        milkWaterSprite.transform.localPosition = position;
	}
	
	/// <summary>
	/// Toggles only the drag component; the collider is switched separately.
	/// </summary>
	public void EnableMilkBoxDrag()
	{
		drag.enabled = true;
	}
	
	public void DisableMilkBoxDrag()
	{
		drag.enabled = false;
	}
	
	public void EnableMilkBoxCollider()
	{
		gameObject.collider.enabled = true;
	}
	
	public void DisableMilkBoxCollider()
	{
		gameObject.collider.enabled = false;
	}
}
