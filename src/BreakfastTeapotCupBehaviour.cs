/*
 * Controls a draggable teapot cup. At start it hides the tea shown inside it and the splash
 * animation. It exposes the point where tea should be poured and shows the tea (with its
 * "teaInsideCup" animation) or the splash on request. A touch turns gravity off while the cup is
 * held and the matching release turns it back on. Other objects can switch the cup's drag on or
 * off.
 */
using UnityEngine;

public class BreakfastTeapotCupBehaviour : MonoBehaviour
{
	private tk2dSprite teaInsideCup;
	private tk2dAnimatedSprite teaWaterEffectAnimation;

	private Transform putTeaPoint;

	private bool draggingTeapotCup;
	private PhysicDrag physicDrag;

	/// <summary>
	/// Public flag for other objects to set and read; nothing in this class changes it.
	/// </summary>
	public bool isOnAir { get; set; }

	// Use this for initialization
	void Start ()
	{
		teaInsideCup = transform.FindChild ("TeapotCupSprite/TeaSpriteInsideCup").GetComponent<tk2dSprite> ();
		teaWaterEffectAnimation = transform.FindChild ("TeapotCupSprite/TeaWaterEffectAnimation").GetComponent<tk2dAnimatedSprite> ();

		// PutTeaPoint must be a child; GetTeaPos reads its world position.
		putTeaPoint = transform.Find("PutTeaPoint");
		physicDrag = GetComponent<PhysicDrag>();
		Initialize();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	private void Initialize()
	{
		DisableTeaInsideCupRenderer ();
		StopTeaWaterEffectAnimation ();
	}

	private void OnTouch(UnityInputDetectorTouch touch)
	{
		draggingTeapotCup = true;
		rigidbody.useGravity = false;
	}

	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		// Gravity is restored only by a release that follows a touch on this cup, so other
		// releases leave it unchanged.
		if(draggingTeapotCup)
        {
			draggingTeapotCup = false;
			rigidbody.useGravity = true;
		}
	}

	// ================================================================================================================
	// PUBLIC ---------------------------------------------------------------------------------------------------------
	// ================================================================================================================

	public Vector3 GetTeaPos()
	{
		return putTeaPoint.position;
	}

	public void PlayTeaInsideCup()
	{
		teaInsideCup.renderer.enabled = true;
		animation.Play("teaInsideCup");
	}

	public void DisableTeaInsideCupRenderer()
	{
		teaInsideCup.renderer.enabled = false;
	}

	public void PlayTeaWaterEffectAnimation()
	{
		teaWaterEffectAnimation.renderer.enabled = true;
		teaWaterEffectAnimation.Play();
	}

	public void StopTeaWaterEffectAnimation()
	{
		teaWaterEffectAnimation.renderer.enabled = false;
		teaWaterEffectAnimation.Stop();
	}

	public void EnablePhysicDragTeaCup()
	{
		// StopDragging runs before the toggle so any drag in progress is dropped, whether drag is
		// being enabled or disabled.
		physicDrag.StopDragging();
		physicDrag.enabled = true;
	}

	public void DisablePhysicDragTeaCup()
	{
		physicDrag.StopDragging();
		physicDrag.enabled = false;
	}
}
