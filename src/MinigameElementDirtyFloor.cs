/*
 * Marks the floor chore through the alpha of a dirt overlay. Alpha is 1 while the chore is shown
 * and 0 when it is hidden. On completion it fades from 1 to 0 over one second and sparks appear.
 * The tint goes on the shared material, so it reaches every renderer using that material, and
 * OnDestroy puts alpha back to 1.
 */
using UnityEngine;

public class MinigameElementDirtyFloor : HouseFloorMinigameElement
{
	private Color baseColor;
	
	public override void Start()
	{
		base.Start();
		// Alpha changes keep these RGB values and replace only alpha.
		baseColor = renderer.sharedMaterial.color;
	}
	
	public void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
		DispatchMessage("OnTouchAndRelease", touch);
	}
	
	public override void OnShowMinigame(HouseFloorMinigame minigame)
	{
		ShowDirt();
	}
	
	public override void OnHideMinigame(HouseFloorMinigame minigame)
	{
		HideDirt();
	}
	
	public override void OnHideMinigameAsCompleted(HouseFloorMinigame minigame)
	{
		FadeOutDirt();
		ShowSparks();
	}
	
	private void FadeOutDirt()
	{
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.from = 1.0f;
		tweenParams.to = 0f;
		tweenParams.time = 1.0f;
		// iTween calls OnUpdateDirtAlpha by name on this object each frame, passing values from 1
		// down to 0.
		tweenParams.onUpdate = "OnUpdateDirtAlpha";
		tweenParams.onUpdateTarget = gameObject;
		iTween.ValueTo(gameObject, tweenParams.ToHash());
	}
	
	public void OnUpdateDirtAlpha(float dirtAlpha)
	{
		ToggleDirtAlpha(dirtAlpha);
	}
	
	private void ToggleDirtAlpha(float dirtAlpha)
	{
		Color newColor = new Color(baseColor.r, baseColor.g, baseColor.b, dirtAlpha);
		renderer.sharedMaterial.color = newColor;
	}
	
	private void ShowDirt()
	{
		ToggleDirtAlpha(1.0f);
	}
	
	private void HideDirt()
	{
		ToggleDirtAlpha(0.0f);
	}
	
	public void OnDestroy()
	{
		ToggleDirtAlpha(1.0f);
	}
}
