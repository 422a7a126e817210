/*
 * Draggable key that ends up in the animal's hand. It starts with dragging off and wiggles every
 * three seconds while dragging is on and it is not held. When dropped, it raycasts forward to
 * check whether it is over a FindKeyAnimal. A successful drop turns dragging off, fades the sprite
 * out, moves the key to the animal's right hand at half size once the fade completes, fades it
 * back in and dispatches OnKeyTargetGivenToAnimal.
 */
using System.Collections;
using UnityEngine;

public class FindKeyTarget : DispatchingMonoBehaviour {
	public Camera cameraOverride;
	private Camera cameraInUse;

	private Drag drag;
	private FindKeyAnimal animal;
	private FindKeySounds sound;

	private void Awake() {
		drag = GetComponent<Drag>();
		DisableDragging();

		PrepareCamera();
		sound = UnityObjectHelper.FindObjectByType<FindKeySounds>();
	}

	public void DoPunchScaleIfNotDragged() {
		if (drag.enabled && !drag.IsDragging()) {
			PunchScale();
			sound.PlayKeyShakeSound();
		}
		// Any pending repeat is cancelled before the next one is scheduled, so repeated calls keep
		// a single 3-second loop. The loop keeps rescheduling after dragging is off, and only the
		// wiggle is skipped.
		CancelInvoke("DoPunchScaleIfNotDragged");
		Invoke("DoPunchScaleIfNotDragged", 3);
	}

	private void PunchScale() {
		iTweenParams hash = new iTweenParams();
		hash.name = "PunchScale";
		hash.amount = new Vector3(1.1f, 1.1f, 1);
		hash.time = 2;
		hash.easeType = iTween.EaseType.easeOutCubic;
		
		iTween.PunchScale(gameObject, hash.ToHash());
	}

	private void PrepareCamera() {
		bool overrideAvailable = cameraOverride != null;
		cameraInUse = overrideAvailable ? cameraOverride : Camera.main;
	}

	private void OnDragStart() {
		sound.PlayKeyPickupSound();
	}

	public void OnDragEnd() {
		bool isOverAnimal = AssertOverAnimal(out animal);

		if (isOverAnimal) {
			DisableDragging();
			DisappearKey();

			DispatchMessage("OnKeyTargetGivenToAnimal", this);
		}
	}

	private bool AssertOverAnimal(out FindKeyAnimal animal) {
		bool found = false;
		animal = null;
		
		RaycastHit hit;
		// The ray goes along +z from the key's position, so the animal's collider must lie behind
		// the key in depth.
		bool somethingHit = Physics.Raycast(transform.position, Vector3.forward, out hit);

		if (somethingHit && hit.transform != null && hit.transform.GetComponent<FindKeyAnimal>()) {
			animal = hit.transform.GetComponent<FindKeyAnimal>();
			found = true;
		}

		return found;
	}

	private void AttachToAnimal() {
		// Stops the wiggle by the tween name set in PunchScale, so it can't fight the new scale.
		iTween.Stop(gameObject, "PunchScale");

		Transform animalPoint = animal.GetComponent<HouseAnimal>().GetHandPointRight();
		Transform tr = transform;

		tr.localScale = 0.5f * Vector3.one;
		tr.parent = animalPoint;
		tr.localPosition = Vector3.zero;
		tr.localRotation = Quaternion.Euler(0, 0, 90);

		AppearKey();
	}

	private void AppearKey() {
		Hashtable hash = new Hashtable();
		hash.Add("color", new Color(1, 1, 1, 1));
		hash.Add("time", 0.15f);
		hash.Add("easetype", iTween.EaseType.easeInCubic);

		iTween.ColorTo(GetComponentInChildren<tk2dSprite>().gameObject, hash);
	}

	private void DisappearKey() {
		Hashtable hash = new Hashtable();
		hash.Add("color", new Color(1, 1, 1, 0));
		hash.Add("time", 0.15f);
		hash.Add("easetype", iTween.EaseType.easeInCubic);
		hash.Add("oncomplete", "AttachToAnimal");
		hash.Add("oncompletetarget", gameObject);

		iTween.ColorTo(GetComponentInChildren<tk2dSprite>().gameObject, hash);
	}

	public Vector3 GetViewportPosition() {
		return cameraInUse.WorldToViewportPoint(transform.position);
	}

	public void EnableDragging() {
		ToggleDragging(true);
	}

	public void DisableDragging() {
		ToggleDragging(false);
	}

	private void ToggleDragging(bool isDragEnabled) {
		drag.enabled = isDragEnabled;
		drag.offscreenPrevention = isDragEnabled;
	}
}
