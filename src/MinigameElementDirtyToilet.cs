/*
 * Toilet that shows its dirty texture while its chore is shown. It shows its clean texture when
 * the chore is hidden, completed (with sparks) or destroyed. The swap is made on the shared
 * material, so every renderer using that material follows.
 */
using UnityEngine;

public class MinigameElementDirtyToilet : HouseFloorMinigameElement
{
	public Texture2D toiletCleanTexture;
	public Texture2D toiletDirtyTexture;

	public void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
		DispatchMessage("OnTouchAndRelease", touch);
	}
	
	public override void OnShowMinigame(HouseFloorMinigame minigame)
	{
		ShowToiletDirty();
	}
	
	public override void OnHideMinigame(HouseFloorMinigame minigame)
	{
		ShowToiletClean();
	}
	
	public override void OnHideMinigameAsCompleted(HouseFloorMinigame minigame)
	{
		ShowToiletClean();
		ShowSparks();
	}
	
	private void ShowToiletClean()
	{
		SetToiletTexture(toiletCleanTexture);
	}
	
	private void ShowToiletDirty()
	{
		SetToiletTexture(toiletDirtyTexture);
	}
	
	private void SetToiletTexture(Texture2D toiletTexture)
	{
		renderer.sharedMaterial.mainTexture = toiletTexture;
	}
	
	public void OnDestroy()
	{
		ShowToiletClean();
	}
}
