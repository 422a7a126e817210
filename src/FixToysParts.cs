/*
 * Controls one detachable limb of a toy: it is picked up by touch, dropped under physics, tweened
 * onto a slot, or shaken and knocked off when it is the wrong part. A touch makes the rigidbody
 * dynamic without gravity, disables the sprite's collider, brings the part forward to a marker's
 * z, and detaches it if it was attached; drag end restores gravity unless a tween is running.
 * MovePartToTrigger tweens the part so that its AttachPoint child sits on a given point, and the
 * moving flag blocks touch and knock-off until EndMovePart. While the part is dragged, LateUpdate
 * casts a ray along +z and knocks loose an attached wrong part of the same limb type.
 */
using UnityEngine;
using System.Collections.Generic;

public class FixToysParts : DispatchingMonoBehaviour 
{
	#region variables

	public enum Parts
	{
		LeftArm,
		RightArm,
		LeftLeg,
		RightLeg
	};

	public enum Toys
	{
		Barbie,
		NutCracker,
		Panda,
		Robot,
		Teddy
	};

	public Parts partType;
	public Toys toysType;
	public FixToyPartTrigger attachedToTrigger;

	/// <summary>
	/// moving stays true for the length of a MovePartToTrigger tween and makes touch, drag end and
	/// knock-off return early.
	/// </summary>
	private bool dragging, moving;
	/// <summary>
	/// isCorrectPart is set only through the setters below; it decides whether detaching notifies
	/// the parent FixToysBehaviour and whether the part can be knocked off.
	/// </summary>
	private bool isAttached, isCorrectPart;
	private PhysicDrag physicDrag;
	private Transform pointBringPartsForward;
	private Vector3 initialRotation;

	private AudioSource tearPartSound, connectPartSound, wrongPartSound,
						pickUpPartSound;
	private AreaSparks partSpark;

	#endregion

	private void Awake()
	{	
		physicDrag = GetComponent<PhysicDrag>();
		// Captured before any drag so that RotatePartToInitialPos can restore it.
		initialRotation = transform.eulerAngles;
	}

	private void Start () 
	{
		// The part starts kinematic, so gravity leaves it in place until touch or fall code makes
		// it dynamic.
		rigidbody.isKinematic = true;
		List<FixToysBehaviour> toys = new List<FixToysBehaviour>(UnityObjectHelper.FindObjectsByTypeAsList<FixToysBehaviour>());
		toys.ForEach(body=>
		                {
							// Every FixToysBehaviour in the scene is registered as a listener of
							// this part.
							AddEventListener(body.gameObject);
						});

		InitiateTouchPoint();

		partSpark = transform.FindChild("AreaSparks").GetComponentInChildren<AreaSparks>();
		partSpark.AddEventListener(gameObject);

		tearPartSound = GameObject.Find("TearPartsSound").audio;
		connectPartSound = GameObject.Find("ConnectPartsSound").audio;
		wrongPartSound = GameObject.Find("WrongPartSound").audio;
		pickUpPartSound = GameObject.Find("PartPickUpSound").audio;
	}
	
	private void Update()
	{
	}

	private void LateUpdate()
	{
		RaycastHit hit;
		// The ray runs along +z from the dragged part's centre, so it hits parts that lie further
		// along z than the dragged part.
		if (physicDrag.IsDragging() && Physics.Raycast(transform.position, Vector3.forward, out hit))
		{
			if (hit.transform != null
			    && hit.transform.GetComponent<FixToysParts>())
			{
				FixToysParts parts = hit.transform.GetComponent<FixToysParts>();
				// This is called on the hit part, with the dragged part as the argument. Example:
				// dragging a LeftArm over an attached wrong LeftArm knocks that arm loose, while
				// dragging it over a RightArm does nothing.
				parts.RemovePartFromBody(this);
			}
		}
	}

	private void InitiateTouchPoint()
	{
		Transform touchPoint = transform.FindChild("TouchPoint");
		if (touchPoint != null)
		{
			touchPoint.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
		}
		
	}

	private void OnTouch(UnityInputDetectorTouch touch)
	{
		if (moving)
		{
			return;
		}

		dragging = true;
		rigidbody.useGravity = false;
		rigidbody.isKinematic = false;
		// The sprite collider is turned back on in OnDragEnd unless a tween is running.
		GetComponentInChildren<tk2dSprite>().collider.enabled = false;

		GetPointBringPartsForward();
		RotatePartToInitialPos();
		// Only a correct part tells the toy body that it lost a part, but any attached part frees
		// its trigger.
		if (isAttached)
		{
			if (isCorrectPart)
			{
				transform.parent.GetComponent<FixToysBehaviour>().DetachPart();
			}

			isAttached = false;
			attachedToTrigger.SetIsOccupiedToFalse();
			tearPartSound.Play();
		}

		pickUpPartSound.Play();
	}

