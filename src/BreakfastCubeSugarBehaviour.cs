/*
 * Drives a draggable sugar cube. While held it ignores gravity with off-screen prevention on; once
 * released it falls under physics. Its first trigger contact switches it to a trigger. Touching
 * the cup's sugar zone plays the cup's sugar splash, and touching the bowl's zone plays the
 * bowl's; either one destroys the cube. A cube that falls below y = -1.5 is destroyed.
 */
using UnityEngine;

public class BreakfastCubeSugarBehaviour : MonoBehaviour 
{
	private BreakfastCoffeeCupBehaviour coffeeCup;
	private BreakfastSugarCubeTrigger sugarTrigger;
	private BreakfastBowlBehaviour bowl;
	private BreakfastSugarBowlTrigger sugarBowlTrigger;

	private tk2dSprite sugarSprite;
	private PhysicDrag physicDrag;

	void Start ()
	{
		coffeeCup = UnityObjectHelper.FindObjectByType<BreakfastCoffeeCupBehaviour> ();
		bowl = UnityObjectHelper.FindObjectByType<BreakfastBowlBehaviour> ();

		sugarSprite = transform.FindChild ("Sprite").GetComponent<tk2dSprite> ();
		physicDrag = GetComponent<PhysicDrag>();
		
		// The cube starts solid so it collides normally until it touches a trigger.
		collider.isTrigger = false;
	}

	void Update ()
	{
		if (transform.position.y < -1.5f) {
			Destroy (gameObject);
		}
	}

	void OnTriggerEnter (Collider other)
	{
		collider.isTrigger = true;
		sugarTrigger = other.GetComponent<BreakfastSugarCubeTrigger> ();		
		sugarBowlTrigger = other.GetComponent<BreakfastSugarBowlTrigger> ();		
		
		if (sugarTrigger) {
			coffeeCup.PlaySugarAnimation ();
			Destroy (gameObject);
		} else if (sugarBowlTrigger) {
			bowl.PlaySugarAnimation();
			Destroy (gameObject);
		}
	}

	private void OnTouch(UnityInputDetectorTouch touch){
		rigidbody.useGravity = false;
		physicDrag.offscreenPrevention = true;
	}

	private void OnTouchReleaseAnywhere (UnityInputDetectorTouch touch) {
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		physicDrag.offscreenPrevention = false;
	}

	public void SphereTriggerOn(){
		collider.isTrigger = true;
	}

	public void SphereTriggerOff(){
		collider.isTrigger = false;
	}
}
