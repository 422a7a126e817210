using UnityEngine;

/// <summary>
/// Piggy coin controls the appereance and the animation of the coin
/// </summary>
public class PiggyCoinScript : DispatchingMonoBehaviour {
	/// <summary>
	/// Each coin dropped in adds 5 to the saved balance.
	/// </summary>
	private int coinValue = 5;
	private float targetScale = 2.0f;

	private Vector3 initialPosition;
	private PiggyBankScript piggyBank;
	private PiggyBankScreenScript piggyBankScreen;
	private ParticleSystem sparkles;

	private bool inPiggy;

	private AudioSource coinDropSound;
	private AudioSource coinFlipSound;
	private AudioSource coinShineSound;

	/// <summary>
	/// Ensure that the coin is not visible before the reward sceen is shown.
	/// </summary>
	private void Awake () {
		// Zero scale hides the coin until the bank's jump in finishes and calls ScaleTo.
		this.transform.localScale = Vector3.zero; 
	}

	/// <summary>
	/// Initialise member variables and listeners
	/// </summary>
	private void Start () {
		initialPosition = this.transform.position;
		piggyBank = UnityObjectHelper.FindObjectByType<PiggyBankScript>();
		sparkles = this.GetComponentInChildren<ParticleSystem>();
		piggyBankScreen = UnityObjectHelper.FindObjectByType<PiggyBankScreenScript>();
		// Registers the screen script as a listener, so the "Hide" dispatch in OnCoinInBank
		// reaches PiggyBankScreenScript.Hide.
		AddEventListener(piggyBankScreen.gameObject);
		
		// These sound objects must exist, each with an AudioSource, or these lines throw.
		coinDropSound = GameObject.Find("CoinDropSound").audio;
		coinFlipSound = GameObject.Find("CoinFlipSound").audio;
		coinShineSound = GameObject.Find("CoinShineSound").audio;

		this.sparkles.Play();
	}

	/// <summary>
	/// Stop sparkles whenever the user has started to drag the coin
	/// </summary>
	private void OnDragStart() {
		if( sparkles.isPlaying )
			this.sparkles.Stop();
	}

	/// <summary>
	/// Starts the coin flip sequence once the user has released the coin and dropped it
	/// over a valid drop target.
	/// </summary>
	private void OnDragEnd() {
		// The move and the flip start together, and the collider is disabled between them so the
		// coin cannot be dragged again while it flies.
		MoveToPiggyBank();
		this.collider.enabled = false;
		FlipCoin();
	}

	/// <summary>
	/// Triggers an iTween that scales the image of the coin
	/// Plays a sound effect
	/// </summary>
	private void ScaleTo() {
		coinShineSound.Play();

		var tweenConfig = new iTweenParams();
		tweenConfig.scale = targetScale * Vector3.one;
		tweenConfig.time = 0.5f;
		tweenConfig.easeType = iTween.EaseType.easeOutBack;

		iTween.ScaleTo(this.gameObject, tweenConfig.ToHash());
		}

	/// <summary>
	/// Triggers an iTween to move the coin back to its initial position 
	/// </summary>
	private void MoveToInit() {
		var tweenConfig = new iTweenParams();
		tweenConfig.position = initialPosition;
		tweenConfig.speed = 3.0f;
		iTween.MoveTo(this.gameObject, tweenConfig.ToHash());

	}

	/// <summary>
	/// Starts an iTween to move the coin towards the piggybank for a valid drop
	/// Fires MoveInPiggyBank on complete
	/// </summary>
	private void MoveToPiggyBank() {
		var tweenConfig = new iTweenParams();
		tweenConfig.position = piggyBank.transform.FindChild("AbovePosition").position;
		tweenConfig.time = 0.75f;
		tweenConfig.onComplete = "MoveInPiggyBank";
		tweenConfig.onCompleteTarget = this.gameObject;
		iTween.MoveTo(this.gameObject, tweenConfig.ToHash());
	}

	/// <summary>
	/// Shrink the coin, move it to the back of the piggy bank, prepare 
	/// for flip animation, and start flip
	/// </summary>
	private void MoveInPiggyBank() {
		// Parenting the coin to the bank makes it follow the bank during JumpOut, and offscreen
		// prevention is turned off so it can leave the screen with it.
		this.transform.parent = piggyBank.transform;
		this.GetComponent<Drag>().offscreenPrevention = false;
		inPiggy = true;
		RotateCoin();
		// Added to the manager's balance, which saves it.
		IncreaseMoney(coinValue);
		
		var tweenConfig = new iTweenParams();
		tweenConfig.position = piggyBank.transform.FindChild("InsidePosition").position;
		tweenConfig.time = 0.5f;
		tweenConfig.onComplete = "OnCoinInBank";
		tweenConfig.onCompleteTarget = this.gameObject;
		iTween.MoveTo(this.gameObject, tweenConfig.ToHash());
	}

	/// <summary>
	/// Accesses the game's money system to increase the value
	/// </summary>
	/// <param name="amount">Amount.</param>
	private void IncreaseMoney(int amount) {
		RewardManager manager = RewardManager.GetManager();
		manager.IncreaseCoinAmount(amount);
	}

	/// <summary>
	/// Starts the coin flip animation through an iTween and plays a sound effect
	/// </summary>
	private void FlipCoin() {
		coinFlipSound.Play();
		var tweenConfig = new iTweenParams();
		// With iTween's RotateBy, an amount of 3 on x means three full turns.
		tweenConfig.amount = new Vector3(3.0f, 0f, 0f);
		tweenConfig.time = 0.75f;

		iTween.RotateBy(this.gameObject, tweenConfig.ToHash());
	}

	/// <summary>
	/// Starts an iTween that stops the rotation of the coin at an angle we find good
	/// </summary>
	private void RotateCoin() {
		var tweenConfig = new iTweenParams();
		tweenConfig.rotation = new Vector3(350f, 37f, 350f);
		tweenConfig.time = 0.2f;

		iTween.RotateTo(this.gameObject, tweenConfig.ToHash());
	}

	/// <summary>
	/// Notifies the PiggyScreen that the reward sequence has concluded
	/// </summary>
	private void OnCoinInBank() {
		// Hide starts the bank's jump out while the drop sound plays.
		DispatchMessage("Hide", null);
		coinDropSound.Play();
	}
}
