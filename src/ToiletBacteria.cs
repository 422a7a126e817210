/*
 * Each bacterium stays frozen in place until it is sprayed. OnSpray then turns on gravity with
 * rotation still locked, plays the scared animation and a scream, and raises DropABacteria one
 * time. The first contact with the water collider removes all constraints. WaterSinked pushes the
 * bacterium upward and disables its sphere collider. Every frame its uniform scale follows its z
 * height.
 */
using UnityEngine;

public class ToiletBacteria : MonoBehaviour {
	public float minHeight;
	public float maxHeight;
	public float minScale;
	
	private float mPreHeight;
	private float mScalar;
	
	private bool isDropped;
	private bool isInWater;
	
	private Animation mAnimation;
	private GameObject waterCollider;
	
	private AudioSource[] screamSound;
	
	void Awake(){
		if(waterCollider==null){
			waterCollider=UnityObjectHelper.FindObjectByType<ToiletWaterCollider>().gameObject;
		}
		ToggleGravity(false);
	}
	
	// Use this for initialization
	void Start () {
		isDropped=false;
		isInWater=false;
		// This is the scale change per unit of height, so maxHeight must differ from minHeight.
		// For example, minScale 0.5, minHeight 0 and maxHeight 10 give 0.05, so the scale is 0.5
		// at z=10 and 1.0 at z=0.
		mScalar=(1-minScale)/(maxHeight-minHeight);
		mPreHeight=transform.position.z;
		ToiletGameEventManager.WaterSinked+=FlushAway;
		mAnimation=GetComponentInChildren<Animation>();
		
		PrepareSound();
	}
	
	void PrepareSound(){
		screamSound=new AudioSource[3];
		screamSound[0]=(GameObject.Find("BacterialScream1")).audio;
		screamSound[1]=(GameObject.Find("BacterialScream2")).audio;
		screamSound[2]=(GameObject.Find("BacterialScream3")).audio;
	}
	
	void OnDestroy(){
		ToiletGameEventManager.WaterSinked-=FlushAway;
	}
	
	// Update is called once per frame
	void Update () {
		ScaleToHeight();
	}
	
	void OnCollisionEnter(Collision collision){
		// isInWater limits the water contact to one reaction. Collisions with an object named
		// "brush" play a quieter scream on every hit.
		if(!isInWater && collision.transform==waterCollider.transform){
			isInWater=true;
			OnDrop();
		}else if(collision.transform.name=="brush"){
			PlayScreamSound(0.3f);
		}
	}
	
	void OnBrush(){
	}
	 
	public bool IsDropped(){
		return isDropped;
	}
	 
	public void OnSpray(){
		// isDropped makes each bacterium raise DropABacteria at most once, which keeps
		// ToiletBacteriaManager's drop count equal to the number of bacteria.
		if(!isDropped){
			ToggleGravity(true);
			isDropped=true;
			mAnimation.Play("ToiletBacterialScared");
			PlayScreamSound();
			ToiletGameEventManager.OnDropABacteria();
		}
	}
 
 	/// <summary>
 	/// When enabled, position is free so gravity can pull the bacterium while it stays upright.
 	/// When disabled, every position and rotation axis is frozen.
 	/// </summary>
 	private void ToggleGravity(bool isEnable){
 		if(isEnable){
 			gameObject.rigidbody.useGravity=true;
 			rigidbody.constraints=RigidbodyConstraints.FreezeRotationX|RigidbodyConstraints.FreezeRotationY|RigidbodyConstraints.FreezeRotationZ;
 		}else{
 			gameObject.rigidbody.useGravity=false;
 			rigidbody.constraints=RigidbodyConstraints.FreezePositionX|RigidbodyConstraints.FreezePositionY|
			RigidbodyConstraints.FreezePositionZ|RigidbodyConstraints.FreezeRotationX
			|RigidbodyConstraints.FreezeRotationY|RigidbodyConstraints.FreezeRotationZ;
 		}
		
	}
	
	private void ScaleToHeight(){
		// mPreHeight is only updated inside this branch. Once the bacterium reaches maxHeight,
		// scaling stops for good.
		if(mPreHeight<maxHeight){
			var targetScale=minScale+mScalar*(maxHeight-gameObject.transform.position.z);
			gameObject.transform.localScale=new Vector3(targetScale,targetScale,targetScale);
			mPreHeight=transform.position.z;
		}
	}
	
	private void FlushAway(){
		// VelocityChange applies the push regardless of the rigidbody's mass.
		rigidbody.AddForce(Vector3.up*2,ForceMode.VelocityChange);
		var sphereCollider=gameObject.GetComponent<SphereCollider>();
		sphereCollider.enabled=false;
	}
	
	public void OnDrop(){
		mAnimation.Play("ToiletBacterialIdle");
		// Clearing all constraints lets the bacterium tumble freely once it is in the water.
		rigidbody.constraints=RigidbodyConstraints.None;
	}

	void PlayScreamSound(float volume=1f){
		// The integer overload of Random.Range excludes its maximum, so this picks index 0, 1 or
		// 2.
		var index= Random.Range(0,screamSound.Length);
		
		var volumeCtrl = screamSound[index].gameObject.GetComponent<AudioVolumeControl>();
		volumeCtrl.SetRelativeVolume(volume);
		screamSound[index].Play();
	}
}
