/*
 * Wraps the coffee machine's button: a flash-light sprite, a button animation whose first and
 * second frames show idle and brewing, a power-on sound, and a collider that the machine toggles.
 */
using UnityEngine;

public class BreakfastMachineButtonBehaviour : DispatchingMonoBehaviour 
{	
	private tk2dSprite flashButton;
	private tk2dAnimatedSprite machineButtonAnimation;
	private AudioSource coffeeMachinePowerOnSound;
	
	/// <summary>
	/// The lookups run in Awake so the sprites exist before the machine's Start calls
	/// PlayMachineButtonAnimation.
	/// </summary>
	public void Awake ()
	{
		flashButton = transform.FindChild ("FlashButton").GetComponent<tk2dSprite> ();
		machineButtonAnimation = transform.FindChild ("MachineButton").GetComponent<tk2dAnimatedSprite> ();
	}

	void Start ()
	{
		coffeeMachinePowerOnSound = GameObject.Find("CoffeeMachinePowerOnSound").audio;
	}

	void Update () 
	{
	}

	public void FlashButtonLightOn() {
		flashButton.renderer.enabled = true;
	}

	public void FlashButtonLightOff() {
		flashButton.renderer.enabled = false;
	}

	public void PlayMachineButtonAnimation(){
		machineButtonAnimation.Play();
	}

	public void StopMachineButtonAnimation(){
		machineButtonAnimation.Stop();
	}

	/// <summary>
	/// Calling Play, then SetFrame(0), then Stop leaves the clip frozen on its first frame.
	/// </summary>
	public void MachineButtonFirstFrame(){
		machineButtonAnimation.Play();
		machineButtonAnimation.SetFrame(0);
		machineButtonAnimation.Stop();
	}

	public void MachineButtonSecondFrame(){
		machineButtonAnimation.SetFrame(1);
		machineButtonAnimation.Stop();
		coffeeMachinePowerOnSound.Play();
	}

	public void EnableButtonCollider(){
		collider.enabled = true;
	}

	public void DisableButtonCollider(){
		collider.enabled = false;
	}
}
