/*
 * Drives a bread slice that the player drags, that can sit in the toaster, and that fades out and
 * destroys itself once the animal eats it. Awake resolves the Model child and its two renderers,
 * normal and toasted. Start wires the toaster, physics drag and touch input. The touch handlers
 * lift and rotate the slice and then drop it. OnDrag raycasts for the animal's mouth, starts a
 * single alpha fade, and the fade's completion destroys the slice and dispatches messages so the
 * next step and next slice can follow.
 */
using UnityEngine;

public class BreakfastBreadSliceBehaviour : DispatchingMonoBehaviour {

	public bool InToaster
	{
		get;
		set;
	}
	private BreakfastAnimalBehaviour animal;
	private BreakfastToastMachineBehaviour toastMachine;
	private Transform model;
	private Renderer rendererReady;
	private Renderer rendererNormal;
	private bool draggingBread;
	private bool isToasted;
	private PhysicDrag physicDrag;
	private bool canPlayAnimationBread = true;
	private Transform pointBringFoodForward;
	public float breadAlpha;
	private bool isFading;
	private AudioSource pickUpBreadSound;

	// Use this for initialization
	void Awake ()
	{
		model = transform.FindChild ("Model");
		rendererNormal = transform.FindChild ("Model/ToastNormal").renderer;
		rendererReady = transform.FindChild ("Model/ToastReady").renderer;
		// Resolved in Awake rather than Start, so toasted state and renderers are ready before any
		// other object's Start queries or sets them.
		NotToasted ();
	}

