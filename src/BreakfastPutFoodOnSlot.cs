/*
 * Drives a food item: it can be dragged out of a shelf slot, opens door shelves it passes over,
 * and snaps onto a slot in front of it when released. When it is dragged over the animal's mouth
 * while the animal is not eating, it is eaten, faded out and reported with OnOneActionFinish. An
 * optional TouchPoint child forwards its touches here, so either collider starts a drag.
 */
using UnityEngine;

public class BreakfastPutFoodOnSlot : DispatchingMonoBehaviour {
    private BreakfastAnimalBehaviour animal;
    private Transform bottomPoint;
    private Transform pointBringFoodForward;
    private Transform touchPoint;

    private tk2dSprite item;

    /// <summary>
    /// True while parked on a slot; blocks the door check in LateUpdate.
    /// </summary>
    private bool inSlot = false;
    private bool dragFood = false;
    
    private PhysicDrag physicDrag;
    
    private AudioSource pickUpItemSound;

    // Use this for initialization
    void Start() {       
        animal = GetAnimal();
        bottomPoint = transform.FindChild("BottomPoint");
        touchPoint = transform.FindChild("TouchPoint");
        item = GetComponentInChildren<tk2dSprite>();
        
        physicDrag = GetComponent<PhysicDrag>();
        rigidbody.isKinematic = true;

        // Runs after touchPoint is found, since it depends on it.
        InitiateTouchPoint();

		pickUpItemSound = GameObject.Find("PickUpSlotSound").audio;
    }
    
    // Update is called once per frame
    void Update() {
    }

    private BreakfastAnimalBehaviour GetAnimal()
    {
        return UnityObjectHelper.FindObjectByType<BreakfastAnimalBehaviour>();
    }
    
    void LateUpdate() {
        RaycastHit hit;

        if (!inSlot && physicDrag.IsDragging() && Physics.Raycast(transform.position, Vector3.forward, out hit)) {
            if (hit.transform != null && hit.transform.GetComponent<BreakfastDoorShelfBehaviour>()) {
                BreakfastDoorShelfBehaviour doorShelf = hit.transform.GetComponent<BreakfastDoorShelfBehaviour>();
                doorShelf.OpenDoor();

            }
        }
    }

    private void InitiateTouchPoint()
    {
        if (touchPoint != null) {
            // Registers this object as an external listener so touches on the child reach OnTouch
            // here.
            touchPoint.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
        }
    }

    private void OnTouch(UnityInputDetectorTouch touch)
    {
        dragFood = true;
        rigidbody.useGravity = false;
        GetPointBringFoodForward();
        
        pickUpItemSound.Play();
    }
    
    private void OnTouchRelease(UnityInputDetectorTouch touch)
    {
        RaycastHit hit;

        // Unlike the muesli box, the ray starts at the item's own position, not its base.
        if (Physics.Raycast(transform.position, Vector3.forward, out hit))
        {
            if (hit.transform != null && hit.transform.GetComponent<BreakfastSlotBehaviour>())
            {
                BreakfastSlotBehaviour breakfastSlotBehaviour = hit.transform.GetComponent<BreakfastSlotBehaviour>();
                // Reparented and lined up by the slot, then held frozen there.
                breakfastSlotBehaviour.AttachToSlot(gameObject);
                rigidbody.useGravity = false;
                rigidbody.isKinematic = true;
                inSlot = true;
            }
            else
            {
                dragFood = false;
                rigidbody.useGravity = true;
                rigidbody.isKinematic = false;
            }
        }
        else
        {
            dragFood = false;
            rigidbody.useGravity = true;
            rigidbody.isKinematic = false;
        }
    }
    
    private void OnDrag()
    {
		// Checks every hit along +z, not only the nearest, so the mouth is found even behind other
		// colliders.
		foreach (RaycastHit hit in Physics.RaycastAll(transform.position, Vector3.forward)) {
            BreakfastAnimalMouth animalMouth = hit.transform.GetComponent<BreakfastAnimalMouth>();
            if (hit.transform != null && animalMouth != null) {
                if(animal == null)
                {
                    animal = GetAnimal();
                }
                
                // While the Eat animation plays, an item over the mouth is skipped and can be
                // tried again on a later OnDrag.
                if(!animal.GetComponentInChildren<HouseAnimal>().IsPlayingAnimation("Eat"))
                {
                    animalMouth.EatItems(item);
                    // The colliders go off so the eaten item cannot be touched again.
                    HideItems();
                    DispatchMessage ("OnOneActionFinish", null);    
                    rigidbody.useGravity = true;
                    rigidbody.isKinematic = false;
                }
            }
        }
        inSlot = false;
        dragFood = true;
        rigidbody.isKinematic = false;
    }
    
    private void OnDragEnd()
    {
        rigidbody.useGravity = true;
    }
    
    private void HideItems()
    {
    	// Fades only the alpha to zero over 0.2 seconds; the object itself stays active.
    	iTween.ColorTo(item.gameObject, new Color(1f,1f,1f,0), 0.2f);
    	if (touchPoint != null) touchPoint.collider.enabled = false;
    	collider.enabled = false;
    }
    
    private Transform GetBottomPointTransform()
    {
        if(bottomPoint == null)
        {
        	bottomPoint = transform.FindChild("BottomPoint");
        }
        
        return bottomPoint;
    }
    
    /// <summary>
    /// Local position of the base, or zero without a BottomPoint child; AttachToSlot subtracts it.
    /// </summary>
    public Vector3 GetBottomPoint() {
        Vector3 bottomPoint = Vector3.zero;

        Transform foodBottomPoint = GetBottomPointTransform();
        if(foodBottomPoint != null)
        {
            bottomPoint = this.bottomPoint.localPosition;
        }
        return bottomPoint;
    }
    
    private void GetPointBringFoodForward()
	{
		pointBringFoodForward = UnityObjectHelper.FindObjectByType<Game3Step1>().transform.Find("PointBringFoodForward");
		float posBringFoodForward = pointBringFoodForward.transform.position.z;
		transform.position = new Vector3(transform.position.x, transform.position.y, posBringFoodForward);
	}
	
	public void EnableFoodDrag()
	{
		physicDrag.enabled = true;
	}
	
	public void DisableFoodDrag()
	{
		physicDrag.enabled = false;
	}
}
