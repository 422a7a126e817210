using UnityEngine;

/// <summary>
/// Also reacts to the Android hardware back key; both paths record a cancelled minigame and return
/// to main, or elsewhere (the toy shop) leave it to the listeners of OnBackButtonPressed.
/// </summary>
public class BackButton : PositionedButton
{
	protected override void Start() 
	{
		base.Start();
		FindAndListenToAndroidBackButton();
	}
	
	private AndroidBackButton FindAndListenToAndroidBackButton()
	{
		AndroidBackButton backButton = UnityObjectHelper.FindObjectByType<AndroidBackButton>();
		if(backButton != null)
			backButton.AddEventListener(gameObject);
		return backButton;
	}
	
	public void OnAndroidButtonPressed(AndroidBackButton androidBackButton)
	{
		OnButtonPressed();
	}
	
	protected override void ButtonAction()
	{
		DispatchMessage("OnBackButtonPressed", this);
		if(HouseLoader.IsMinigameLoaded())
		{
			MinigameStatistics.GetInstance().OnMinigameCancelled();
			HouseLoader.LoadMain();
		}
	}
}
