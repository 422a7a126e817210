/*
 * A draggable cleanup item: a touch brings it forward and lifts its sprite above the finger. On
 * release, a ray from the sprite must hit a CleanupStorage whose type matches itemType. If it
 * does, PlaceItem tweens the item to targetPos, locks it and dispatches IsCompleted to its
 * listeners, such as Game17Step1. Otherwise the animal shakes its head and the item tweens back to
 * the parent and position Awake recorded. The sprite child moves separately from the item and is
 * tweened back to local zero after every release.
 */
using UnityEngine;

public class CleanupRoomItem : DispatchingMonoBehaviour {
	public CleanupItemType itemType;
	public Transform targetPos;
	public Transform viaPos;
	public int id;
	private tk2dAnimatedSprite sprite;

	private Transform initParent;
	private Vector3 initPos;
	private bool stored;
	private Transform touchPoint;

	private AudioSource PickUpItemSound;
	private AudioSource PlaceItemSound;
	private CleanupAnimal animal;

	/// <summary>
	/// Awake records parent and position before any Start can reparent or place the item, so a
	/// failed drop returns exactly there.
	/// </summary>
	private void Awake () {
		initParent = transform.parent;
		initPos = transform.position;
		stored = false;
		// Both sounds are looked up by scene object name.
		PickUpItemSound = GameObject.Find("PickUpItemSound").audio;
		PlaceItemSound = GameObject.Find("PlaceItemSound").audio;
		
		SetItem();
	}
	
	// Use this for initialization
	void Start () {
		touchPoint = transform.FindChild("TouchPoint");
		touchPoint.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
		animal = UnityObjectHelper.FindObjectByType<CleanupAnimal>();
	}
	
	public bool IsStored() {
		return stored;
	}

	void OnDragEnd() {
		if (CheckRayCast()) {
			PlaceItem(true);			
		} else {
			if (animal) {
				animal.ShowShakeHead();
			}
			else {
				// If no animal was found in Start, it is searched again here before reacting.
				animal = UnityObjectHelper.FindObjectByType<CleanupAnimal>();
				animal.ShowShakeHead();
			}
			// Vector3.zero as the second entry means a single leg back to initPos.
			MoveToPosition(new Vector3[] {initPos, Vector3.zero});
			transform.parent = initParent;
		}
		MoveSpriteToInit();
	}

	/// <summary>
	/// sound is false when CleanupItemManager pre-places items at scene start, so only player drops
	/// play the place sound.
	/// </summary>
	public void PlaceItem(bool sound) {		
		// With id 100 the sprite frame is left unchanged; any other id switches from frame id to
		// frame id + 1.
		if (id != 100) {
			SetFrame(id + 1);
		}
		MoveToStorage(sound);
		LockItem();

		transform.parent = targetPos;
		// Sent on every placement, including pre-placed ones; the listener then checks whether all
		// items are stored.
		DispatchMessage("IsCompleted", null);
	}

	void OnTouch(UnityInputDetectorTouch touch) {
		ToForeGround();		
		MoveSpriteAboveFinger(touch); //Sprite needs to move above the finger, sprite position does not change
		if (!PickUpItemSound.isPlaying) {
			PickUpItemSound.Play();
		}
	}

	private void MoveSpriteAboveFinger(UnityInputDetectorTouch touch) {
		// Places the sprite 0.15 world units above the finger, keeping its own z.
		GetComponentInChildren<tk2dSprite>().transform.position = 
			new Vector3(touch.worldPosition.x, touch.worldPosition.y + 0.15f,  GetComponentInChildren<tk2dSprite>().transform.position.z) ;

		// Reading that offset in local space, snapping back to zero and tweening to the offset
		// makes the sprite glide up at speed 2 instead of jumping.
		Vector3 tmpPos = GetComponentInChildren<tk2dSprite>().transform.localPosition; //size of parent is being used, need to reset local to 0	
		GetComponentInChildren<tk2dSprite>().transform.localPosition = Vector3.zero;

		iTweenParams p = new iTweenParams();
		p.position = tmpPos;
		p.speed = 2;
		p.isLocal = true;
		iTween.MoveTo(GetComponentInChildren<tk2dSprite>().gameObject, p.ToHash());
	}

