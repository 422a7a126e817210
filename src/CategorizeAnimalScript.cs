/*
 * Plays named animations on the HouseAnimal found among its children, starting with Idle, and goes
 * back to Idle when a one-shot animation reports it has finished.
 */
using UnityEngine;

public class CategorizeAnimalScript : DispatchingMonoBehaviour
{
	private HouseAnimal houseAnimal;

	private void Start()
	{
		houseAnimal = GetComponentInChildren<HouseAnimal>();
		houseAnimal.AddEventListener(gameObject);
		ShowIdle();
	}
	
	public void ShowHappy()
	{
		houseAnimal.CrossFadeAnimation("HappyOnce");
	}
	
	public void ShowGentleSmile()
	{
		houseAnimal.CrossFadeAnimation("GentleSmile");
	}

	public void ShowFinalHappy()
	{
		houseAnimal.CrossFadeAnimation("Happy");
	}
	
	public void ShowIdle()
	{
		houseAnimal.CrossFadeAnimation("Idle");
	}

	public void ShowShakeHead()
	{
		houseAnimal.CrossFadeAnimation("ShakeHead");
	}

	/// <summary>
	/// ShakeHead, HappyOnce and GentleSmile each end by going back to Idle. Happy has no such
	/// handler here, so it keeps playing.
	/// </summary>
	private void OnShakeHeadCompleted()
	{
		ShowIdle();
	}
	
	private void OnHappyOnceCompleted()
	{
		ShowIdle();
	}

	private void OnGentleSmileCompleted()
	{
		ShowIdle();
	}
}
