/*
 * Marks the groceries chore through the alpha of the groceries image on the shared material. Alpha
 * is 1 while the chore is shown and 0 when it is hidden. On completion it fades from 1 to 0 over
 * one second, with sparks. OnDestroy sets alpha back to 1 for every renderer sharing the material.
 */
using UnityEngine;

public class MinigameElementGroceries : HouseFloorMinigameElement
{
	private Color baseColor;
	
	public override void Start()
	{
		base.Start();
		// The starting color is stored so each alpha change keeps the original RGB.
		baseColor = renderer.sharedMaterial.color;
	}
	
	public void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
		DispatchMessage("OnTouchAndRelease", touch);
	}
	
	public override void OnShowMinigame(HouseFloorMinigame minigame)
	{
		ShowGroceries();
	}
	
	public override void OnHideMinigame(HouseFloorMinigame minigame)
	{
		HideGroceries();
	}
	
	public override void OnHideMinigameAsCompleted(HouseFloorMinigame minigame)
	{
		FadeOutGroceries();
		ShowSparks();
	}
	
	private void FadeOutGroceries()
	{
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.from = 1.0f;
		tweenParams.to = 0f;
		tweenParams.time = 1.0f;
		// iTween passes each frame's alpha, from 1 down to 0, to OnUpdateGroceriesAlpha by name.
		tweenParams.onUpdate = "OnUpdateGroceriesAlpha";
		tweenParams.onUpdateTarget = gameObject;
		iTween.ValueTo(gameObject, tweenParams.ToHash());
	}
	
	public void OnUpdateGroceriesAlpha(float groceriesAlpha)
	{
		ToggleGroceriesAlpha(groceriesAlpha);
	}
	
	private void ToggleGroceriesAlpha(float groceriesAlpha)
	{
		Color newColor = new Color(baseColor.r, baseColor.g, baseColor.b, groceriesAlpha);
		renderer.sharedMaterial.color = newColor;
	}
	
	private void ShowGroceries()
	{
		ToggleGroceriesAlpha(1.0f);
	}
	
	private void HideGroceries()
	{
		ToggleGroceriesAlpha(0.0f);
	}
	
	public void OnDestroy()
	{
		ToggleGroceriesAlpha(1.0f);
	}
}
