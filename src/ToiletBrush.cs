/*
 * A draggable toilet brush. A touch detaches it from its parent, dispatching OnBrushTaken the
 * first time, and starts dragging. While dragging, each Update moves the root in x and y under the
 * pointer and raycasts along +z for the dirty part. On a hit it lowers, scales and aims the brush
 * child. Outside the centre radius it also passes a hit to ToiletDirtyCleaner.OnDraw. A miss or a
 * release resets the child and stops bubbles and audio. DirtyCleaned disables input, tweens the
 * brush to moveOutPosition and then dispatches OnBrushMovedOut.
 */
using UnityEngine;

public class ToiletBrush : DispatchingMonoBehaviour {
	public Transform headPosition;
	public Transform rotateCenter;
	public Transform waterCenter;
	public Transform brush;
	public GameObject dirtyPart;
	public Transform moveOutPosition;
	
	public float CenterAreaRadius;
	
	public float heightOffset;
	public float centerOffset;
	public float brushMaxScale;
	public float moveOutTime=1f;
	
	private ToiletDirtyCleaner cleaner;
	
	//for draging
	private Vector3 lastTouchPosition;
	private Vector3 curTouchPosition;
	
	private float brushVerticalAngle;
	private bool isDragging;
	private float brushOriginHeight;
	/// <summary>
	/// Used as the lerp factor deltaTime*30. At 60 fps that is 0.5, closing half the remaining gap
	/// each frame. At 30 fps or slower it reaches 1 and snaps.
	/// </summary>
	private float changeSpeed=30;
	
	private AudioSource brushAudio;
	
	void Start(){
		cleaner=UnityObjectHelper.FindObjectByType<ToiletDirtyCleaner>();
		ToiletGameEventManager.DirtyCleaned+=OnDirtyCleaned;
		
		brushOriginHeight=brush.position.z;
		brushAudio=base.gameObject.GetComponentInChildren<AudioSource>();
	}
	
	void Update(){
		
		if(isDragging){
			DoRaycast();
		}
	}
	
	void OnDestroy(){
		ToiletGameEventManager.DirtyCleaned-=OnDirtyCleaned;
	}
	
	void OnTouch(UnityInputDetectorTouch touch){
		// The parent check makes OnBrushTaken fire only on the first touch that detaches the
		// brush.
		if(transform.parent!=null){
			transform.parent=null;
			DispatchMessage("OnBrushTaken",this);
		}
		isDragging=true;
		ToggleBrushCollision(true);
	}
	
	void OnTouchMove(UnityInputDetectorTouch touch){
		if(transform.parent!=null){
			transform.parent=null;
			DispatchMessage("OnBrushTaken",this);
		}
		isDragging=true;
	}
	
	void OnTouchReleaseAnywhere(){
		if(isDragging){
			isDragging=false;
		}
		ToggleBrushCollision(false);
		cleaner.StopBuble();
		brushAudio.Stop();
	}
	
	void OnDirtyCleaned(){
		isDragging=false;
		(base.gameObject.GetComponent<UnityInputDetectorBehaviour>()).enabled=false;
		ResetRotation();
		
		iTweenParams paras = new iTweenParams();
		paras.position=moveOutPosition.position;
		paras.time=moveOutTime;
		paras.onCompleteTarget=gameObject;
		paras.onComplete="OnMoveOut";
		iTween.MoveTo(gameObject,paras.ToHash());
		brushAudio.Stop();
	}
	
	void OnMoveOut(){
		DispatchMessage("OnBrushMovedOut",this);
	}
	
