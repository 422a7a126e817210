using UnityEngine;

/// <summary>
/// Piggy bank script.
/// </summary>
public class PiggyBankScript : DispatchingMonoBehaviour {

	private Vector3 jumpInPosition;
	private Vector3 jumpOutPosition;
	private PiggyCoinScript coin;

	//prevents the sudden shrink effect when the reward screen starts
	private void Awake () {
		// Starts at half size so that ScaleTo(2.0f) in JumpIn grows the bank from a known size
		// instead of from its editor scale.
		this.transform.localScale = Vector3.one * 0.5f;
	}

	// Use this for initialization
	private void Start () {
		// Both marker objects must exist in the scene when Start runs, or Find returns null and
		// this line throws.
		jumpInPosition = GameObject.Find("JumpInPosition").transform.position;
		jumpOutPosition = GameObject.Find("JumpOutPosition").transform.position;
		coin = UnityObjectHelper.FindObjectByType<PiggyCoinScript>();
	}

	/// <summary>
	/// Jumps the in. using iTween 
	/// Increases the scale of the coin container that is a child of the PiggyBank
	/// Ensures that the coin will be displayed over the piggy bank
	/// </summary>
	public void JumpIn() {
		
		ScaleTo(2.0f);
		
		var tweenConfig = new iTweenParams();
		tweenConfig.position = jumpInPosition;
		tweenConfig.time = 0.8f;
		tweenConfig.easeType = iTween.EaseType.easeOutBack;
		// When the move ends, iTween sends "ScaleTo" to the coin, not to the bank, so the coin's
		// parameterless ScaleTo runs and the coin appears only after the bank has landed.
		tweenConfig.onComplete = "ScaleTo";
		tweenConfig.onCompleteTarget = coin.gameObject;
		iTween.MoveTo(this.gameObject, tweenConfig.ToHash());
	}

	/// <summary>
	/// Starts an iTween that jumps out th screen and fires OnJumpOutComplete when finished
	/// </summary>
	public void JumpOut() {
		var tweenConfig = new iTweenParams();
		tweenConfig.position = jumpOutPosition;
		tweenConfig.time = 1.5f;
		tweenConfig.easeType = iTween.EaseType.easeOutCubic;
		tweenConfig.onComplete = "OnJumpOutComplete";
		tweenConfig.onCompleteTarget = this.gameObject;
		iTween.MoveTo(this.gameObject, tweenConfig.ToHash());
	}

	/// <summary>
	/// Scale with iTween automatically called by iTween's Events 
	/// </summary>
	/// <param name="scale">Scale.</param>
	private void ScaleTo(float scale) {
		var tweenConfig = new iTweenParams();
		tweenConfig.scale = scale * Vector3.one;
		tweenConfig.easeType = iTween.EaseType.easeOutBack;
		tweenConfig.time = 0.8f;
		iTween.ScaleTo (this.gameObject, tweenConfig.ToHash());
	}

	/// <summary>
	/// Dispatches OnHidden delegate 
	/// </summary>
	private void OnJumpOutComplete() {
		// PiggyBankScreenScript listens for this and turns it into OnPiggyBankScreenHidden.
		DispatchMessage("OnHidden", null);
	}
}
