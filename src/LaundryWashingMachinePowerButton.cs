/*
 * Arms a power button with a callback, blinks a flash object while it is armed, and on touch plays
 * a sound, hides the flash and sends the callback once.
 */
using UnityEngine;

public class LaundryWashingMachinePowerButton : MonoBehaviour
{
	public GameObject flash;
	public float flashInterval;
	
	private bool canBePressed = false;

	private GameObject callTarget;
	private string funcName;
	
	private float accFlashInterval;
	
	public void StartPressPowerButton(GameObject pressedCallTarget, string callFuncName)
	{
		canBePressed = true;
		callTarget = pressedCallTarget;
		funcName = callFuncName;
	}
	
	// Use this for initialization
	void Start ()
	{
		canBePressed = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(canBePressed)
		{
			// The counter climbs from -flashInterval back to 0 and then toggles the flash. It
			// starts at 0, so the first armed frame toggles right away; with flashInterval 0.5,
			// later toggles come about every half second.
			if (accFlashInterval < 0)
			{
				accFlashInterval += Time.deltaTime;	
			}
			else
			{
				flash.SetActive(!flash.activeSelf);
				accFlashInterval = -flashInterval;
			}
		}
	}
	
	void OnTouch()
	{
		if (canBePressed)
		{
			PlayPowerButtonSound();
			// Disarming before SendMessage makes a second touch do nothing.
			canBePressed = false;
			flash.SetActive(false);
			callTarget.SendMessage(funcName);
		}
	}

	private void Flash()
	{
	}
	
	private void PlayPowerButtonSound()
	{
		AudioSource source = gameObject.GetComponentInChildren<AudioSource>();
		if (source.clip != null)
		{
			source.Play();
		}
	}
}
