/*
 * Shows, hides and fades one star sprite. The star has a blink animation on itself and a rotate
 * animation on its "StarSprite" child. ShowStar starts both animations at random points, so stars
 * do not pulse together. FadeOutStar freezes the blink and tweens the material's "_OverallAlpha"
 * down to 0, then calls HideStar to rewind both animations and turn off the renderer.
 */
using UnityEngine;

public class HouseSkyStar : MonoBehaviour
{
	private Renderer starRenderer;
	private Animation blinkAnimation;
	private Animation rotateAnimation;

	private void Awake()
	{
		starRenderer = GetComponentInChildren<Renderer>();
		blinkAnimation = animation;
		rotateAnimation = transform.FindChild("StarSprite").animation;
	}

	public void ShowStar()
	{
		float percentageBlink = Random.Range(0.0f, 1.0f);
		// Each animation gets its own random start point, so a star's blink and spin also begin
		// out of phase with each other.
		AnimationHelper.SetToPercentageAndPlay(blinkAnimation, percentageBlink);
		float percentageRotate = Random.Range(0.0f, 1.0f);
		AnimationHelper.SetToPercentageAndPlay(rotateAnimation, percentageRotate);
		ToggleStarRenderer(true);
	}
	
	public void HideStar()
	{
		AnimationHelper.SetToPercentage(blinkAnimation, 0.0f);
		AnimationHelper.SetToPercentage(rotateAnimation, 0.0f);
		ToggleStarRenderer(false);
	}

	private void ToggleStarRenderer(bool isEnabled)
	{
		starRenderer.enabled = isEnabled;
	}

	public void FadeOutStar(float fadeOutTime)
	{
		// Sample applies the current frame before Stop, so the blink holds its present pose
		// instead of jumping.
		blinkAnimation.Sample();
		blinkAnimation.Stop();
		TweenFadeOutStarAlpha(fadeOutTime);
	}

	private void TweenFadeOutStarAlpha(float fadeOutTime)
	{
		iTweenParams tweenParams = new iTweenParams();
		// The tween starts from the current alpha. Because it edits sharedMaterial, every renderer
		// using that material fades too.
		tweenParams.from = starRenderer.sharedMaterial.GetFloat("_OverallAlpha");
		tweenParams.to = 0f;
		tweenParams.time = fadeOutTime;
		tweenParams.onUpdate = "ToggleStarAlpha";
		tweenParams.onUpdateTarget = gameObject;
		// iTween calls these methods by their string names, so renaming ToggleStarAlpha or
		// HideStar stops the update or completion step.
		tweenParams.onComplete = "HideStar";
		tweenParams.onCompleteTarget = gameObject;

		iTween.ValueTo(gameObject, tweenParams.ToHash());
	}

	private void ToggleStarAlpha(float starAlpha)
	{
		starRenderer.sharedMaterial.SetFloat("_OverallAlpha", starAlpha);
	}
}
