/*
 * Laundry clothes that switch their renderer with the chore. The empty Start and Update overrides
 * stop the base versions from running. Unlike the other elements, completion only hides the
 * clothes and shows no sparks.
 */
using UnityEngine;

public class MinigameElementLaundryClothes : HouseFloorMinigameElement
{
	public override void Start() { }
	
	public override void Update() { }
	
	public void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
		DispatchMessage("OnTouchAndRelease", touch);
	}
	
	public override void OnShowMinigame(HouseFloorMinigame minigame)
	{
		ShowClothes();
	}
	
	public override void OnHideMinigame(HouseFloorMinigame minigame)
	{
		HideClothes();
	}
	
	public override void OnHideMinigameAsCompleted(HouseFloorMinigame minigame)
	{
		HideClothes();
	}
	
	private void ToggleClothes(bool isVisible)
	{
		renderer.enabled = isVisible;
	}
	
	private void ShowClothes()
	{
		ToggleClothes(true);
	}
	
	private void HideClothes()
	{
		ToggleClothes(false);
	}
	
	public void OnDestroy()
	{
		ToggleClothes(true);
	}
}
