/*
 * A close button that dispatches "OnWorkListCloseButtonPressed" and plays a click when touched
 * while unlocked. ShowButton and HideButton switch its sprite's visibility and lock together.
 */
using UnityEngine;

public class HouseWorkListCloseButton : DispatchingMonoBehaviour
{
	/// <summary>
	/// Starts false, so the button responds before any Show or Hide call.
	/// </summary>
	private bool isLocked;

	private tk2dSprite buttonSprite;
	private ButtonSound buttonSound;

	private void Start()
	{
		buttonSprite = GetComponentInChildren<tk2dSprite>();
		buttonSound = GetComponentInChildren<ButtonSound>();
	}

	public void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
		if(!isLocked)
		{
			// The message is sent before the click sound plays.
			DispatchMessage("OnWorkListCloseButtonPressed", this);
			buttonSound.PlayClick();
		}
	}

	private void LockButton()
	{
		ToggleButtonLock(true);
	}
	
	private void UnlockButton()
	{
		ToggleButtonLock(false);
	}
	
	private void ToggleButtonLock(bool isLocked)
	{
		this.isLocked = isLocked;
	}

	public void ShowButton()
	{
		ToggleButtonVisibility(true);
		UnlockButton();
	}
	
	public void HideButton()
	{
		ToggleButtonVisibility(false);
		// A hidden button is also locked, so touches on it do nothing.
		LockButton();
	}

	private void ToggleButtonVisibility(bool isVisible)
	{
		buttonSprite.renderer.enabled = isVisible;
	}
}
