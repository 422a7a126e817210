/*
 * Lets the player drag a utensil out of the washing machine along a fixed plane and drop it on its
 * target. Until UnloadSteam sends OnSteamStopped, a touch only lifts it 0.3 and drops it back
 * while the house animal screams. Once cool, a touch starts a drag that Update follows each frame.
 * Releasing over targetCollider tweens it onto targetTransform and notifies its container;
 * otherwise it returns to where the drag began. While it tweens, all box colliders under its
 * parent are off, so no sibling can be grabbed.
 */
using UnityEngine;

public class UnloadUtensilDrag : DispatchingMonoBehaviour {
	public Transform targetTransform;
	public Transform targetCollider;
	public Transform dragPlaneCentre;
	public AudioSource pickupSound;
	public AudioSource placeSound;
	
	private bool dragging;
	private bool tooHot;
	private Vector3 screen;
	private Vector3 originPosition;
	private Quaternion originRotation;
	private Plane dragPlane;
	
	private void Awake () {
	}
	
	private void Start () {
		tooHot = true;
		// The drag plane passes through dragPlaneCentre and faces along its forward axis.
		dragPlane = new Plane(dragPlaneCentre.forward, dragPlaneCentre.position);
		UnloadSteam unloadSteam = UnityObjectHelper.FindObjectByType<UnloadSteam>();
		unloadSteam.AddEventListener(gameObject);
	}

	private void Update () {
		if (dragging) {
			transform.rotation = targetTransform.rotation;
			UpdatePosition();
		} 
	}
	
	private void UpdatePosition() {
		Ray cameraRay = Camera.main.ScreenPointToRay(GetTouchPosition());
		float rayDistance;
		// If the touch ray is parallel to the plane or points away from it, the utensil stays
		// where it was.
		if (dragPlane.Raycast(cameraRay, out rayDistance)) {
			transform.position = cameraRay.GetPoint(rayDistance);
		}
	}

	bool HitTarget() {
		Ray r = Camera.main.ScreenPointToRay(GetTouchPosition());
		// Any hit along the whole ray counts, so colliders in front of the target do not block it.
		RaycastHit[] hits = Physics.RaycastAll(r, float.MaxValue);
		
		for (int i = 0; i < hits.Length; ++i) {
			if (hits[i].transform == targetCollider.transform) {
				return true;
			}
		}
		return false;
	}
	
	void OnTouch(UnityInputDetectorTouch touch) {

		// Only the first finger drives the drag.
		if (touch.fingerId == 0) {
			if (tooHot) {
				Debug.Log("tooHot");
				// DragALittle sets dragging, so the StopDragging that follows runs and sends the
				// raised utensil back through MoveBack.
				DragALittle();
				StopDragging();

				HouseAnimal houseAnimal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
				if (houseAnimal != null) {
					houseAnimal.animalSound.StopCurSound();
					houseAnimal.animalSound.PlaySound("Scream");
				}
			} else {
				StartDragging();
				pickupSound.Play();
			}
		} 
	}
	
	void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch) {
		if (touch.fingerId == 0) {
			StopDragging();
		} 
	}
	
	public void StartDragging() {
		originPosition = transform.position;
		originRotation = transform.rotation;

		transform.rotation = targetTransform.rotation;
		UpdatePosition();
		dragging = true;

	}

	private void DragALittle() {
		originPosition = transform.position;
		originRotation = transform.rotation;
		
		Vector3 raisedPosition = transform.position;
		raisedPosition.y += 0.3f;
		
		transform.position = raisedPosition;

		dragging = true;
		
	}
	
	private Vector3 GetTouchPosition() {
		if (Application.isEditor) {
			return Input.mousePosition;
		} else {
			return (Vector3) Input.touches[0].position;
		}
	}
	
	void MoveBack() {
		ToggleUntensilsCollider(false);
		
		iTweenParams p = new iTweenParams();
		p.position = originPosition;
		
		// E.g. an origin x rotation of 30 degrees and height 0.3 give offsetX = tan 30° × 0.3 ≈
		// 0.17. The first leg goes to origin x minus 0.17 at the current height, then
		// ResetToOrigin lowers the utensil to the origin in 0.5 s.
		float height = transform.position.y - originPosition.y;
	    float offsetX = Mathf.Tan(Mathf.Deg2Rad * originRotation.eulerAngles.x) * height;
		p.position.x -= offsetX;
		p.position.y = transform.position.y;
		p.speed = 5;
		p.onComplete = "ResetToOrigin";
		p.onCompleteTarget = gameObject;
		iTween.MoveTo(gameObject, p.ToHash());
	}

	void ResetToOrigin() {
		iTweenParams p = new iTweenParams();
		p.position = originPosition;
		p.time = 0.5f;
		// Colliders come back on only after this final tween, through onComplete with true as its
		// argument.
		p.onComplete = "ToggleUntensilsCollider";
		p.onCompleteParams = true;
		p.onCompleteTarget = gameObject;
		iTween.MoveTo(gameObject, p.ToHash());
		
		iTween.RotateTo(gameObject, originRotation.eulerAngles, 0.1f);
	}

	void MoveToTarget() {
		ToggleUntensilsCollider(false);
		
		iTweenParams p = new iTweenParams();
		p.position = targetTransform.position;
		p.time = 0.5f;
		p.onComplete = "OnTarget";
		p.onCompleteTarget = gameObject;
		iTween.MoveTo(gameObject, p.ToHash());
		
		iTween.RotateTo(gameObject, targetTransform.rotation.eulerAngles, 0.5f);
		
		// Listeners learn of the drop before the tween ends; the container on targetTransform's
		// parent counts the item.
		DispatchMessage("OnDragToTarget", this);
		
		UnloadContainer container = targetTransform.parent.GetComponent<UnloadContainer>();
		container.OnItemIn();
	}

	public void ToggleCollider(bool enable) {
		gameObject.collider.enabled = enable;
	} 

	private void ToggleUntensilsCollider(bool enable) {
		BoxCollider[] colliders = transform.parent.GetComponentsInChildren<BoxCollider>();
		for (int i = 0; i < colliders.Length; ++i) {
			colliders[i].enabled = enable;
		}
	}

	void OnTarget() {
		placeSound.Play();
		
		GameObject poof = GameObject.Find("PoofSparks");
		if (poof != null) {
			// Projects the utensil's screen point onto the drag plane so the poof appears on that
			// plane.
			Ray r = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(transform.position));
			
			float rayDistance;				
			if (dragPlane.Raycast(r, out rayDistance)) {
				poof.transform.position = r.GetPoint(rayDistance);
			}
			
			poof.transform.LookAt(Camera.main.transform);
			
			AreaSparks areaSparks = poof.GetComponentInChildren<AreaSparks>();
			areaSparks.StartSparks();
		}

		ToggleUntensilsCollider(true);
		// A placed utensil is not picked up again, so its container counts it once.
		Destroy(this);
	}
	
	public void StopDragging() {
		if (dragging) {
			dragging = false;
			
			if (HitTarget()) {
				MoveToTarget();
			} else {
				MoveBack();
			}
		}
	}
	
	public bool IsDragging() {
		return dragging;
	}

	void OnSteamStopped() {
		tooHot = false;
	}
}
