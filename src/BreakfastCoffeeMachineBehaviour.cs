/*
 * Brews coffee into the cup. When a dragged, empty cup enters the trigger, it is docked at the
 * put-cup point with its physics and input switched off. Touching the machine button with a docked
 * empty cup starts the addCoffee animation, stream and sound. StopCoffee plays the drip clip, and
 * its completion calls CoffeeReady, which returns the cup to the player marked full from the
 * machine. A touch at any other time shakes the cup. The machine listens to the cup, so OnCupEmpty
 * re-arms the button through Initialize.
 */
using UnityEngine;

public class BreakfastCoffeeMachineBehaviour : DispatchingMonoBehaviour {
	
	private BreakfastMachineButtonBehaviour buttonBehaviour;
	private BreakfastCoffeeCupBehaviour coffeeCup;
	private BreakfastCupTrigger cupTrigger;

	private tk2dSprite coffeeBackground;
	private tk2dAnimatedSprite coffeeDropsAnimation;
	private ParticleSystem coffeeEmit;

	/// <summary>
	/// Set when the cup docks and cleared in CoffeeReady. The button only brews while it is set.
	/// </summary>
	private bool touchMachineTrigger;

	private Transform putCupPoint;
	
	private AudioSource coffeeMakingSound;
	private AudioSource coffeeReadySound;

	// Use this for initialization
	void Start () {
		coffeeBackground = transform.FindChild ("CoffeeBackground").GetComponent<tk2dSprite> ();
		coffeeDropsAnimation = transform.FindChild ("CoffeeDropsAnimation").GetComponent<tk2dAnimatedSprite> ();
		coffeeEmit = transform.FindChild ("CoffeeEmit").GetComponent<ParticleSystem> ();

		buttonBehaviour = GetComponentInChildren<BreakfastMachineButtonBehaviour> ();
		// The button's input detector forwards touches to this object's OnTouch.
		buttonBehaviour.GetComponent<UnityInputDetectorBehaviour> ().addExternalListener (gameObject);

		putCupPoint = transform.FindChild("PutCupPoint");
		cupTrigger = UnityObjectHelper.FindObjectByType<BreakfastCupTrigger>();

		coffeeCup = UnityObjectHelper.FindObjectByType<BreakfastCoffeeCupBehaviour>();
		coffeeCup.AddEventListener (gameObject);

		Initialize();
		
		coffeeMakingSound = GameObject.Find("CoffeeMakingSound").audio;
		coffeeReadySound = GameObject.Find("CoffeeReadySound").audio;
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Re-arms the button only while the cup is empty: the collider goes on, the stream is hidden
	/// and the button animation plays. Called at Start and on the cup's OnCupEmpty.
	/// </summary>
	public void Initialize(){
		if (!coffeeCup.IsCupFull ()) {
			buttonBehaviour.EnableButtonCollider ();
			DisableCoffeeBackgroundAndParticleRenderer ();
			buttonBehaviour.PlayMachineButtonAnimation ();
		}
	}

	private void OnCupEmpty() {
		Initialize();
	}

	private void OnTouch(UnityInputDetectorTouch touch){
		// Brewing needs an empty, docked cup. A full cup, or one not in the trigger, is shaken
		// instead.
		if (!coffeeCup.IsCupFull () && touchMachineTrigger) {
			buttonBehaviour.DisableButtonCollider ();
			AddCoffee ();
		} else {
			coffeeCup.ShakeCup();
		}
	}

	private void MoveCupToPos(){
		Vector3 p = GetPutCupPoint();
		// Sets z first, so the speed-2 tween only carries the cup in x and y.
		coffeeCup.transform.position = Vector3Helper.ModifyZ(coffeeCup.transform.position, p.z);
		iTweenParams param = new iTweenParams ();
		param.position = p;
		param.speed = 2f;
		iTween.MoveTo (coffeeCup.gameObject, param.ToHash ());
	}

	private void OnTriggerEnter (Collider other) {
		// Accepts only an empty cup that the player is dragging and whose CanPlayAnimation gate is
		// open.
		if (!coffeeCup.IsCupFull () && coffeeCup.DraggingCup () && coffeeCup.CanPlayAnimation()) {
			coffeeCup.SetDraggingCupFalse ();
			cupTrigger = other.GetComponent<BreakfastCupTrigger>();
			// Docking ends the drag, disables the cup's collider and touch point, and makes the
			// cup kinematic so physics does not move it off the spot while coffee pours.
			if (cupTrigger) {
				touchMachineTrigger = true;
				MoveCupToPos ();
				coffeeCup.DisablePhysicDrag();
				coffeeCup.DisableCupCollider();
				coffeeCup.DisableTouchPoint();
				coffeeCup.rigidbody.isKinematic = true;
			}
		}
	}

	private void OnTriggerExit (Collider other) {
		// Leaving the trigger reopens the cup's CanPlayAnimation gate.
		cupTrigger = other.GetComponent<BreakfastCupTrigger>();
		if (cupTrigger) {
			coffeeCup.SetCanPlayAnimationTrue();
		}
	}

	private void AddCoffee(){
		buttonBehaviour.MachineButtonSecondFrame ();
		EnableCoffeeBackgroundAndParticleRenderer();
		animation.Play ("addCoffee");
		coffeeMakingSound.Play();
	}

	/// <summary>
	/// Ends the stream and plays the drip clip. Its completion runs CoffeeDropsAnimationEnd, which
	/// resets the button frame and calls CoffeeReady.
	/// </summary>
	private void StopCoffee(){
		DisableCoffeeBackgroundAndParticleRenderer();
		EnableDropsAnimationRenderer();
		coffeeDropsAnimation.Play ();
		coffeeDropsAnimation.animationCompleteDelegate = CoffeeDropsAnimationEnd;
	}

	private void CoffeeDropsAnimationEnd(tk2dAnimatedSprite spr, int clipId){
		DisableDropsAnimationRenderer ();
		buttonBehaviour.MachineButtonFirstFrame();
		CoffeeReady ();
	}

	private void CallCoffeeInsideCupAnimation(){
		coffeeCup.EnableCoffeeInsideCup();
		coffeeCup.AnimateCoffeeInsideCup();
	}

	/// <summary>
	/// Hands the cup back: interaction is re-enabled, the cup is marked full from the machine and
	/// not from milk, and touchMachineTrigger is cleared so the button no longer brews.
	/// </summary>
	private void CoffeeReady(){
		coffeeCup.EnableCupCollider();
		coffeeCup.EnableTouchPoint();
		coffeeCup.EnablePhysicDrag();
		coffeeCup.SetCupFull();
		coffeeCup.SetOutFromMachine();
		coffeeCup.SetNotFromMilk();
		touchMachineTrigger = false;
		coffeeReadySound.Play();
	}

	public Vector3 GetPutCupPoint(){
		return putCupPoint.position;
	}

	public void EnableCoffeeBackgroundAndParticleRenderer(){
		coffeeBackground.renderer.enabled = true;
		coffeeEmit.Play ();
	}

	public void DisableCoffeeBackgroundAndParticleRenderer(){
		coffeeBackground.renderer.enabled = false;
		coffeeEmit.Stop ();
	}

	public void EnableDropsAnimationRenderer(){
		coffeeDropsAnimation.renderer.enabled = true;
	}

	public void DisableDropsAnimationRenderer(){
		coffeeDropsAnimation.renderer.enabled = false;
	}
}
