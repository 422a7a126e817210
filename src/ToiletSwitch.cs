/*
 * The flush lever's collider stays disabled until DirtyCleaned enables it. The first touch hides
 * the highlight, turns off the hinge spring, turns on the hinge motor, raises SwitchPushed and
 * plays the switch and scream sounds. The motor flag then blocks later touches.
 */
using UnityEngine;

public class ToiletSwitch : MonoBehaviour {
	public float triggerAngle;
	public int dragOffset;
	
	public ParticleSystem highlightParticle;
	
	private HingeJoint mJointComponent;
	
	private AudioSource switchAudio;
	private AudioSource bacterialScream;
	
	void Awake(){
		var boxCollider=gameObject.GetComponent<BoxCollider>();
		// Disabling the collider here stops the lever from being touched before the dirt is
		// cleaned.
		boxCollider.enabled=false;
		mJointComponent=gameObject.GetComponent<HingeJoint>();
		
		switchAudio=base.gameObject.GetComponentInChildren<AudioSource>();
		bacterialScream=(GameObject.Find("BacterialScream")).audio;
	}
	
	void Start(){
		ToiletGameEventManager.DirtyCleaned+=Enable;
	}
	
	void OnDestroy(){
		ToiletGameEventManager.DirtyCleaned-=Enable;
	}
	
	void OnTouch(UnityInputDetectorTouch touch){
		// The lever flushes once; the motor stays on after the first press.
		if(mJointComponent.useMotor){
			return;
		}
		highlightParticle.renderer.enabled=false;
		highlightParticle.Stop();
		// The spring is turned off so the motor switched on in RotateToTarget drives the hinge
		// alone.
		mJointComponent.useSpring=false;
		OnHitTargetPosition();
		switchAudio.Play();
		bacterialScream.Play();
	}
	
	public void Highlight(){
		highlightParticle.Play();
	}
	
	void OnHitTargetPosition(){
		RotateToTarget();
		ToiletGameEventManager.OnSwitchPushed();
	}
	
	private void RotateToTarget(){
		mJointComponent.useMotor=true;
	}
	
	private void Enable(){
		var boxCollider=gameObject.GetComponent<BoxCollider>();
		boxCollider.enabled=true;
	}
}
