/*
 * Registers on its nestFloor and, on a touch or a camera move to a floor, makes every child bird
 * found at Start play at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseBirdsNest : MonoBehaviour
{
	public HouseFloor nestFloor;

	private List<HouseBird> birds;

	// Unity methods
	
	private void Start()
	{
		nestFloor.AddEventListener(gameObject);
		birds = new List<HouseBird>(GetComponentsInChildren<HouseBird>());
	}
	
	private void AnimateBirds()
	{
		foreach(HouseBird bird in birds)
		{
			bird.TryToAnimateNow();
		}
	}
	
	public void OnTouch(UnityInputDetectorTouch touch)
	{
		AnimateBirds();
	}
	
	public void OnCameraMovedToFloor(HouseFloor floor)
	{
		AnimateBirds();
	}
}
