/*
 * Runs the drag-controlled shower head. Starting a drag plays the particles, sends
 * ToggleTrigger(true) to the water colliders and makes the duck collider solid; ending it reverses
 * each of these and tweens back to ShowerPosition. On each drag frame the animal shows the shower
 * pose when under the head and idles otherwise, while Update clamps the position. MoveToScene,
 * sent by the step once soaping is done, slides the shower in.
 */
using UnityEngine;
using System.Collections.Generic;
using SGEngine;

public class BathShowerScript : DispatchingMonoBehaviour {
	
	public GameObject waterPrefab;
	public CapsuleCollider duckCollider;
	
	private Vector3 initPosition;
	private ParticleSystem particles;
	private bool movedToScene;
	private AudioSource showerSound;
	private AudioSource slideInSound;
	private AudioSource slideOutSound;
	
	private void Start() {
		initPosition = GameObject.Find("ShowerPosition").transform.position;
		particles = GetComponentInChildren<ParticleSystem>();
		// Each BathShowerWaterScript in the scene becomes a listener, so a ToggleTrigger dispatch
		// reaches all of them.
		List<BathShowerWaterScript> waters = new List<BathShowerWaterScript>(UnityObjectHelper.FindObjectsByTypeAsList<BathShowerWaterScript>());
		waters.ForEach((item) => {
			AddEventListener(item.gameObject);
		});
		showerSound = GameObject.Find("ShowerSound").audio;
		slideInSound = GameObject.Find("SlideInSound").audio;
		slideOutSound = GameObject.Find("SlideOutSound").audio;
	}
	
	private void Update() {
		RestrictDrag();
	}
	
	private void RestrictDrag() {
		// Keeps the drag within y ≥ 0.8 and -0.8 ≤ x ≤ 1. For example, a drag to (1.4, 0.5) is
		// pulled back to (1, 0.8) in the same frame.
		if(transform.position.y <= 0.8f) {
			transform.position = Vector3Helper.ModifyY(transform.position, 0.8f);
		}
		if(transform.position.x <= -0.8f) {
			transform.position = Vector3Helper.ModifyX(transform.position, -0.8f);
		}
		if(transform.position.x >= 1f) {
			transform.position = Vector3Helper.ModifyX(transform.position, 1f);
		}
	}
	
	private void OnDragStart() {
		DispatchMessage("ToggleTrigger", true);
		particles.Play();
		duckCollider.isTrigger = false;
	}
	
	private void OnDrag() {
		bool hit = false;
		// The ray starts at the shower's x and y but at the animal point's depth, then points
		// straight down. This way only the horizontal position decides whether the animal is under
		// the water.
		Vector3 rayPosition = new Vector3(transform.position.x, transform.position.y, GameObject.Find("BathAnimalPoint").transform.position.z);
		RaycastHit[] hits = Physics.RaycastAll(rayPosition, Vector3.down);
		foreach (RaycastHit item in hits) {
			if(item.transform.GetComponent<HouseAnimal>()) {
				hit = true;
			}
		}
		if(hit) {
			// The happy pose is not interrupted here, and the shower pose is not restarted while
			// it is already playing.
			if(!GetAnimal().GetComponent<HouseAnimal>().IsPlayingAnimation("shower") && !GetAnimal().GetComponent<HouseAnimal>().IsPlayingAnimation("sitdown_happy")) {
				GetAnimal().ShowShower();
			}
		} else {
			if(!GetAnimal().GetComponent<HouseAnimal>().IsPlayingAnimation("sitdown_idle") && !GetAnimal().GetComponent<HouseAnimal>().IsPlayingAnimation("sitdown_happy")) {
				GetAnimal().ShowSitIdle();
			}
		}
		if(!showerSound.isPlaying) {
			showerSound.Play();
		}
	}
	
	private void OnDragEnd() {
		duckCollider.isTrigger = true;
		DispatchMessage("ToggleTrigger", false);
		MoveToInit();
		ShowSitIdle();
		particles.Stop();
		if(showerSound.isPlaying) {
			showerSound.Stop();
		}
	}
	
	private BathAnimalScript GetAnimal() {
		return UnityObjectHelper.FindObjectByType<BathAnimalScript>();
	}
	
	private void MoveToScene() {
		// The flag limits the slide-in and its sound to the first call. The step may send this
		// message on every frame while it counts as soaped.
		if(!movedToScene) {
			iTweenParams iTweenParams = new iTweenParams();
			iTweenParams.position = GameObject.Find("ShowerPosition").transform.position;
			iTweenParams.speed = 1f;
			iTweenParams.easeType = iTween.EaseType.easeOutBack;
			iTween.MoveTo(gameObject, iTweenParams.ToHash());
			slideInSound.Play();
		}
		movedToScene = true;
	}
	
	private void MoveToInit() {
		iTweenParams iTweenParams = new iTweenParams();
		iTweenParams.position = initPosition;
		iTweenParams.speed = 3f;
		// Idle is requested again when the return tween finishes, in addition to the immediate
		// call in OnDragEnd.
		iTweenParams.onComplete = "ShowSitIdle";
		iTweenParams.onCompleteTarget = gameObject;
		iTween.MoveTo(gameObject, iTweenParams.ToHash());
	}
	
	private void ShowSitIdle() {
		GetAnimal().ShowSitIdle();	
	}
}
