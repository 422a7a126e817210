using UnityEngine;

/// <summary>
/// The overlay loaded on top of the intro (scene "mainscreenoverlay"), on an object with a Camera.
/// Its child "Buttons" holds "SoundButton", "MusicButton" and "PromotionButton" (toggles, each with
/// an "Off" child shown while off) and "ParentsButton", all with colliders; they appear once the
/// intro has played. The settings are read and saved through the connector, and the parents page
/// opens only through the ParentLock below.
/// </summary>
public class MainScreenOverlay : MonoBehaviour
{
	public static IMainScreenOverlayConnector connector;
	
	private Transform buttons;
	private Transform soundButton;
	private Transform musicButton;
	private Transform promotionButton;
	private Transform parentsButton;
	private Transform pressedButton;
	private ParentLock parentLock;
	private PromotionScene promotionScene;
	
	void Start()
	{
		buttons = transform.Find("Buttons");
		soundButton = buttons.Find("SoundButton");
		musicButton = buttons.Find("MusicButton");
		promotionButton = buttons.Find("PromotionButton");
		parentsButton = buttons.Find("ParentsButton");
		parentLock = GetComponentInChildren<ParentLock>();
		parentLock.AddEventListener(gameObject);
		promotionScene = UnityObjectHelper.FindObjectByType<PromotionScene>();
		buttons.gameObject.SetActive(false);
		ApplySettings();
	}
	
	void OnIntroAnimated()
	{
		buttons.gameObject.SetActive(true);
		if(connector.GetShowPromotion())
		{
			promotionScene.SlideIn();
		}
	}
	
	void Update()
	{
		// A tap is a press and a release on the same button; the open parent lock takes every touch.
		if(parentLock.IsOnScreen())
		{
			return;
		}
		if(Input.GetMouseButtonDown(0))
		{
			pressedButton = GetButtonUnderFinger();
		}
		if(Input.GetMouseButtonUp(0))
		{
			if(pressedButton != null && pressedButton == GetButtonUnderFinger())
			{
				OnButtonTapped(pressedButton);
			}
			pressedButton = null;
		}
	}
	
	Transform GetButtonUnderFinger()
	{
		RaycastHit hit;
		if(Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit))
		{
			return hit.transform;
		}
		return null;
	}
	
	void OnButtonTapped(Transform button)
	{
		Debug.Log("Overlay: " + button.name + " tapped");
		if(button == soundButton)
		{
			connector.SetSoundEnabled(!connector.GetSoundEnabled());
		}
		else if(button == musicButton)
		{
			connector.SetMusicEnabled(!connector.GetMusicEnabled());
		}
		else if(button == promotionButton)
		{
			connector.SetShowPromotion(!connector.GetShowPromotion());
			if(connector.GetShowPromotion())
			{
				promotionScene.SlideIn();
			}
			else
			{
				promotionScene.SlideOut();
			}
		}
		else if(button == parentsButton)
		{
			parentLock.ShowWindow();
		}
		ApplySettings();
	}
	
	void ApplySettings()
	{
		AudioVolumeControl.SetSoundVolume(connector.GetSoundEnabled() ? 1 : 0);
		AudioVolumeControl.SetMusicVolume(connector.GetMusicEnabled() ? 1 : 0);
		soundButton.Find("Off").gameObject.SetActive(!connector.GetSoundEnabled());
		musicButton.Find("Off").gameObject.SetActive(!connector.GetMusicEnabled());
		promotionButton.Find("Off").gameObject.SetActive(!connector.GetShowPromotion());
	}
	
	void OnParentLockOpened()
	{
		connector.OpenParentsPage();
	}
}
