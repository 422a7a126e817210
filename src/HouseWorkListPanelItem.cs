/*
 * Shows one row of the work list: an icon frame picked from the chore type, plus an empty or full
 * star. The panel calls ShowItemEmpty with a type, then ShowItemFull to fill the star with sparks
 * and a scale punch, and HideItem to blank the row. Touches are passed on only while the row is in
 * use.
 */
using UnityEngine;

public class HouseWorkListPanelItem : DispatchingMonoBehaviour
{
	private MinigameType minigameType;
	private Transform starEmpty;
	private Transform starFull;
	private AreaSparks poofSparks;
	private tk2dAnimatedSprite itemIcon;
	private bool isUsed;
	/// <summary>
	/// HideItem clears only isUsed; isFull and minigameType keep their last values.
	/// </summary>
	bool isFull;

	private void Start()
	{
		Transform itemStar = transform.FindChild("ItemStar");
		starEmpty = itemStar.FindChild("StarEmptySprite");
		starFull = itemStar.FindChild("StarFullSprite");
		poofSparks = GetComponentInChildren<AreaSparks>();
		itemIcon = GetComponentInChildren<tk2dAnimatedSprite>();
	}
	
	public void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
		if (isUsed) {
			DispatchMessage("OnPanelItemTouched", this);
		}
	}
	
	public void ShowItemEmpty(MinigameType minigameType)
	{
		ShowItem(minigameType, false);
	}
	
	/// <summary>
	/// Shows the stored type again with an empty star; the panel uses this to reset rows after
	/// closing.
	/// </summary>
	public void ShowItemEmpty()
	{
		ShowItem(minigameType, false);
	}
	
	public void ShowItemFull()
	{
		ShowItem(minigameType, true);
	}
	
	public void HideItem()
	{
		starEmpty.renderer.enabled = false;
		starFull.renderer.enabled = false;
		itemIcon.renderer.enabled = false;
		
		isUsed = false;
	}
	
	private void ShowItem(MinigameType minigameType, bool isFull)
	{
		this.minigameType = minigameType;
		
		isUsed = true;
		this.isFull = isFull;
		
		SetItemIconForMinigame(this.minigameType);
		
		if (this.isFull) {
			poofSparks.StartSparks();
			ShowStarFull();
		} else {
			ShowStarEmpty();
		}
	}
	
	private void SetItemIconForMinigame(MinigameType minigameType)
	{
		// The frame is the enum value minus one, so a value of 3 selects frame 2.
		int itemIconNumber = (int)minigameType - 1;
		
		// Play, set the frame, then pause, which leaves the sprite fixed on that single frame.
		itemIcon.Play();
		itemIcon.SetFrame(itemIconNumber);
		itemIcon.Pause();
	}
	
	private void ShowStarFull()
	{
		ToggleStarLook(true);
	}
	
	private void ShowStarEmpty()
	{
		ToggleStarLook(false);
	}
	
	private void ToggleStarLook(bool isFull)
	{
		starEmpty.renderer.enabled = !isFull;
		starFull.renderer.enabled = isFull;
		
		if (isFull) {
			PunchStarScale();
		}
	}
	
	private void PunchStarScale()
	{
		iTweenParams tweenParams = new iTweenParams();
		// Punches the full star's x and y scale by 0.8 for one second, then tells listeners a star
		// was shown.
		tweenParams.amount = new Vector3(0.8f, 0.8f, 0);
		tweenParams.time = 1f;
		tweenParams.easeType = iTween.EaseType.linear;
		iTween.PunchScale(starFull.gameObject, tweenParams.ToHash());
		
		DispatchMessage("OnListStarShow", null);
	}
	
	public bool IsUsed()
	{
		return isUsed;
	}
	
	public bool IsFull()
	{
		return isFull;
	}
	
	public MinigameType GetMinigameType()
	{
		return minigameType;
	}
}
