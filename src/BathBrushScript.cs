/*
 * Lets the player drag a brush over the animal. On each drag frame a ray is cast along the brush's
 * forward axis. If it touches a BathAnimalScript, the animal plays its itch animation and the
 * brushing sound starts; otherwise the animal goes idle. When the drag ends, the brush tweens back
 * to the position captured at Start and the animal is set idle.
 */
using UnityEngine;
using SGEngine;

public class BathBrushScript : DispatchingMonoBehaviour {
	
	private Vector3 initPosition;
	private AudioSource brushingSound;
	
	private void Start() {
		initPosition = transform.position;
		brushingSound = GameObject.Find("BrushingSound").audio;
		Transform touchPoint = transform.FindChild("TouchPoint");
		// Drag events come from the TouchPoint child's input detector, which forwards them to this
		// object.
		touchPoint.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
	}
	
	private void OnDrag() {
		CheckRayCast();
	}
	
	private void OnDragEnd() {
		MoveToInit();
		UnityObjectHelper.FindObjectByType<BathAnimalScript>().ShowSitIdle();
	}
	
	private void MoveToInit() {
		iTweenParams iTweenParams = new iTweenParams();
		iTweenParams.position = initPosition;
		iTweenParams.speed = 3f;
		iTween.MoveTo(gameObject, iTweenParams.ToHash());
	}
	
	private bool CheckRayCast() {
		bool hit = false;
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		RaycastHit[] hits = Physics.RaycastAll(transform.position, forward);
		if(hits.Length == 0) {
			UnityObjectHelper.FindObjectByType<BathAnimalScript>().ShowSitIdle();
		}
		// A hit on any of the returned colliders counts, so other colliders lying along the ray do
		// not block the brush.
		for(int i = 0; i < hits.Length; i++) {
			RaycastHit rayHit = hits[i];
			if(rayHit.transform != null && rayHit.transform.GetComponent<BathAnimalScript>()) {
				hit = true;
			}
		}
		if(hit) {
			UnityObjectHelper.FindObjectByType<BathAnimalScript>().ShowShowerItch();
			if(!brushingSound.isPlaying) {
				brushingSound.Play();
			}
		} else {
			UnityObjectHelper.FindObjectByType<BathAnimalScript>().ShowSitIdle();
		}

		return hit;
	}
	
}
