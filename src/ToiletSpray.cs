/*
 * A draggable spray bottle. The first touch detaches it and dispatches OnSprayTaken. Each drag
 * move casts a camera ray through the detect point and sprays an undropped bacterium it finds, as
 * long as the spray animation is not already playing. CleanAll disables its collider and input,
 * then tweens it to moveOutPosition, waiting 0.5 s first if the animation is playing.
 * OnSprayMovedOut is dispatched when the tween ends.
 */
using UnityEngine;

public class ToiletSpray : DispatchingMonoBehaviour {
	public Transform moveOutPosition;
	public Transform bacterialDetectPosition;
	public ParticleSystem particles;
	
	private GameStepInfo stepInfo;
	private AudioSource sprayAudio;
	
	private float moveOutTime =1f;
	
	// Use this for initialization
	void Start () {
		ToiletGameEventManager.CleanAll+=OnAllBacterialClean;
		stepInfo = UnityObjectHelper.FindObjectByType<GameStepInfo>();
		sprayAudio=base.gameObject.GetComponentInChildren<AudioSource>();
	}
	
	void OnDestroy(){
		ToiletGameEventManager.CleanAll-=OnAllBacterialClean;
	}
	
	void OnTouch(UnityInputDetectorTouch touch){
		if(transform.parent!=null){
			transform.parent=null;
			DispatchMessage("OnSprayTaken",this);
		}
	}
	
	void OnTouchMove(UnityInputDetectorTouch touch){
		// The detect point is turned into a screen point and back into a camera ray, so it hits
		// whatever lies behind the nozzle from the camera's view.
		var ray =stepInfo.camera.ScreenPointToRay(stepInfo.camera.WorldToScreenPoint(bacterialDetectPosition.position));
		
		var targetPosition=bacterialDetectPosition.position;
		
		var hits= Physics.RaycastAll(ray,float.MaxValue);
		
		bool foundBacterial =false;
		for(int i=0;i<hits.Length;i++){
		 	if(hits[i].transform.GetComponent<ToiletBacteria>()!=null){
		 		var bacterial=hits[i].transform.GetComponent<ToiletBacteria>();
		 		// The animation check limits spraying to one bacterium per playback of
		 		// "toiletspray".
		 		if(!animation.IsPlaying("toiletspray") && !bacterial.IsDropped()){
					PlaySpray();
					bacterial.OnSpray();
		 		}
		 		
		 		foundBacterial=true;
		 	}
		 }
	
	}
	
	void OnAllBacterialClean(){
		collider.enabled=false;
		(base.gameObject.GetComponent<UnityInputDetectorBehaviour>()).enabled=false;
		if(animation.IsPlaying("toiletspray")){
			// The half-second delay lets the current spray animation run before the tween starts.
			Invoke("MoveOut",0.5f);
		}else{
			MoveOut();
		}
	}
	
	void MoveOut(){
		gameObject.collider.enabled=false;
		// Dragging is stopped so that the Drag component does not fight the move-out tween.
		Drag drag = gameObject.GetComponent<Drag>();
		drag.StopDragging();
		
		iTweenParams paras = new iTweenParams();
		paras.position=moveOutPosition.position;
		paras.time=moveOutTime;
		paras.onCompleteTarget=gameObject;
		paras.onComplete="OnMoveOut";
		
		iTween.MoveTo(gameObject,paras.ToHash());
	}
	
	void OnMoveOut(){
		DispatchMessage("OnSprayMovedOut",this);
	}
	
	private void PlaySpray(){
		animation.Play("toiletspray");
		particles.Play();
		sprayAudio.Play();
	}
	
	private void StopParticle(){
		particles.Stop();
	}
	
	public void MakePixelPerfect(){
		var sprites =gameObject.GetComponentsInChildren<tk2dSprite>();
		for(int i=0;i<sprites.Length;i++){
			sprites[i].MakePixelPerfect();
		}
	}
}
