/*
 * Handles one draggable clothing or shoe item. A touch makes it follow the pointer at a fixed z
 * until the mouse button is released. A raycast through the pointer then decides whether the item
 * was dropped on the animal's target collider. On a hit, the item fades out and reports
 * "OnAttachToAnimal". Otherwise it tweens back to where it started and reports "OnClothMoveBack".
 * Its collider stays off while it fades or returns, and Reset later restores it.
 */
using UnityEngine;

[RequireComponent(typeof(UnityInputDetectorBehaviour))]
public class DressupDragCloth : DispatchingMonoBehaviour
{
	public enum DressupClothType
	{
		Clothes = 0,
		Shoes = 1,
	}
	
	public DressupClothType type;
	/// <summary>
	/// World z used while dragging, keeping the item at a fixed depth while it follows the pointer.
	/// </summary>
	public float dragZPosition = -5;
	public Texture putOnTexture;
	/// <summary>
	/// Transform whose collider counts as the animal for a drop.
	/// </summary>
	public Transform targetCollider;

	private Vector3 originPosition;
	private bool isDragging;
	private AudioSource pickupSound;
	private AudioSource putOnSound;
	// Use this for initialization
	void Start ()
	{
		isDragging = false;
		// Both sounds come from scene objects with these exact names, which must exist when Start
		// runs.
		pickupSound = GameObject.Find ("PickupSound").audio;
		putOnSound = GameObject.Find ("PutOnClothSound").audio;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isDragging)
		{
			OnDrag();
		}
		// Release is polled through the mouse button rather than a touch event, so it fires
		// wherever the button goes up.
		if (isDragging && Input.GetMouseButtonUp(0))
		{
			OnRelease();
		}
	}
	
	private void OnTouch(UnityInputDetectorTouch touch)
	{
		// Tells the manager a drag started, which disables the closet's collider.
		DispatchMessage("OnDragCloth", null);

		isDragging = true;
		pickupSound.Play ();
		StoreOriginPosition();
		UpdatePosition();
	}

	private void OnRelease()
	{
		if (isDragging)
		{
			isDragging = false;
			if (DetectAnimal())
			{
				AttachToAnimal();
			}
			else
			{
				MoveBack();
			}
		}
	}

	private void OnDrag()
	{
		UpdatePosition();
	}

	private void UpdatePosition()
	{
		Vector3 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		worldPoint.z = dragZPosition;
		transform.position = worldPoint;
	}

	private bool DetectAnimal()
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		// RaycastAll checks every collider along the ray, so the dragged item or anything in front
		// does not hide the animal.
		RaycastHit[] hitArray = Physics.RaycastAll(ray, float.MaxValue);
		
		for (int i = 0; i < hitArray.Length; i++)
		{
			if (hitArray[i].transform == targetCollider)
			{
				return true;
			}
		}
		return false;
	}

	private void AttachToAnimal()
	{
		putOnSound.Play();
		PlayFadeOut();
		ToggleCollision(false);
		DispatchMessage("OnAttachToAnimal", this);
	}

	private void MoveBack()
	{
		ToggleCollision(false);
		
		iTweenParams hash = new iTweenParams();
		// Target is the parent's world position plus the stored local offset, and OnMoveBack then
		// sets the exact local position when the tween ends.
		hash.position = transform.parent.position + originPosition;
		hash.time = 0.4f;
		hash.easeType = iTween.EaseType.linear;
		hash.onComplete = "OnMoveBack";
		hash.onCompleteTarget = gameObject;
		iTween.MoveTo(gameObject, hash.ToHash());
	}
	
	private void OnMoveBack()
	{
		ToggleCollision(true);
		DispatchMessage("OnClothMoveBack", null);
		gameObject.transform.localPosition = originPosition;
	}
	
	private void PlayFadeOut()
	{
		iTween.FadeTo(gameObject, 0, 0.5f);
	}

	public void ToggleCollision(bool enable)
	{
		BoxCollider boxCollider = gameObject.GetComponent<BoxCollider> ();
		boxCollider.enabled = enable;
	}

	/// <summary>
	/// Called by the manager when this item is replaced; it undoes the fade from PlayFadeOut and
	/// makes the item draggable again.
	/// </summary>
	public void Reset()
	{
		gameObject.transform.localPosition = originPosition;
		iTween.FadeTo(gameObject, 1, 0.5f);
		ToggleCollision(true);
	}

	public Texture GetDressTexture()
	{
		return putOnTexture;
	}
	//Due to refresh level, make sure store origin only once
	public void StoreOriginPosition()
	{
		if (originPosition == Vector3.zero)
		{
			originPosition = transform.localPosition;
		}
	}
}