	private void MoveSpriteToInit() {
		iTweenParams p = new iTweenParams();
		p.position = Vector3.zero;
		p.speed = 2;
		p.isLocal = true;
		iTween.MoveTo(GetComponentInChildren<tk2dSprite>().gameObject, p.ToHash());
	}

	private bool CheckRayCast() {
		bool success = false;
		// The ray starts at the sprite, which may sit above the finger, and runs along the item's
		// forward axis; a matching storage anywhere among the hits counts.
		Vector3 rayDirection = transform.TransformDirection(Vector3.forward);
		RaycastHit[] hits = Physics.RaycastAll(GetComponentInChildren<tk2dSprite>().transform.position, rayDirection); //"GetComponentInChildren<tk2dSprite>().transform.position" does its job
		foreach (RaycastHit hit in hits) {
			if (hit.transform != null) {
				if (hit.transform.GetComponent<CleanupStorage>()) {
					CleanupStorage storage = hit.transform.GetComponent<CleanupStorage>();
					if (storage.storageType.Equals(itemType)) {
						success = true;
					}
				} 
			}
		}
		return success;
	}

	void SetItem() {
		if (id != 100) {
			SetFrame(id);
		}
		SetCollider();
	}

	/// <summary>
	/// Play, SetFrame, Stop freezes the animated sprite on a single frame.
	/// </summary>
	void SetFrame(int frame) {
		sprite = GetComponentInChildren<tk2dAnimatedSprite>();
		sprite.Play();
		sprite.SetFrame(frame);
		sprite.Stop();
	}

	private void SetCollider() {
		BoxCollider coll = (BoxCollider) collider;
		tk2dSprite spr = transform.GetComponentInChildren<tk2dSprite>();

		Vector3 spriteSize = spr.GetBounds().size;
		// Width and height follow the sprite's bounds; depth keeps the collider's current z
		// extent.
		coll.size = new Vector3(spriteSize.x, spriteSize.y, collider.bounds.size.z);
	}

	private void SetType(int id) {
		// This helper is never called, so the id ranges only hold if itemType is
		// set elsewhere to match.
		if (id >= 0 && id <= 9) {
			itemType = CleanupItemType.Shelf;
		} else if (id >= 10 && id <= 14) {
			itemType = CleanupItemType.Wardrobe;
		} else if (id >= 15 && id <= 19) {
			itemType = CleanupItemType.Toybox;
		} else if (id >= 20 && id <= 25) {
			itemType = CleanupItemType.Trash;
		}
	}

	private void MoveToStorage(bool sound) {
		if (itemType.Equals(CleanupItemType.Toybox)) {
			MoveToPosition(new Vector3[] {viaPos.position, targetPos.position});
		} else if (itemType.Equals(CleanupItemType.Trash)) {
			MoveToPosition(new Vector3[] {viaPos.position, targetPos.position});
		} else {
			MoveToPosition(new Vector3[] {targetPos.position,  Vector3.zero});
		}
		if (sound && !PlaceItemSound.isPlaying) {
			PlaceItemSound.Play();
		}
	}

	/// <summary>
	/// A non-zero second entry is chained as a new call through onComplete with zero after it, so
	/// at most two legs run. E.g. Toybox passes {viaPos, targetPos}: a 0.2 s tween to viaPos, then
	/// another 0.2 s to targetPos.
	/// </summary>
	private void MoveToPosition(Vector3[] pos) {
		iTweenParams p = new iTweenParams();
		p.position = pos[0];
		p.time = 0.2f;
		if (pos[1] != Vector3.zero) {
			p.onComplete = "MoveToPosition";
			p.onCompleteTarget = gameObject;
			p.onCompleteParams = new Vector3[] {pos[1], Vector3.zero};
		}
		iTween.MoveTo(gameObject, p.ToHash());	
	}

	private void ToForeGround() {
		// z comes from the starting z, not the current one, so repeated touches do not push the
		// item further.
		transform.position = new Vector3(transform.position.x, transform.position.y, initPos.z - 3);
	}

	/// <summary>
	/// Turning off both the item collider and its TouchPoint sphere collider keeps a stored item
	/// from being dragged again; stored feeds IsCompleted.
	/// </summary>
	private void LockItem() {
		collider.enabled = false;
		transform.FindChild("TouchPoint").GetComponent<SphereCollider>().enabled = false;
		stored = true;
	}
}
