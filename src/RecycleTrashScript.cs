/*
 * One piece of trash in the recycling game. Half a second after Start it jumps to a random spot
 * near its start and becomes physical. Each frame it casts a ray along +z; over a bin of its own
 * category it opens that bin, and once released it tweens to the bin's TopPoint, bounces down to
 * BottomPoint and plays its category's sound. Touching it sends GiveHint with its category and
 * plays the pickup sound.
 */
using System;
using UnityEngine;
using SGEngine;
using System.Collections.Generic;

public class RecycleTrashScript: DispatchingMonoBehaviour {
	public RecycleTrashCategory category;
	private Vector3 initialPosition;
	private RecycleTrashBinScript targetBin;
	private bool inBin;
	private bool isDragging;
	private AudioSource placedFoodSound;
	private AudioSource placedGlassSound;
	private AudioSource placedPaperSound;
	private AudioSource placedPlasticSound;
	private AudioSource pickupSound;
	
	private void Start() {
		initialPosition = transform.position;
		inBin = false;
		isDragging = false;
		// Every bin becomes a listener, so GiveHint and other dispatches reach all of them.
		List<RecycleTrashBinScript> bins = new List<RecycleTrashBinScript>(UnityObjectHelper.FindObjectsByTypeAsList<RecycleTrashBinScript>());
		bins.ForEach((bin) => {
			AddEventListener(bin.gameObject);
		});
		InitTouchPoint();
		Invoke("SetPosition", 0.5f);
		placedFoodSound = GameObject.Find("PlacedFoodSound").audio;
		placedGlassSound = GameObject.Find("PlacedGlassSound").audio;
		placedPaperSound = GameObject.Find("PlacedPaperSound").audio;
		placedPlasticSound = GameObject.Find("PlacedPlasticSound").audio;
		pickupSound = GameObject.Find("PickupSound").audio;
	}
	
	private void InitTouchPoint() {
		Transform touchPoint = transform.FindChild("TouchPoint");
		if(touchPoint != null) {
			touchPoint.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);		
		}
	}
	
	private void Update() {
		isDragging = GetComponent<PhysicVelocityDrag>().IsDragging();
		// Setting inBin stops this check once the piece is on its way, so the move to the bin
		// starts only once. While the piece is still being dragged over the right bin, that bin is
		// only opened.
		if(!inBin && CheckRayCast(transform.position)) {
			targetBin.OpenBin();
			if(!isDragging) {
				MoveToBin();
				inBin = true;
			}
		}
	}
	
	private void OnTouch() {
		DispatchMessage("GiveHint", category);
		pickupSound.Play();
	}
	
	/// <summary>
	/// Turning off the collider, drag and physics leaves the tweens as the only thing moving the
	/// piece and stops it being grabbed again.
	/// </summary>
	private void MoveToBin() {
		Vector3 pos =  targetBin.transform.FindChild("TopPoint").position;
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.position = pos;
		tweenParams.time = 0.3f;
		tweenParams.onComplete = "MoveInBin";
		tweenParams.onCompleteTarget = gameObject;
		iTween.MoveTo(gameObject, tweenParams.ToHash());
		iTween.RotateBy(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 3f);
		DisableTrash();
	}
	
	private void MoveInBin() {
		// The sound starts 0.3 seconds into the 1-second drop.
		Invoke("PlayPlacedSound", 0.3f);
		Vector3 pos =  targetBin.transform.FindChild("BottomPoint").position;
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.position = pos;
		tweenParams.time = 1f;
		tweenParams.easeType = iTween.EaseType.easeOutBounce;
		iTween.MoveTo(gameObject, tweenParams.ToHash());
	}
	
	private void PlayPlacedSound() {
		if(category.Equals(RecycleTrashCategory.Food)) {
			placedFoodSound.Play();
			
		} else if(category.Equals(RecycleTrashCategory.Glass)) {
			placedGlassSound.Play();
			
		} else if(category.Equals(RecycleTrashCategory.Paper)) {
			placedPaperSound.Play();
			
		} else if(category.Equals(RecycleTrashCategory.Plastic)) {
			placedPlasticSound.Play();
			
		}
	}
	
	private void DisableTrash() {
		GetComponent<BoxCollider>().enabled = false;
		GetComponent<PhysicVelocityDrag>().enabled = false;
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
	}
	
	private bool CheckRayCast(Vector3 pos) {
		RaycastHit[] hits = Physics.RaycastAll(pos, Vector3.forward);
		bool hit = false;
		foreach (RaycastHit item in hits) {
			// If several bins along the ray share the category, the last one in the returned order
			// becomes targetBin. Bins of other categories leave targetBin unchanged.
			if(item.transform != null && item.transform.GetComponent<RecycleTrashBinScript>()) {
				RecycleTrashBinScript bin = item.transform.GetComponent<RecycleTrashBinScript>();
				if(bin.category.Equals(category)) {
					hit = true;
					targetBin = bin;
				}
			}
		}
		return hit;
	}
	
	/// <summary>
	/// Offsets reach up to ±0.7 in x, ±0.35 in y and ±0.1 in z, so a start at (0,0,0) could land at
	/// (0.5,-0.2,0.05). The body stops being kinematic only after this move.
	/// </summary>
	private void SetPosition() {
		float x = 0.7f;
		float y = 0.35f;
		float z = 0.1f;
		float posX = initialPosition.x + UnityEngine.Random.Range(-x, x);
		float posY = initialPosition.y + UnityEngine.Random.Range(-y, y);
		float posZ = initialPosition.z + UnityEngine.Random.Range(-z, z);
		
		initialPosition = new Vector3(posX, posY, posZ);
		transform.position = initialPosition;
		
		SetKinematic(false);
	}
	
	private void SetKinematic(bool enabled) {
		rigidbody.isKinematic = enabled;
	}
	
	public bool InBin() {
		return inBin;
	}
}