	private void OnDragEnd()
	{
		dragging = false;
		// This leaves Z rotation free again after RotatePartToInitialPos froze all rotation, so a
		// dropped part can tip over as it falls.
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ
								| RigidbodyConstraints.FreezeRotationX
								| RigidbodyConstraints.FreezeRotationY;
		// If MovePartToTrigger took over during the drag, the part stays kinematic at its slot
		// instead of falling.
		if (moving)
		{
			return;
		}

		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		GetComponentInChildren<tk2dSprite>().collider.enabled = true;
	}

	public void MovePartToTrigger(Vector3 point)
	{
		Transform attachPoint = transform.FindChild("AttachPoint");
		// Subtracts AttachPoint's local offset so the attach point, not the pivot, lands on the
		// trigger. Example: a point of (2, 1, 5) with AttachPoint at local (0.3, -0.4) tweens the
		// part to (1.7, 1.4, 5).
		Vector3 pos = new Vector3(point.x - attachPoint.localPosition.x,
								  point.y - attachPoint.localPosition.y,
								  point.z);
		DeactiveDrag();
		rigidbody.isKinematic = true;

		iTweenParams par = new iTweenParams();
		par.position = pos;
		par.speed = 2f;
		par.onComplete = "EndMovePart";
		par.onCompleteTarget = gameObject;
		iTween.MoveTo(gameObject, par.ToHash());

		moving = true;
		// The part is marked attached as the tween starts, and moving keeps touch and knock-off
		// out until EndMovePart.
		isAttached = true;
	}

	private void EndMovePart()
	{
		ActivateDrag();
		moving = false;
	}

	private void RemovePartFromBody(FixToysParts parts)
	{
		// A part that is in flight or not in a slot cannot be knocked off.
		if (moving || !isAttached)
		{
			return;
		}

		if (!isCorrectPart 
		    && partType == parts.partType)
		{
			GetPointBringPartsForward();
			rigidbody.isKinematic = false;
			rigidbody.useGravity = true;
			isAttached = false;
			attachedToTrigger.SetIsOccupiedToFalse();
			tearPartSound.Play();
		}
	}

	public void ShakeItem()
	{
		iTweenParams par = new iTweenParams();
		// Shakes the part 0.02 units in x and y for 0.2 seconds, after which MoveToFallPosition
		// drops it.
		par.amount = new Vector3(0.02f, 0.02f, 0);
		par.time = 0.2f;
		par.onComplete = "MoveToFallPosition";
		par.onCompleteTarget = gameObject;
		iTween.ShakePosition(gameObject, par.ToHash());
		// A shaken-off part no longer holds the slot, which the correct part may fill next.
		isAttached = false;

		wrongPartSound.Play();
	}

	private void MoveToFallPosition()
	{
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		// Invoke calls GetPointBringPartsForward by name after 0.3 seconds of falling.
		Invoke("GetPointBringPartsForward", 0.3f);
	}

	public void StartPartSpark()
	{
		partSpark.StartSparks();
	}

	public void EnableAttachSound()
	{
		connectPartSound.Play();
	}

	public void RotatePartToInitialPos()
	{
		// Restores the rotation from Awake and freezes all rotation plus z position; OnDragEnd
		// later frees Z rotation again.
		transform.eulerAngles = initialRotation;

		//Freeze all rotation so that when attached we have no adjusting rotation
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ	
								| RigidbodyConstraints.FreezeRotation;
	}

	public void GetPointBringPartsForward()
	{
		// Game14Step1 is looked up on every call; x and y are kept, and only z is set to the
		// marker's z.
		pointBringPartsForward = UnityObjectHelper.FindObjectByType<Game14Step1>().transform.Find("PointBringPartsForward");
		//bring it to front using point set in scene
		//Because in force push and drag systems, 
		//I want the other partss to be in the front when pick this up
		float forwardPos = pointBringPartsForward.transform.position.z;
		transform.position = new Vector3(transform.position.x, 
		                                 transform.position.y, 
		                                 forwardPos);
	}

	#region Get set functions
	public bool IsCorrectPart()
	{
		return isCorrectPart;
	}
	public void SetIsCorrectPartToTrue()
	{
		isCorrectPart = true;
	}
	public void SetIsCorrectPartToFalse()
	{
		isCorrectPart = false;
	}

	public bool IsAttached()
	{
		return isAttached;
	}
	public void SetIsAttachedToFalse()
	{
		isAttached = false;
	}
	public void SetIsAttachedToTrue()
	{
		isAttached = true;
	}
	public void DeactiveDrag()
	{
		physicDrag.enabled = false;
	}
	public void ActivateDrag()
	{
		physicDrag.enabled = true;
	}
	#endregion
}
