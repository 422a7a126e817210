/*
 * Controls the breakfast cup: it looks up its child sprites, splash animations and anchor points,
 * registers itself as a listener with the coffee machine, teapot and milk box, and exposes small
 * show/hide and flag methods that those objects call to fill it. Touching the touch point lifts
 * the cup for dragging with gravity off, and releasing it lets it fall again. While the cup is
 * full, each drag casts a ray from the drink point; if it hits an animal mouth and the animal is
 * not smiling, the drink is handed over, the cup is emptied, and OnCupEmpty and OnOneActionFinish
 * are dispatched. The source flags (machine, teapot, milk) decide which splash a sugar cube
 * triggers.
 */
using UnityEngine;

public class BreakfastCoffeeCupBehaviour : DispatchingMonoBehaviour {
	private BreakfastAnimalBehaviour animal;
	private tk2dAnimatedSprite coffeeSplashAnimation;
	private tk2dAnimatedSprite milkSplashAnimation;
	private tk2dAnimatedSprite teaSplashAnimation;
	private tk2dAnimatedSprite milkTouchCoffeeCupAnimation;
	private tk2dAnimatedSprite teaTouchTeaCupAnimation;

	private tk2dSprite teaInsideCup;
	private tk2dSprite coffeeInsideCup;
	private tk2dSprite milkInsideCup;
	private tk2dSprite teaWithMilkSprite;
	private tk2dSprite coffeeWithMilkSprite;

	private Transform putMilkPoint;
	private Transform putTeaPoint;
	private Transform drinkPoint;
	private Transform touchPoint;

	public bool isOnAir {
		get;
		set;
	}
	/// <summary>
	/// Set while the player holds the cup. The machine's trigger only takes a cup that is being
	/// dragged, and clears this flag when it docks the cup.
	/// </summary>
	private bool draggingCup;
	/// <summary>
	/// Checked by the machine's trigger before it docks the cup. It starts true and is set true
	/// again when the cup leaves that trigger.
	/// </summary>
	private bool canPlayAnimation = true;
	/// <summary>
	/// Fill state. SetCupEmpty clears it and also hides every liquid sprite.
	/// </summary>
	private bool isCupFull;
	/// <summary>
	/// Source flags read by PlaySugarAnimation. They are set independently, so more than one can be
	/// true at once.
	/// </summary>
	private bool outOfMachine;
	private bool isFromTeapot;
	private bool isFromMilk;

	private BreakfastCoffeeMachineBehaviour coffeeMachine;
	private BreakfastTeapotBehaviour teapot;
	private BreakfastMilkBoxBehaviour milkBox;
	private PhysicDrag physicDrag;

	/// <summary>
	/// Supplies the z depth restored on each pick-up and the target of the return tween after a
	/// shake. ShakeCup overwrites it with the cup's current position.
	/// </summary>
	private Vector3 startPos;

	private AudioSource pickUpCupSound;
	private AudioSource sugarSplashSound;
	private AudioSource shakeSound;

