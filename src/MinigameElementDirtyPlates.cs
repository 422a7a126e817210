/*
 * Shows the plates chore through the alpha of the dirty-plates image on the shared material. Alpha
 * is 1 while the chore is shown and 0 when it is hidden. On completion it fades from 1 to 0 over
 * one second, with sparks. Because the material is shared, OnDestroy restores alpha 1 for every
 * renderer that uses it.
 */
using UnityEngine;

public class MinigameElementDirtyPlates : HouseFloorMinigameElement
{
	private Color baseColor;
	
	public override void Start()
	{
		base.Start();
		// The starting color is kept so later alpha changes keep its RGB.
		baseColor = renderer.sharedMaterial.color;
	}
	
	public void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
		DispatchMessage("OnTouchAndRelease", touch);
	}
	
	public override void OnShowMinigame(HouseFloorMinigame minigame)
	{
		ShowDirtyPlates();
	}
	
	public override void OnHideMinigame(HouseFloorMinigame minigame)
	{
		HideDirtyPlates();
	}
	
	public override void OnHideMinigameAsCompleted(HouseFloorMinigame minigame)
	{
		FadeOutDirtyPlates();
		ShowSparks();
	}
	
	private void FadeOutDirtyPlates()
	{
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.from = 1.0f;
		tweenParams.to = 0f;
		tweenParams.time = 1.0f;
		// iTween reports each intermediate alpha to OnUpdateDirtyPlatesAlpha by name.
		tweenParams.onUpdate = "OnUpdateDirtyPlatesAlpha";
		tweenParams.onUpdateTarget = gameObject;
		iTween.ValueTo(gameObject, tweenParams.ToHash());
	}
	
	public void OnUpdateDirtyPlatesAlpha(float dirtAlpha)
	{
		ToggleDirtyPlatesAlpha(dirtAlpha);
	}
	
	private void ToggleDirtyPlatesAlpha(float dirtAlpha)
	{
		Color newColor = new Color(baseColor.r, baseColor.g, baseColor.b, dirtAlpha);
		renderer.sharedMaterial.color = newColor;
	}
	
	private void ShowDirtyPlates()
	{
		ToggleDirtyPlatesAlpha(1.0f);
	}
	
	private void HideDirtyPlates()
	{
		ToggleDirtyPlatesAlpha(0.0f);
	}
	
	public void OnDestroy()
	{
		ToggleDirtyPlatesAlpha(1.0f);
	}
}