	void Start ()
	{
		animal = GetAnimal ();
		toastMachine = UnityObjectHelper.FindObjectByType<BreakfastToastMachineBehaviour> ();
		physicDrag = GetComponent<PhysicDrag>();
		InToaster = false;
		EnableNormalBreadRenderer ();
		DisableReadyBreadRenderer ();
		InitiateTouchPoint ();
		// Fades start from this value, so 1 (opaque) means the first fade-out goes 1 → 0.
		breadAlpha = 1f;
		pickUpBreadSound = GameObject.Find("PickUpBreadSound").audio;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	private BreakfastAnimalBehaviour GetAnimal ()
	{
		return UnityObjectHelper.FindObjectByType<BreakfastAnimalBehaviour> ();
	}

	void LateUpdate ()
	{
		// While toasting, the slice's local x follows the toaster's every frame after other
		// updates. Its own y and z are kept, so only vertical motion can come from elsewhere.
		if (InToaster) {
			Vector3 prevLocalPos = transform.localPosition;
			transform.localPosition = new Vector3 (toastMachine.transform.localPosition.x, prevLocalPos.y, prevLocalPos.z);
		}
	}

	void InitiateTouchPoint ()
	{
		Transform touchPoint = transform.FindChild ("TouchPoint");
		if (touchPoint != null) {
			touchPoint.GetComponent<UnityInputDetectorBehaviour> ().addExternalListener (gameObject);
		}
	}

	private void OnTouch(UnityInputDetectorTouch touch)
	{
		draggingBread = true;

		rigidbody.useGravity = false;
		// Unlike the bowl, the held slice stays physics-driven with gravity off, and its model
		// turns to -90° on x.
		rigidbody.isKinematic = false;
		RotateBread();
		pickUpBreadSound.Play();
	}

	private void OnTouchReleaseAnywhere (UnityInputDetectorTouch touch)
	{
		// Fires wherever the finger lifts, so the slice always drops back under gravity.
		draggingBread = false;
		rigidbody.useGravity = true;
	}
	
	private void OnDrag(){
		
		foreach(RaycastHit hit in Physics.RaycastAll(transform.position, Vector3.forward)) {
			
			
			BreakfastAnimalMouth animalMouth = hit.transform.GetComponent<BreakfastAnimalMouth>();
			
			if(hit.transform != null && animalMouth != null){
				if(animal == null)
				{
					animal = GetAnimal();
				}

				if(animal.GetComponentInChildren<HouseAnimal>().IsPlayingAnimation("Eat") == false)
				{
					animalMouth.EatItems(this);
					// isFading lets only one fade tween start, even though drag frames keep
					// hitting the mouth while the fade runs.
					if(isFading == false)
					{
						FadeOutBreadSlice(0f);
						isFading = true;
					}
				}
			}
		}
	}

	void FadeOutBreadSlice (float alpha)
	{
			iTweenParams iTP = new iTweenParams ();
			iTP.from = breadAlpha;
			iTP.to = alpha;
			iTP.time = 0.20f;
			iTP.onUpdate = "UpdateAlpha";
			iTP.onComplete = "CheckAlpha";
			iTP.onCompleteTarget = this.gameObject;
			iTP.onUpdateTarget = this.gameObject;
			// Tweens breadAlpha to the target over 0.2 s. UpdateAlpha writes each step to both
			// renderers, and CheckAlpha runs at the end; for example 1 → 0 ends fully transparent
			// and then destroys the slice.
			iTween.ValueTo (gameObject, iTP.ToHash ());
	}

	void UpdateAlpha (float alpha)
	{
		breadAlpha = alpha;
		// material is this slice's own copy, so other objects sharing the material keep their alpha.
		rendererNormal.material.SetFloat("_OverallAlpha",breadAlpha);
		rendererReady.material.SetFloat("_OverallAlpha",breadAlpha);
	}

	void CheckAlpha ()
	{
		// Destroy takes effect at the end of the frame, so the two messages after it are still
		// dispatched from this object.
		Destroy(gameObject);
		DispatchMessage("OnOneActionFinish",null);
		DispatchMessage("DelayBreadSliceSpawnTime",null);
	}

	public void FadeInBreadSlice (float alpha)
	{
		iTweenParams iTP = new iTweenParams ();
		iTP.from = breadAlpha;
		iTP.to = alpha;
		iTP.time = 0.30f;
		iTP.onUpdate = "NewAlpha";
		iTP.onUpdateTarget = this.gameObject;
		// Same as the fade-out but over 0.3 s and with no completion step, so the slice stays
		// alive.
		iTween.ValueTo (gameObject, iTP.ToHash ());

	}

	void NewAlpha (float alpha)
	{
		breadAlpha = alpha;
		rendererNormal.material.SetFloat("_OverallAlpha",breadAlpha);
		rendererReady.material.SetFloat("_OverallAlpha",breadAlpha);
	}

	public void RotateBread ()
	{
		iTweenParams iTP = new iTweenParams ();
		iTP.rotation = new Vector3(-90,0,0);
		iTP.speed = 100;
		iTP.isLocal = true;
		// Turns only the Model child in local space; the root and its physics body keep their
		// orientation.
		iTween.RotateTo (model.gameObject, iTP.ToHash ());
	}

	public void ReRotateBread ()
	{
			iTweenParams iTP = new iTweenParams ();
			iTP.rotation = new Vector3(45,0,0);
			iTP.speed = 30;
			iTP.isLocal = true;
			iTween.RotateTo (model.gameObject, iTP.ToHash ());
	}

	public void GetBringSliceForward()
	{

		pointBringFoodForward = UnityObjectHelper.FindObjectByType<Game3Step1>().transform.Find("PointBringFoodForward");
		
		float defPosZ = pointBringFoodForward.transform.position.z;
		// Only z changes, to PointBringFoodForward's z, so the slice is drawn in front.
		transform.position = new Vector3(transform.position.x,transform.position.y, defPosZ);
	}

	public bool IsToasted ()
	{
		return isToasted;
	}

	public void SetIsToasted ()
	{
		isToasted = true;
	}

	public void NotToasted ()
	{
		isToasted = false;
	}

	public bool DraggingBread ()
	{
		return draggingBread;
	}

	public void SetDraggingBreadFalse ()
	{
		draggingBread = false;
	}

	public bool CanPlayAnimationBread ()
	{
		return canPlayAnimationBread;
	}

	public void SetCanPlayAnimationBreadTrue ()
	{
		canPlayAnimationBread = true;
	}

	public void EnablePhysicDragBread ()
	{
		physicDrag.enabled = true;
	}
	
	public void DisablePhysicDragBread ()
	{
		physicDrag.enabled = false;
	}

	public void EnableIsKinematic ()
	{
		rigidbody.isKinematic = true;
	}

	public Vector3 GetModelPos ()
	{
		return model.localPosition;
	}
	
	public void EnableNormalBreadRenderer ()
	{
		rendererNormal.enabled = true;
	}
	
	public void DisableNormalBreadRenderer ()
	{
		rendererNormal.enabled = false;
	}

	public void EnableReadyBreadRenderer ()
	{
		rendererReady.enabled = true;
	}
	
	public void DisableReadyBreadRenderer ()
	{
		rendererReady.enabled = false;
	}

	public void EnableBreadCollider ()
	{
		collider.enabled = true;
		Transform touchPoint = transform.FindChild ("TouchPoint");
		// The TouchPoint child's collider is toggled too, so disabling also stops touches reaching
		// the slice.
		touchPoint.collider.enabled = true;
	}
	
	public void DisableBreadCollider ()
	{
		collider.enabled = false;
		Transform touchPoint = transform.FindChild ("TouchPoint");
		touchPoint.collider.enabled = false;
	}
}
