/*
 * Controls the bucket prop of a chore. It is visible while the chore is shown, and hidden when the
 * chore is hidden or completed, with sparks on completion. Taps are forwarded as
 * OnTouchAndRelease.
 */
using UnityEngine;

public class MinigameElementCleanTheWindowBucket : HouseFloorMinigameElement
{
	public Renderer bucketRenderer;

	public override void Start()
	{
		base.Start();
		// Subscribes to the child's input detector so taps on the child reach OnTouchAndRelease
		// here.
		GetComponentInChildren<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
	}
	
	public void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
		DispatchMessage("OnTouchAndRelease", touch);
	}
	
	public override void OnShowMinigame(HouseFloorMinigame minigame)
	{
		ShowBucket();
	}
	
	public override void OnHideMinigame(HouseFloorMinigame minigame)
	{
		HideBucket();
	}
	
	public override void OnHideMinigameAsCompleted(HouseFloorMinigame minigame)
	{
		HideBucket();
		ShowSparks();
	}
	
	private void ToggleBucket(bool isVisible)
	{
		bucketRenderer.enabled = isVisible;
	}
	
	private void ShowBucket()
	{
		ToggleBucket(true);
	}
	
	private void HideBucket()
	{
		ToggleBucket(false);
	}
	
	/// <summary>
	/// Leaves the bucket visible when it is destroyed.
	/// </summary>
	public void OnDestroy()
	{
		ToggleBucket(true);
	}
}
