/*
 * Windows that show their dirty texture while their chore is shown. They show the clean texture
 * when the chore is hidden, completed (with sparks) or destroyed. The texture is set on the shared
 * material, so all renderers sharing it switch together.
 */
using UnityEngine;

public class MinigameElementDirtyWindows : HouseFloorMinigameElement
{
	public Texture2D windowsCleanTexture;
	public Texture2D windowsDirtyTexture;

	public void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
		DispatchMessage("OnTouchAndRelease", touch);
	}
	
	public override void OnShowMinigame(HouseFloorMinigame minigame)
	{
		ShowWindowsDirty();
	}
	
	public override void OnHideMinigame(HouseFloorMinigame minigame)
	{
		ShowWindowsClean();
	}
	
	public override void OnHideMinigameAsCompleted(HouseFloorMinigame minigame)
	{
		ShowWindowsClean();
		ShowSparks();
	}
	
	private void ShowWindowsClean()
	{
		SetWindowsTexture(windowsCleanTexture);
	}
	
	private void ShowWindowsDirty()
	{
		SetWindowsTexture(windowsDirtyTexture);
	}
	
	private void SetWindowsTexture(Texture2D windowsTexture)
	{
		renderer.sharedMaterial.mainTexture = windowsTexture;
	}
	
	public void OnDestroy()
	{
		ShowWindowsClean();
	}
}
