using UnityEngine;

/*
 * Darkness screen that conceals the scene behind it. Fading can be triggered
 * with the methods FadeInDarkness and FadeOutDarkness
 * */
public class DarkScreenScript : MonoBehaviour {

	/// <summary>
	/// Fade values only reach the screen through OnFadeUpdate; alpha starts at 0, so the first fade
	/// in starts from fully clear.
	/// </summary>
	private GradientPlane screen;
	private float alpha;

	/// <summary>
	/// Initialise darkness screen ontogets component GradientPlane
	/// </summary>
	private void Start() {
		screen = (GradientPlane) GetComponent(typeof(GradientPlane));
	}


	/// <summary>
	/// Fades the in darkness through iTween and fires OnFadeUpdate method during the transition
	/// </summary>
	public void FadeInDarkness() {

		var tweenConfig = new iTweenParams();
		// Starting from the current alpha lets a fade reverse midway without the screen jumping.
		tweenConfig.from = alpha;
		tweenConfig.to = 0.8f;
		tweenConfig.time = 1.0f;
		// iTween calls this method by name through SendMessage, so renaming OnFadeUpdate silently
		// stops the fade.
		tweenConfig.onUpdate = "OnFadeUpdate";
		tweenConfig.onUpdateTarget = this.gameObject;
		tweenConfig.onUpdateParams = alpha;

		iTween.ValueTo(this.gameObject, tweenConfig.ToHash());
	}

	/// <summary>
	/// Fades out darkness through iTween and fires OnFadeUpdate method during the transition
	/// </summary>
	public void FadeOutDarkness() {

		var tweenConfig = new iTweenParams();
		tweenConfig.from = alpha;
		tweenConfig.to = 0.0f;
		tweenConfig.time = 1.0f;
		tweenConfig.onUpdate = "OnFadeUpdate";
		tweenConfig.onUpdateTarget = this.gameObject;
		tweenConfig.onUpdateParams = alpha;

		iTween.ValueTo(this.gameObject, tweenConfig.ToHash());
	}

	/// <summary>
	/// Alters alpha value of both top and bottom color
	/// </summary>
	/// <param name="alpha">Alpha.</param>
	private void OnFadeUpdate(float alpha){
		this.alpha = alpha;
		screen.topColor = new Color(0, 0, 0, alpha);
		screen.bottomColor = new Color(0, 0, 0, alpha);
	}
}
