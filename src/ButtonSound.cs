/*
 * Plays one of two audio clips found on child objects named Click and Pop; Start must run before
 * either play method is called.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour 
{
	private AudioSource clickSound;
	private AudioSource popSound;
	
	// Use this for initialization
	void Start () 
	{
		clickSound = transform.FindChild("Click").audio;
		popSound = transform.FindChild("Pop").audio;
	}
	
	public void PlayClick()
	{
		clickSound.Play();
	}
	
	public void PlayPop()
	{
		popSound.Play();
	}
}
