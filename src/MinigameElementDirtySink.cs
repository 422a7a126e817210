/*
 * Sink that shows its dirty texture while its chore is shown. It shows its clean texture when the
 * chore is hidden, completed (with sparks) or destroyed. The shared material's main texture is
 * swapped, so every renderer sharing it changes too.
 */
using UnityEngine;

public class MinigameElementDirtySink : HouseFloorMinigameElement
{
	public Texture2D sinkCleanTexture;
	public Texture2D sinkDirtyTexture;

	public void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
		DispatchMessage("OnTouchAndRelease", touch);
	}
	
	public override void OnShowMinigame(HouseFloorMinigame minigame)
	{
		ShowSinkDirty();
	}
	
	public override void OnHideMinigame(HouseFloorMinigame minigame)
	{
		ShowSinkClean();
	}
	
	public override void OnHideMinigameAsCompleted(HouseFloorMinigame minigame)
	{
		ShowSinkClean();
		ShowSparks();
	}
	
	private void ShowSinkClean()
	{
		SetSinkTexture(sinkCleanTexture);
	}
	
	private void ShowSinkDirty()
	{
		SetSinkTexture(sinkDirtyTexture);
	}
	
	private void SetSinkTexture(Texture2D sinkTexture)
	{
		renderer.sharedMaterial.mainTexture = sinkTexture;
	}
	
	public void OnDestroy()
	{
		ShowSinkClean();
	}
}
