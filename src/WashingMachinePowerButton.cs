/*
 * Arms the power button with a callback and blinks a hover object while it is armed. A touch then
 * plays a sound, hides the hover object and sends the callback once.
 */
using UnityEngine;

[RequireComponent (typeof (UnityInputDetectorBehaviour))]
public class WashingMachinePowerButton : MonoBehaviour
{
	private bool canBePushed = false;
	
	private GameObject pressPowerButtonFinishedCallTarget;
	private string pressPowerButtonFinishedCallFuncName;
	
	private float hoverInterval = 0.3f;
	
	public GameObject hoverPowerButton;
	
	private float accHoverTime;
	
	// Use this for initialization
	void Start () 
	{
		canBePushed = false;
		
		accHoverTime = 0;
	}
	
	public void StartPressPowerButton(GameObject finishedCallbackTarget, string funcName)
	{
		canBePushed = true;
		pressPowerButtonFinishedCallTarget = finishedCallbackTarget;
		pressPowerButtonFinishedCallFuncName = funcName;
		
		// Starting at -0.3 puts the first toggle 0.3 seconds after arming.
		accHoverTime = -hoverInterval;
	}

	// Update is called once per frame
	void Update ()
	{
		if(canBePushed && accHoverTime < 0)	// negative means still hovering
		{
			accHoverTime += Time.deltaTime;	
			
			if (accHoverTime >= 0)
			{
				hoverPowerButton.SetActive(!hoverPowerButton.activeSelf);
				// Resetting to -0.3 after each toggle keeps the hover object on for about 0.3
				// seconds and off for about 0.3 seconds.
				accHoverTime = -hoverInterval;
			}
		}
	}
	
	private void OnTouch(UnityInputDetectorTouch touch)
	{
		if (canBePushed)
		{
			PlaySound();
			hoverPowerButton.SetActive(false);
			
			// Disarming before SendMessage makes repeated touches do nothing.
			canBePushed = false;
			hoverPowerButton.SetActive(false);

			pressPowerButtonFinishedCallTarget.SendMessage(pressPowerButtonFinishedCallFuncName);
		}
	}
	
	private void PlaySound()
	{
		AudioSource source = gameObject.GetComponentInChildren<AudioSource>();
		if (source.clip != null)
		{
			source.Play();
		}
	}
}
