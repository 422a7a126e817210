/*
 * Animates one foam bubble in and out with iTween. Active paste entering its trigger grows and
 * fades in the sprite. The tween's completion callbacks flip isAppeared and dispatch
 * OnBubbleAppeared or OnBubbleDisappeared to listeners. Locking disables the collider, so paste
 * contact can no longer trigger the bubble.
 */
using UnityEngine;

public class TeethBubble : DispatchingMonoBehaviour {

	private tk2dSprite bubbleSprite;
	
	private bool isAppeared;
	
	void Start () {
		bubbleSprite = GetComponentInChildren<tk2dSprite>();
		// The bubble starts invisible, at zero scale and fully transparent white, which matches
		// the disappeared end of the tween.
		bubbleSprite.transform.localScale = Vector3.zero;
		bubbleSprite.color = new Color(1, 1, 1, 0);
	}

	void OnTriggerEnter (Collider other)
	{
		if(other.GetComponent<TeethToothBrushPaste>() != null && other.GetComponent<TeethToothBrushPaste>().IsActive())
		{
			AppearBubble();
		}
	}
	
	/// <summary>
	/// Starts the bubble apperance.
	/// </summary>
	public void AppearBubble ()
	{
		// Skips while a tween is on the bubble sprite, so a touch cannot restart an animation
		// already running.
		if(!bubbleSprite.GetComponent<iTween>() && !isAppeared)
		{
			AnimateBubbleAppearance(true);
		}
	}
	
	private void OnBubbleAppeared()
	{
		// isAppeared only changes when a tween finishes, so while a tween runs the flag still
		// holds the previous state.
		if(!isAppeared)
		{
			isAppeared = true;
			DispatchMessage("OnBubbleAppeared", this);
		}
	}
	
	/// <summary>
	/// Disappears the bubble.
	/// </summary>
	public void DisappearBubble () 
	{
		if(isAppeared)
		{
			AnimateBubbleAppearance(false);
		}
	}
	
	/// <summary>
	/// Disappears the and lock bubble.
	/// </summary>
	public void DisappearAndLockBubble () 
	{
		collider.enabled = false;
		DisappearBubble();
	}
	
	private void OnBubbleDisappeared()
	{
		if(isAppeared)
		{
			isAppeared = false;
			DispatchMessage("OnBubbleDisappeared", this);
		}
	}
	
	private void AnimateBubbleAppearance(bool isAppearing)
	{
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.scale = isAppearing ? Vector3.one : Vector3.zero;
		tweenParams.time = 1;
		tweenParams.onComplete = isAppearing ? "OnBubbleAppeared" : "OnBubbleDisappeared";
		tweenParams.onCompleteTarget = gameObject;
		tweenParams.easeType = isAppearing ? iTween.EaseType.easeOutBack : iTween.EaseType.easeInBack;
		Color color = new Color(1, 1, 1, isAppearing ? 1 : 0);
		// Scale and color run as separate one-second tweens, and only the scale tween carries the
		// completion callback.
		iTween.ScaleTo(bubbleSprite.gameObject, tweenParams.ToHash());
		iTween.ColorTo(bubbleSprite.gameObject, color, 1);
	}
}