	private void DoRaycast(){
		UpdateCurPosition();
		
		bool foundDirty =false;
		
		// The root keeps its own z, so only its x and y follow the pointer.
		var newPosition=new Vector3(curTouchPosition.x,curTouchPosition.y,transform.position.z);
		transform.position= newPosition;
		
		var ajustHeadPostion = new Vector3(headPosition.position.x,headPosition.position.y,curTouchPosition.z);
		
		//raycast, find dirty part
		var hits= Physics.RaycastAll(newPosition,Vector3.forward,float.MaxValue);
		for(int i=0;i<hits.Length;i++){
			if(hits[i].transform==dirtyPart.transform){
				KeepScalePerfect();
				
				// Inside the centre radius the brush drops to centerOffset and nothing is cleaned.
				// Outside it, the brush lerps to heightOffset and feeds the cleaner.
				if(!inArea(CenterAreaRadius)){
					var moveTo = Mathf.Lerp(brush.position.z,hits[i].point.z-heightOffset,Time.deltaTime*changeSpeed);
					brush.position=new Vector3(brush.position.x,brush.position.y,moveTo);
					
					RaycastHit cleanerInfo;
					// A second ray from the brush head along the brush's forward axis supplies the
					// texture coordinate that the cleaner erases at.
					if(Physics.Raycast(headPosition.position,brush.forward,out cleanerInfo, float.MaxValue)){
						cleaner.OnDraw(cleanerInfo);
						if(!brushAudio.isPlaying){
							brushAudio.Play();
						}
					}
				}else{
					var moveTo = Mathf.Lerp(brush.position.z,hits[i].point.z-centerOffset,Time.deltaTime*changeSpeed);
					brush.position=new Vector3(brush.position.x,brush.position.y,hits[i].point.z-centerOffset);
				}
				UpdateRotation();
				foundDirty=true;
			}
		}
		
		//did not found dirty part
		if(!foundDirty){
			ResetRotation();
			cleaner.StopBuble();
			brushAudio.Stop();
		}
		
		// The root's z stored here becomes the z of the next curTouchPosition.
		lastTouchPosition=transform.position;
	}
	
	
	private void UpdateCurPosition(){
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		var hits=Physics.RaycastAll(ray,float.MaxValue);
		for(int i=0;i<hits.Length;i++){
			if(hits[i].transform==transform){
				// Only hits on this brush's own collider move the target. If the pointer is off
				// the brush, curTouchPosition keeps its last value.
				curTouchPosition=new Vector3(hits[i].point.x,hits[i].point.y,lastTouchPosition.z);
			}
		}
	}
	
	private void UpdateRotation(){
		brush.LookAt(rotateCenter.position,Vector3.back);
		
		var brushRotation=brush.transform.rotation;
		// The brush first looks at rotateCenter with Vector3.back as up. Then its x and y Euler
		// angles are negated and z is kept.
		brushRotation.eulerAngles=new Vector3(-brushRotation.eulerAngles.x,-brushRotation.eulerAngles.y,brushRotation.eulerAngles.z);
		brush.transform.rotation=brushRotation;
	}
	
	private void ResetRotation(){
		// Resetting also snaps the child back to the root position, which undoes any lowering
		// toward the dirt.
		brush.position=transform.position;
		brush.rotation=transform.rotation;
	}
	
	
	//check whether it is in center area
	private bool inArea(float areaRaius){
		// Only x and y are compared, so height does not affect the centre test.
		var targetPosition= new Vector3(brush.position.x,brush.position.y,0);
		var waterCenterPosition=new Vector3(waterCenter.position.x,waterCenter.position.y,0);
		if(Vector3.Distance(targetPosition,waterCenterPosition)<areaRaius){
			return true;
		}
		return false;
	}
	
	private void ToggleBrushCollision(bool enable)
	{
		var boxCollider=brush.GetComponent<BoxCollider>();
		boxCollider.enabled=enable;
	}
	
	private void KeepScalePerfect(){
		float originHeight=brushOriginHeight;
		float curHeight = brush.position.z;
		float scalingHeight = originHeight-rotateCenter.position.z;
		
		// For example, origin z 0, rotateCenter z 10, brush z 5 and brushMaxScale 2 give
		// |5/-10|*(2-1)+1 = 1.5. rotateCenter must not share the origin height, or scalingHeight
		// is zero.
		float targetScale = Mathf.Abs((curHeight-originHeight)/scalingHeight)*(brushMaxScale-1)+1;
		targetScale=Mathf.Lerp(brush.transform.localScale.x,targetScale,Time.deltaTime*changeSpeed);
		
		brush.transform.localScale =new Vector3(targetScale,targetScale,targetScale);
	}
}
