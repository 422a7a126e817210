/*
 * A touchable next button. Show reveals the sprite and plays its animation from the start, the
 * first touch-and-release plays a click sound and the click animation, and OnNextButtonTouched
 * hides the sprite and dispatches OnNextButtonTouched. Reset clears both the shown and clicked
 * flags so the button can be shown and clicked again.
 */
using UnityEngine;

public class NextButton : DispatchingMonoBehaviour 
{
	[SerializeField]
	private int buttonIndex;
	
	private bool isShown;
	private bool isClicked;
	private tk2dSprite buttonSprite;
	private ButtonSound buttonSound;

	// Use this for initialization
	private void Start() 
	{
		buttonSprite = GetComponentInChildren<tk2dSprite>();
		GetComponentInChildren<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
		AnimationHelper.SetToPercentage(animation, 0);
		buttonSound = GetComponentInChildren<ButtonSound>();
		HideButtonSprite();
	}
	
	private void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
		// isClicked stays true until Reset, so later touches are ignored.
		if(isClicked == false)
		{
			isClicked = true;
			buttonSound.PlayClick();
			animation.Play("NextButtonClickAnimation");
		}
	}
	
	public void MakePixelPerfect()
	{
		buttonSprite.MakePixelPerfect();
	}
	
	public void Show()
	{
		if(isShown==false)
		{
			isShown = true;
			ShowButtonSprite();
			AnimationHelper.SetToPercentageAndPlay(animation, 0);
		}
	}
	
	private void OnNextButtonTouched()
	{ 
		HideButtonSprite();
		DispatchMessage("OnNextButtonTouched", this);
	}
	
	private void ShowButtonSprite()
	{
		ToggleButtonSprite(true);
	}
	
	private void HideButtonSprite()
	{
		ToggleButtonSprite(false);
	}
	
	private void ToggleButtonSprite(bool isVisible)
	{
		buttonSprite.renderer.enabled = isVisible;
	}
	
	public bool IsShown()
	{
		return isShown;
	}
	
	public void Reset()
	{
		isShown = false;
		isClicked = false;
	}
	
	public int GetButtonIndex()
	{
		return buttonIndex;
	}
}
