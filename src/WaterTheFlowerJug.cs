/*
 * A draggable watering jug. The first touch detaches it from its parent and sends OnJugTaken. Each
 * touch starts the water and finger particles and both sounds, and releasing stops them. Each drag
 * sends OnJugMove with the jug, so listeners can read GetWaterPosition. OnComplete stops and hides
 * the particles, turns off dragging and the collider, and moves the jug to MoveOutPoint over one
 * second.
 */
using UnityEngine;

/// <summary>
/// Unity adds UnityInputDetectorBehaviour whenever this component is added.
/// </summary>
[RequireComponent(typeof(UnityInputDetectorBehaviour))]
public class WaterTheFlowerJug : DispatchingMonoBehaviour {

	public Transform waterCollisionPosition;
	public Transform MoveOutPoint;
	public ParticleSystem waterParticle;
	public ParticleSystem fingerParticle;
	public AudioSource waterSound;
	public AudioSource starMagicSound;
	public float dragZPosition = -2;
	
	// Use this for initialization
	void Start () {
	}
	
	private void OnDrag()
	{
		NotifyWaterFlower();
	}
	
	private void OnTouch(UnityInputDetectorTouch touch)
	{
		// The parent is cleared here, so OnJugTaken is sent only once for each time the jug is
		// attached.
		if(transform.parent != null)
		{
			transform.parent = null;
			DispatchMessage("OnJugTaken",null);	
		}	
		Debug.Log("play");
		waterSound.Play();
		waterParticle.Play();
		fingerParticle.Play();	
		starMagicSound.Play();
	}
	
	private void OnTouchRelease(UnityInputDetectorTouch touch)
	{
		waterParticle.Stop();
		fingerParticle.Stop();
		if(waterSound.isPlaying)
		waterSound.Stop();
		
		if(starMagicSound.isPlaying)
		starMagicSound.Stop();
	}
	
	private void UpdatePosition()
	{
		Vector3 worldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// The depth is fixed at dragZPosition whatever the camera gives back.
		worldPosition.z = dragZPosition;
		transform.position = worldPosition;		 
	}
	
	private void NotifyWaterFlower()
	{
		DispatchMessage("OnJugMove",this);	
	}
	
	public void MakePixelPerfect()
	{
		tk2dSprite sprite = gameObject.GetComponentInChildren<tk2dSprite>();
		sprite.MakePixelPerfect();
	}
	
	public Vector3 GetWaterPosition()
	{
		return waterCollisionPosition.position;
	}
	
	public void OnComplete()
	{
		tk2dSprite sprite = gameObject.GetComponentInChildren<tk2dSprite>();
		
		DisableParticles();
		DisableDragScript();
		MoveOut();
		
		// With its collider off, the jug gets no more touches after the step is complete.
		collider.enabled = false;
	}
	
	private void DisableParticles()
	{
		waterParticle.Stop();
		waterParticle.renderer.enabled = false;
		fingerParticle.Stop();
		fingerParticle.renderer.enabled = false;
	}
	
	private void MoveOut()
	{
		if(waterSound.isPlaying)
		waterSound.Stop();
		
		if(starMagicSound.isPlaying)
		starMagicSound.Stop();
		
		iTweenParams moveParams = new iTweenParams();
		moveParams.position = MoveOutPoint.position;
		moveParams.time = 1f;
		// When the move ends, iTween calls a method with this name on the jug's own game object.
		moveParams.onComplete = "OnMoveOut";
		moveParams.onCompleteTarget = gameObject;
		iTween.MoveTo(gameObject,moveParams.ToHash());
	}
	
	private void DisableDragScript()
	{
		Drag drag = gameObject.GetComponent<Drag>();
		drag.enabled = false;
	}
}