	// Use this for initialization
	void Start () {
		// These lookups must finish before Initialize runs, because SetCupEmpty dereferences
		// milkBox and every inside-cup sprite, and the Stop calls use the animation fields.
		animal = GetAnimal();
		coffeeSplashAnimation = transform.FindChild ("CupSprite/CoffeeSplashAnimation").GetComponent<tk2dAnimatedSprite> ();
		milkSplashAnimation = transform.FindChild ("CupSprite/MilkSplashAnimation").GetComponent<tk2dAnimatedSprite> ();
		teaSplashAnimation = transform.FindChild ("CupSprite/TeaSplashAnimation").GetComponent<tk2dAnimatedSprite> ();
		milkTouchCoffeeCupAnimation = transform.FindChild ("CupSprite/MilkTouchCoffeeCupAnimation").GetComponent<tk2dAnimatedSprite> ();
		teaTouchTeaCupAnimation = transform.FindChild ("CupSprite/TeaTouchTeaCupAnimation").GetComponent<tk2dAnimatedSprite> ();

		teaInsideCup = transform.FindChild("CupSprite/TeaSpriteInsideCup").GetComponent<tk2dSprite>();
		coffeeInsideCup = transform.FindChild("CupSprite/CoffeeSpriteInsideCup").GetComponent<tk2dSprite>();
		milkInsideCup = transform.FindChild("CupSprite/MilkInsideCup").GetComponent<tk2dSprite>();
		teaWithMilkSprite = transform.FindChild("CupSprite/TeaWithMilkInsideCup").GetComponent<tk2dSprite>();
		coffeeWithMilkSprite = transform.FindChild("CupSprite/CoffeeWithMilkInsideCup").GetComponent<tk2dSprite>();

		putMilkPoint = transform.Find ("PutMilkPoint");
		putTeaPoint = transform.Find("PutTeaPoint");
		drinkPoint = transform.FindChild ("DrinkPoint");
		touchPoint = transform.FindChild ("TouchPoint");

		coffeeMachine = UnityObjectHelper.FindObjectByType<BreakfastCoffeeMachineBehaviour> ();
		// Registers the cup as a listener on each liquid source. The machine uses the same
		// mechanism in reverse to receive the cup's OnCupEmpty.
		coffeeMachine.AddEventListener (gameObject);

		teapot = UnityObjectHelper.FindObjectByType<BreakfastTeapotBehaviour> ();
		teapot.AddEventListener (gameObject);

		milkBox = UnityObjectHelper.FindObjectByType<BreakfastMilkBoxBehaviour> ();
		milkBox.AddEventListener (gameObject);

		physicDrag = GetComponent<PhysicDrag>();
		startPos = transform.position;

		Initialize();
		InitiateTouchPoint();

		pickUpCupSound = GameObject.Find("PickUpCupSound").audio;
		sugarSplashSound = GameObject.Find("SugarSplashSound").audio;
		shakeSound = GameObject.Find ("ShakeSound").audio;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Resets to an empty cup with every splash and pour effect hidden.
	/// </summary>
	private void Initialize(){
		SetCupEmpty();
		StopCoffeeSplashAnimation();
		StopMilkSplashAnimation();
		StopTeaSplashAnimation();
		StopMilkWaterEffectAnimation();
		StopTeaWaterEffectAnimation ();
	}

	private BreakfastAnimalBehaviour GetAnimal(){
		return UnityObjectHelper.FindObjectByType<BreakfastAnimalBehaviour>();
	}

	private void InitiateTouchPoint () {
		// Touch input is only hooked up when a TouchPoint child exists.
		if (touchPoint != null) {
			touchPoint.GetComponent<UnityInputDetectorBehaviour> ().addExternalListener (gameObject);
		} 
	}

	private void OnTouch(UnityInputDetectorTouch touch){
		draggingCup = true;
		// Gravity is turned off and the body made non-kinematic so the drag can move it without it
		// falling. This also undoes the isKinematic that the machine sets when it docks the cup.
		rigidbody.useGravity = false;
		rigidbody.isKinematic = false;
		// Pulls the cup back to its starting depth, because docking moves it to the put-cup
		// point's z.
		transform.position = new Vector3 (transform.position.x, transform.position.y, startPos.z);
		pickUpCupSound.Play();
	}

	private void OnTouchReleaseAnywhere (UnityInputDetectorTouch touch) {
		draggingCup = false;
		// Only gravity is restored; isKinematic stays false from OnTouch, so the cup falls on
		// release.
		rigidbody.useGravity = true;
	}

	private void OnDrag(){
		// Empty cups skip the check. The ray runs along +z from the drink point, and every hit is
		// examined, not only the nearest.
		if (IsCupFull ()) {
			RaycastHit[] drinkHit = Physics.RaycastAll (drinkPoint.position, Vector3.forward);
			foreach (RaycastHit hit in drinkHit) {
				if (hit.transform != null && hit.transform.GetComponent<BreakfastAnimalMouth> () != null) {
					// Looks the animal up again if it was not found at Start.
					if (animal == null) {
						animal = GetAnimal ();
					}
					// While GentleSmile plays, drinking is blocked and the cup stays full until a
					// later drag.
					if (!animal.GetComponentInChildren<HouseAnimal> ().IsPlayingAnimation ("GentleSmile")) {
						hit.transform.GetComponent<BreakfastAnimalMouth> ().DringItems (this);
						// The cup is emptied before dispatching so that listeners such as the
						// machine's OnCupEmpty see IsCupFull() as false when they re-arm.
						SetCupEmpty ();
						DispatchMessage("OnCupEmpty", null);
						DispatchMessage ("OnOneActionFinish", null);
					}
				}
			}
		}
	}

	/// <summary>
	/// Punches the cup 30° about z over 0.2 s. On completion, MoveToInitialPos tweens it back over
	/// 1 s to the position it had when the shake began. The machine calls this when a touch cannot
	/// start brewing.
	/// </summary>
	public void ShakeCup(){
		startPos = transform.position;
		iTweenParams param = new iTweenParams();
		param.amount = new Vector3(0, 0, 30);
		param.time = 0.2f;
		param.onComplete = "MoveToInitialPos";
		param.onCompleteTarget = gameObject;
		iTween.PunchRotation(gameObject, param.ToHash());
		shakeSound.Play();
	}

	private void MoveToInitialPos(){
		iTween.MoveTo (gameObject, startPos, 1.0f);
	}

	/// <summary>
	/// Picks one splash by priority: machine, then teapot, then milk. An empty cup shows none. For
	/// example, a full cup with both outOfMachine and isFromMilk set gets the coffee splash. Each
	/// completion delegate hides its splash renderer when the clip ends.
	/// </summary>
	public void PlaySugarAnimation(){
		if (isCupFull && IsFromMachine()) {
			PlayCoffeeSplashAnimation();
			coffeeSplashAnimation.animationCompleteDelegate = SplashAnimationEnd;
		} else if (isCupFull && IsFromTeapot()) {
			PlayTeaSplashAnimation();
			teaSplashAnimation.animationCompleteDelegate = TeaSplashAnimationEnd;
		} else if (isCupFull && IsFromMilk()) {
			PlayMilkSplashAnimation();
			milkSplashAnimation.animationCompleteDelegate = MilkSplashAnimationEnd;
		}
	}

	void SplashAnimationEnd (tk2dAnimatedSprite sprite, int clipId){
		StopCoffeeSplashAnimation ();
	}

	void MilkSplashAnimationEnd (tk2dAnimatedSprite sprite, int clipId){
		StopMilkSplashAnimation ();
	}

	void TeaSplashAnimationEnd (tk2dAnimatedSprite sprite, int clipId){
		StopTeaSplashAnimation ();
	}

	/// <summary>
	/// Starts a 1.2 s fade to opaque and turns the renderer on at once.
	/// </summary>
	public void EnableMilkWithCoffeeInCup(){
		iTween.ColorTo (coffeeWithMilkSprite.gameObject, new Color (1, 1, 1, 1), 1.2f);
		coffeeWithMilkSprite.renderer.enabled = true;
	}

	public void DisableMilkWithCoffeeInCup(){
		iTween.ColorTo (coffeeWithMilkSprite.gameObject, new Color (1, 1, 1, 0), 1.2f);
		coffeeWithMilkSprite.renderer.enabled = false;
	}

	public void EnableMilkWithTeaInCup(){
		iTween.ColorTo (teaWithMilkSprite.gameObject, new Color (1, 1, 1, 1), 1.2f);
		teaWithMilkSprite.renderer.enabled = true;
	}

	public void DisableMilkWithTeaInCup(){
		iTween.ColorTo (teaWithMilkSprite.gameObject, new Color (1, 1, 1, 0), 1.2f);
		teaWithMilkSprite.renderer.enabled = false;
	}

	public void EnableMilkInsideCup(){
		milkInsideCup.renderer.enabled = true;
	}

	/// <summary>
	/// Plays a legacy Animation clip on the cup itself. The machine calls the matching Enable
	/// method first for coffee so that the sprite is visible while its clip plays.
	/// </summary>
	public void AnimateMilkInsidCup(){
		animation.Play ("milkInsideCup");
	}

	public void DisableMilkInsideCup(){
		milkInsideCup.renderer.enabled = false;
	}

	public void EnableCoffeeInsideCup(){
		coffeeInsideCup.renderer.enabled = true;
	}

	public void AnimateCoffeeInsideCup(){
		animation.Play ("coffeeInsideCup");
	}

	public void DisableCoffeeInsideCup(){
		coffeeInsideCup.renderer.enabled = false;
	}
	
	public void EnableTeaInsideCup(){
		teaInsideCup.renderer.enabled = true;
	}

	public void AnimateTeaInsideCup(){
		animation.Play ("teaInsideCup");
	}

	public void DisableTeaInsideCup(){
		teaInsideCup.renderer.enabled = false;
	}

	public void PlayMilkWaterEffectAnimation(){
		milkTouchCoffeeCupAnimation.renderer.enabled = true;
		milkTouchCoffeeCupAnimation.Play ();
	}

	/// <summary>
	/// Hides and stops the pour effect. Initialize uses these so the cup starts with nothing
	/// showing.
	/// </summary>
	public void StopMilkWaterEffectAnimation(){
		milkTouchCoffeeCupAnimation.renderer.enabled = false;
		milkTouchCoffeeCupAnimation.Stop ();
	}

	public void PlayTeaWaterEffectAnimation(){
		teaTouchTeaCupAnimation.renderer.enabled = true;
		teaTouchTeaCupAnimation.Play ();
	}

	public void StopTeaWaterEffectAnimation(){
		teaTouchTeaCupAnimation.renderer.enabled = false;
		teaTouchTeaCupAnimation.Stop ();
	}

	public void PlayCoffeeSplashAnimation(){
		coffeeSplashAnimation.renderer.enabled = true;
		coffeeSplashAnimation.Play ();
		sugarSplashSound.Play();
	}

	/// <summary>
	/// Hides the splash without calling Stop on the clip.
	/// </summary>
	public void StopCoffeeSplashAnimation(){
		coffeeSplashAnimation.renderer.enabled = false;
	}

	public void PlayMilkSplashAnimation(){
		milkSplashAnimation.renderer.enabled = true;
		milkSplashAnimation.Play ();
		sugarSplashSound.Play();
	}

	public void StopMilkSplashAnimation(){
		milkSplashAnimation.renderer.enabled = false;
	}

	public void PlayTeaSplashAnimation(){
		teaSplashAnimation.renderer.enabled = true;
		teaSplashAnimation.Play ();
		sugarSplashSound.Play();
	}

	public void StopTeaSplashAnimation(){
		teaSplashAnimation.renderer.enabled = false;
	}

	/// <summary>
	/// Read by the machine's trigger to decide whether to dock the cup.
	/// </summary>
	public bool DraggingCup(){
		return draggingCup;
	}

	/// <summary>
	/// Called by the machine on docking, so a docked cup no longer counts as being dragged.
	/// </summary>
	public void SetDraggingCupFalse(){
		draggingCup = false;
	}

	public bool CanPlayAnimation(){
		return canPlayAnimation;
	}

	public void SetCanPlayAnimationTrue(){
		canPlayAnimation = true;
	}

	public bool IsCupFull(){
		return isCupFull;
	}

	public void SetCupFull(){
		isCupFull = true;
	}

	/// <summary>
	/// Besides clearing the flag, this resets the milk box's already-milk state and hides all five
	/// liquid sprites. The source flags are left unchanged.
	/// </summary>
	public void SetCupEmpty(){
		isCupFull = false;
		milkBox.SetNotIsAlreadyMilk();
		DisableCoffeeInsideCup();
		DisableMilkInsideCup();
		DisableTeaInsideCup();
		DisableMilkWithCoffeeInCup();
		DisableMilkWithTeaInCup ();
	}

	public bool IsFromMachine(){
		return outOfMachine;
	}

	public void SetOutFromMachine(){
		outOfMachine = true;
	}

	public void SetNotFromMachine(){
		outOfMachine = false;
	}

	public bool IsFromTeapot(){
		return isFromTeapot;
	}

	public void SetOutFromTeapot(){
		isFromTeapot = true;
	}

	public void SetNotFromTeapot(){
		isFromTeapot = false;
	}

	public bool IsFromMilk(){
		return isFromMilk;
	}

	public void SetOutFromMilk(){
		isFromMilk = true;
	}

	public void SetNotFromMilk(){
		isFromMilk = false;
	}

	public Vector3 GetPutMilkPos(){
		return putMilkPoint.position;
	}

	public Vector3 GetPutTeaPos(){
		return putTeaPoint.position;
	}

	/// <summary>
	/// The machine turns the collider, touch point and drag off while the cup is docked, and back
	/// on in CoffeeReady.
	/// </summary>
	public void EnableCupCollider(){
		collider.enabled = true;
	}

	public void DisableCupCollider(){
		collider.enabled = false;
	}

	public void EnableTouchPoint(){
		touchPoint.collider.enabled = true;
	}

	public void DisableTouchPoint(){
		touchPoint.collider.enabled = false;
	}

	/// <summary>
	/// Stops any drag in progress before toggling, so a drag does not carry over across the change.
	/// </summary>
	public void EnablePhysicDrag(){
		physicDrag.StopDragging();
		physicDrag.enabled = true;
	}

	public void DisablePhysicDrag(){
		physicDrag.StopDragging();
		physicDrag.enabled = false;
	}
}
