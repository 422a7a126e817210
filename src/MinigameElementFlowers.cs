/*
 * Flowers that show a dry texture while their chore is shown. They show the alive texture when the
 * chore is hidden, completed (with sparks) or destroyed. The swap goes through the shared
 * material, so every renderer that uses it is affected.
 */
using UnityEngine;

public class MinigameElementFlowers : HouseFloorMinigameElement
{
	public Texture2D flowersAliveTexture;
	public Texture2D flowersDryTexture;

	public void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
		DispatchMessage("OnTouchAndRelease", touch);
	}
	
	public override void OnShowMinigame(HouseFloorMinigame minigame)
	{
		ShowFlowersDry();
	}
	
	public override void OnHideMinigame(HouseFloorMinigame minigame)
	{
		ShowFlowersAlive();
	}
	
	public override void OnHideMinigameAsCompleted(HouseFloorMinigame minigame)
	{
		ShowFlowersAlive();
		ShowSparks();
	}
	
	private void ShowFlowersAlive()
	{
		SetFlowersTexture(flowersAliveTexture);
	}
	
	private void ShowFlowersDry()
	{
		SetFlowersTexture(flowersDryTexture);
	}
	
	private void SetFlowersTexture(Texture2D flowersTexture)
	{
		renderer.sharedMaterial.mainTexture = flowersTexture;
	}
	
	public void OnDestroy()
	{
		ShowFlowersAlive();
	}
}
