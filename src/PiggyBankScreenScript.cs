using UnityEngine;

/// <summary>
/// Controlling the darkness screen for the reward system. 
/// </summary>
public class PiggyBankScreenScript : DispatchingMonoBehaviour {
	
	private PiggyBankScript piggyBank;
	private DarkScreenScript screen;

	/// <summary>
	/// Initialise member variables and listeners
	/// </summary>
	private void Start () {
		piggyBank = UnityObjectHelper.FindObjectByType<PiggyBankScript>();
		piggyBank.AddEventListener(this.gameObject);

		screen = UnityObjectHelper.FindObjectByType<DarkScreenScript>();
	}

	/// <summary>
	/// Triggers the sequence of steps through which the player is shown his reward
	/// </summary>
	public void Show() {
		// The screen collider is enabled while the reward shows, to catch touches meant
		// for the scene behind it.
		this.screen.collider.enabled = true;
		this.piggyBank.JumpIn();
		this.screen.FadeInDarkness();
	}

	/// <summary>
	/// Triggers the sequence to conclude the reward sequence
	/// </summary>
	public void Hide() {
		// The collider is turned off first so the scene takes input again while the fade out is
		// still running.
		this.screen.collider.enabled = false;
		this.piggyBank.JumpOut();
		this.screen.FadeOutDarkness();
	}

	/// <summary>
	/// Dispatches OnPiggyBankScreenHidden to the listeners once the reward ceremony has completed
	/// </summary>
	private void OnHidden() {
		// Reached by name from PiggyBankScript's "OnHidden" dispatch, which fires after the jump
		// out tween ends.
		DispatchMessage("OnPiggyBankScreenHidden", this);
	}
}
