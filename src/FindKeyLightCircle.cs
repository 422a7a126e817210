/*
 * Runs the draggable light circle used to search for the key. It starts hidden and locked, and
 * ShowCircle pops it in and then unlocks it. While unlocked it can be dragged or tweened to a
 * screen point. Each LateUpdate pushes it back if it lies over the animal, then checks its
 * viewport distance to the key target. Once within reach, it locks for good, glides onto the
 * target, grows, fades its halo, plays a sound and sends "OnTargetFound".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FindKeyLightCircle : DispatchingMonoBehaviour {

	public Camera animalCamera;
	public Camera cameraOverride;
	
	FindKeyTarget keyTarget;
	/// <summary>
	/// Maximum viewport-space distance at which the target counts as found.
	/// </summary>
	private float distanceTargetReached = 0.1f;
	private tk2dSprite haloSprite;
	private Camera cameraInUse;
	private bool targetReached = false;
	private bool isLocked=false;
	/// <summary>
	/// Last position not over the animal, which KeepAwayFromAnimal returns to.
	/// </summary>
	private Vector3 lastPosition=Vector3.zero;
	private Drag drag;
	private FindKeySounds sounds;

	void Awake () {
		// Chosen in Awake so the camera is ready before Start and LateUpdate use it.
		PrepareCamera();
	}

	// Use this for initialization
	void Start () {
		keyTarget = UnityObjectHelper.FindObjectByType<FindKeyTarget>();
		haloSprite = GetComponentInChildren<tk2dSprite>();
		drag = GetComponent<Drag>();
		sounds = GetComponentInChildren<FindKeySounds>();
		// Locking is safe here only because drag was assigned on the line above; LockCircle uses
		// it.
		LockCircle(true);
		DisableCircleRenderers();		
	}
	
	void PrepareCamera() {
		bool overrideIsSet = cameraOverride != null;
		cameraInUse = (overrideIsSet) ? cameraOverride : Camera.main; 
	}
	
	public void MoveCircleToScreenPoint(Vector2 screenPoint) {
		if(isLocked==false){
	        // Screen z is 0 here; the z that results is then replaced by the circle's own z so
	        // depth is unchanged.
	        Vector3 theNewPosition=cameraInUse.ScreenToWorldPoint(new Vector3(screenPoint.x,screenPoint.y));
	        theNewPosition=Vector3Helper.ModifyZ(theNewPosition, transform.position.z);
			iTweenParams hash = new iTweenParams();
			hash.position=theNewPosition;
			hash.speed=1f; 
			hash.easeType = iTween.EaseType.spring;
			iTween.MoveTo(gameObject, hash.ToHash());
		}
    }
    
    public void OnDragStart() {
    	// Removes any running iTween so a tween from MoveCircleToScreenPoint does not fight the
    	// finger.
    	iTween itween = GetComponent<iTween>(); 
    	if(itween != null) {
    		Destroy(itween);		
    	}
    }
    
    public bool AssertOverAnimal() {
    	bool result=false;
    	// The viewport position comes from cameraInUse, but the ray is cast from animalCamera at
    	// that same viewport point.
    	Ray ray=animalCamera.ViewportPointToRay(GetViewportPosition());
    	RaycastHit hit;
    	if(Physics.Raycast(ray,out hit)){
    	    if((hit.transform!=null) && hit.transform.GetComponent<FindKeyAnimal>()){
    	       result=true;
    	    }
    	}
    	return result;
    }
    
    void KeepAwayFromAnimal() {
    	if(AssertOverAnimal()){
    		transform.position=lastPosition;
    	}else{
    		lastPosition=transform.position;
    	}
    }
	
	/// <summary>
	/// Runs after drag and tween updates in the frame, so the animal check and the target check see
	/// the final position for that frame.
	/// </summary>
	void LateUpdate () {
		KeepAwayFromAnimal();
		if(targetReached == false && isLocked==false) {
			Vector3 targetViewportPosition = GetTargetViewportPosition();
			if(AssertTargetReached(targetViewportPosition)) {
				targetReached = true;
				LockCircle(true);
				MoveOverTarget(targetViewportPosition);
			}
		}
	}
	
	private Vector3 GetTargetViewportPosition() {
        Vector3 targetViewportPosition = keyTarget.GetViewportPosition(); 		
        // Giving the target the circle's own viewport z makes the distance depend on x and y only;
        // for example, circle (0.5,0.5) and target (0.55,0.58) are about 0.094 apart, which counts
        // as reached.
        targetViewportPosition = Vector3Helper.ModifyZ(targetViewportPosition, GetViewportPosition().z);
        return targetViewportPosition;
	}
	
	private bool AssertTargetReached(Vector3 targetViewportPosition) {
		bool result=false;
		float currentDistanceFromTarget = Vector3.Distance(targetViewportPosition, GetViewportPosition());
		if(currentDistanceFromTarget <= distanceTargetReached) {
			result=true;
		}
		return result;
	}
	
	private Vector3 GetViewportPosition() {
	    return cameraInUse.WorldToViewportPoint(transform.position);
	}
	
	private void EnableCircleRenderers() {
		ToggleCircleRenderers(true);
	}
	
	private void DisableCircleRenderers() {
		ToggleCircleRenderers(false);
	}
	
	private void ToggleCircleRenderers(bool isEnabled) {
		List<Renderer> circleRenderers = new List<Renderer>(GetComponentsInChildren<Renderer>());
		circleRenderers.ForEach(delegate(Renderer circleRenderer){
			circleRenderer.enabled = isEnabled;
		});
	}

	public void ShowCircle() {
		EnableCircleRenderers();
		ScalePunchCircle();
	}
	
	/// <summary>
	/// iTween callback at the end of the pop-in; the circle becomes draggable only now.
	/// </summary>
	void OnCircleShown() {
		LockCircle(false);
		DispatchMessage("OnLightCircleShown", this);
	}

	// Tween Actions
	
	private void ScalePunchCircle() {
		iTweenParams hash = new iTweenParams();
		// ScaleFrom starts at zero scale and tweens up to the current scale.
		hash.scale = Vector3.zero; 
		hash.time = 0.8f;
		hash.easeType = iTween.EaseType.easeOutBack;
		hash.onComplete = "OnCircleShown";
		hash.onCompleteTarget = gameObject;
		iTween.ScaleFrom(gameObject, hash.ToHash());
	}
	

	/// <summary>
	/// A locked circle has no collider and no Drag, and any drag already in progress is stopped.
	/// </summary>
	private void LockCircle (bool isLocked) {
		collider.enabled = !isLocked;
		drag.enabled=!isLocked;
		if(isLocked == true) {
			GetComponent<Drag>().StopDragging();
		}
		this.isLocked = isLocked;
	}
	
	private void MoveOverTarget(Vector3 targetViewportPosition) {
        Vector3 p = cameraInUse.ViewportToWorldPoint(targetViewportPosition);				
		iTweenParams hash = new iTweenParams();
		hash.position=p;
		hash.speed=1.0f;
		hash.onComplete="OnOverTarget";
		hash.onCompleteTarget=gameObject;
		iTween.MoveTo(gameObject, hash.ToHash());
	}
	
	/// <summary>
	/// iTween callback once the circle sits on the target; it plays the scale-up, halo fade and
	/// sound, and announces the find.
	/// </summary>
	void OnOverTarget() {
		ScaleUpCircle();
		FadeOutHalo();
		sounds.PlayKeyShakeSound();
		DispatchMessage("OnTargetFound", null);
	}
	
	private void ScaleUpCircle() {
		iTweenParams hash = new iTweenParams();
		// Grows to 20x on x and y over 2 seconds, after a 1 second delay.
		hash.scale = new Vector3(20, 20, 1); 
		hash.time = 2f;
		hash.delay = 1f;
		iTween.ScaleTo(gameObject, hash.ToHash());
	}
	
	private void FadeOutHalo() {
		Hashtable table = new Hashtable();
		table.Add("color", Color.clear);
		table.Add("time", 2f);
		table.Add("delay", 2f);
		iTween.ColorTo(haloSprite.gameObject, table);
	}
}
