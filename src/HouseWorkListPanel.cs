/*
 * Drives a sliding work-list panel whose items show chores with empty or full stars.
 * OnStartMinigames must run before any OpenPanel call, since it stores the current and previous
 * lists and works out the completed chores. OpenPanel plays the slide from the start and fills the
 * items with empty stars. OnPanelOpened sets the animation speed to zero and then fills one
 * eligible star every 0.3 seconds. When the panel is locked, item touches are ignored, the close
 * and skip buttons stay hidden, and the panel closes itself a second after the last star.
 * OnPanelClosed turns the stars back to empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HouseWorkListPanel : DispatchingMonoBehaviour
{
	private Collider backCollider;
	private HouseWorkListSkipButton skipButton;
	private HouseWorkListCloseButton closeButton;
	private List<HouseWorkListPanelItem> panelItems;
	private List<MinigameType> completedMinigames;
	private List<MinigameType> currentMinigames;
	private List<MinigameType> previousMinigames;
	private bool isOpenedForPreviousList;
	private bool isOverScreen;
	private bool isLocked;
	private HousePanelDayNight panelDayNight;
	private AudioSource slideInSound;
	private AudioSource slideOutSound;
	private AudioSource showStarSound;
	
	private void Start()
	{
		AnimationHelper.SetToPercentage(animation, 0);
	
		backCollider = transform.FindChild("BackCollider").collider;
		// The back collider is enabled only between OpenPanel and ClosePanel.
		DisableBackCollider();
		
		skipButton = GetComponentInChildren<HouseWorkListSkipButton>();
		skipButton.AddEventListener(gameObject);
		skipButton.HideButtonImmediately();
		
		closeButton = GetComponentInChildren<HouseWorkListCloseButton>();
		closeButton.AddEventListener(gameObject);
		
		// Items are used in child order, and item i shows entry i of the chosen list. The list
		// must not have more entries than there are items.
		panelItems = new List<HouseWorkListPanelItem>(GetComponentsInChildren<HouseWorkListPanelItem>());
		panelItems.ForEach(delegate(HouseWorkListPanelItem item) {
			item.AddEventListener(gameObject);});
		
		panelDayNight = GetComponentInChildren<HousePanelDayNight>();
		
		slideInSound = transform.Find("SlideIn").audio;
		slideOutSound = transform.FindChild("SlideOut").audio;
		showStarSound = transform.FindChild("ShowStar").audio;
	}
	
	public void OnPanelItemTouched(HouseWorkListPanelItem panelItem)
	{
		// A locked panel swallows item touches instead of passing them on.
		if (!isLocked) {
			DispatchMessage("OnWorkListPanelItemTouched", panelItem);
		}
	}
	
	public void OnStartMinigames(Hashtable minigames)
	{
		InitMinigameLists(minigames);
		ShowPanelItems(false);
	}
	
	private void ShowPanelItems(bool previousItems)
	{
		List<MinigameType> minigameTypes = previousItems ? previousMinigames : currentMinigames;
		
		InitPanelItems(minigameTypes);
		HideNotUsedPanelItems();
	}
	
	private void InitMinigameLists(Hashtable minigames)
	{
		// All three lists come from the Hashtable by key and are cast directly.
		List<MinigameType> remainingMinigames = (List<MinigameType>)minigames["remaining"];
		currentMinigames = (List<MinigameType>)minigames["current"];
		previousMinigames = (List<MinigameType>)minigames["previous"];
		
		// Completed means current but no longer remaining. For example, current [A,B,C] with
		// remaining [B] gives completed [A,C].
		completedMinigames = currentMinigames.FindAll(delegate(MinigameType minigame) {
			return !remainingMinigames.Contains(minigame);});
	}
	
	private void InitPanelItems(List<MinigameType> minigameTypes)
	{
		// Items past the end of the list are hidden, so a shorter list shows no chores of a longer
		// one shown before.
		for (int i = 0; i < minigameTypes.Count; i++) {
			MinigameType minigameType = minigameTypes[i];
			panelItems[i].ShowItemEmpty(minigameType);
		}
		for (int i = minigameTypes.Count; i < panelItems.Count; i++) {
			panelItems[i].HideItem();
		}
	}
	
	private void DoShowPanelItemsFull()
	{
		// Cancelling first leaves at most one pending repeat, even when OnPanelOpened calls this
		// while an earlier chain is still scheduled.
		CancelInvoke("DoShowPanelItemsFull");
		
		// Each call fills at most one star and reschedules itself. With three eligible items,
		// stars fill at 0, 0.3 and 0.6 seconds. The fourth call finds none and, if the panel is
		// locked, schedules ClosePanel one second later.
		HouseWorkListPanelItem panelItemToShow = GetPanelItemToShowFull(isOpenedForPreviousList);
		if (panelItemToShow != null) {
			panelItemToShow.ShowItemFull();
			Invoke("DoShowPanelItemsFull", 0.3f);
		} else if (isLocked) {
			Invoke("ClosePanel", 1.0f);	
		}
	}
	
	private HouseWorkListPanelItem GetPanelItemToShowFull(bool isPreviousListItem)
	{
		HouseWorkListPanelItem panelItemToShow = null;
		// For the previous list every listed chore is eligible; for the current list only the
		// completed ones are. Find returns the first such item, in child order, that is not yet
		// full.
		List<MinigameType> minigames = isPreviousListItem ? previousMinigames : completedMinigames;

		panelItemToShow = panelItems.Find(delegate (HouseWorkListPanelItem item)
		{
			return !item.IsFull() && minigames.Contains(item.GetMinigameType());
		});

		return panelItemToShow;
	}

	private void StopShowPanelItemsFull()
	{
		CancelInvoke("DoShowPanelItemsFull");
	}
	
	private void ShowPanelItemsEmpty()
	{
		// Keeps each item's chore type, so the next opening can fill the same stars again.
		List<HouseWorkListPanelItem> usedPanelItemsToShowEmpty = panelItems.FindAll(delegate(HouseWorkListPanelItem item) {
			return item.IsUsed();});
		usedPanelItemsToShowEmpty.ForEach(delegate (HouseWorkListPanelItem item) {
			item.ShowItemEmpty();});
	}
	
	private void HideNotUsedPanelItems()
	{
		foreach (HouseWorkListPanelItem panelItem in panelItems) {
			if (!panelItem.IsUsed()) {
				panelItem.HideItem();
			}
		}
	}
	
	public void OpenPanelForCurrentList(bool isLocked)
	{
		OpenPanel(false, isLocked);
	}
	
	public void OpenPanelForPreviousList(bool isLocked)
	{
		OpenPanel(true, isLocked);
	}
	
	public void OpenPanel(bool isPreviousList, bool isLocked)
	{
		// Calls made while the slide animation is still playing are ignored.
		if (!animation.isPlaying) {
			AnimationHelper.SetToPercentageAndPlay(animation, 0);
			isOpenedForPreviousList = isPreviousList;
			this.isLocked = isLocked;
			
			ShowPanelItems(isOpenedForPreviousList);
			ToggleCloseButton(this.isLocked);
			
			EnableBackCollider();
			panelDayNight.StartClouds();
			panelDayNight.ResetDayNightChange();
			
			slideInSound.Play();
		}
	}
	
	private void ToggleCloseButton(bool isHidden)
	{
		if (isHidden) {
			closeButton.HideButton();
		} else {
			closeButton.ShowButton();
		}
	}
	
	public void OnPanelOpened()
	{
		// Speed zero holds the panel on screen; ClosePanel sets the speed back to 1 so the slide
		// continues out.
		AnimationHelper.SetPlaySpeed(animation, 0);
		if (!isLocked) {
			skipButton.ShowButton();
		}
		DoShowPanelItemsFull();
		panelDayNight.ShowDayNightChange();
		
		isOverScreen = true;
	}
	
	private void ClosePanel()
	{
		DisableBackCollider();
		
		DispatchMessage("OnWorkListPanelClosing", this);
		
		AnimationHelper.SetPlaySpeed(animation, 1);
		
		// The skip button is only ever shown when the panel is not locked, so it only needs hiding
		// in that case.
		if (!isLocked) {
			skipButton.HideButton();
		}
		
		StopShowPanelItemsFull();
		slideOutSound.Play();
		
		isOverScreen = false;
	}
	
	public void ForceClosePanel()
	{
		// Has no effect while the panel is locked or not fully open.
		if (!isLocked && isOverScreen) {
			ClosePanel();
		}
	}
	
	public void OnPanelClosed()
	{
		ShowPanelItemsEmpty();
		// Rewinds the animation so the next OpenPanel starts from the beginning.
		AnimationHelper.SetToPercentage(animation, 0);
		
		DispatchMessage("OnWorkListPanelClosed", this);
		
		panelDayNight.StopClouds();
	}
	
	public void OnWorkListCloseButtonPressed(HouseWorkListCloseButton closeButton)
	{
		ClosePanel();
	}
	
	public void OnWorkListSkipButtonPressed(HouseWorkListSkipButton skipButton)
	{
		DispatchMessage("OnWorkListSkipButtonPressed", skipButton);
	}
	
	private void EnableBackCollider()
	{
		ToggleBackCollider(true);
	}
	
	private void DisableBackCollider()
	{
		ToggleBackCollider(false);
	}
	
	private void ToggleBackCollider(bool isEnabled)
	{
		backCollider.enabled = isEnabled;
	}
	
	public bool IsOpenedForPreviousList()
	{
		return isOpenedForPreviousList;
	}
	
	public bool IsLocked()
	{
		return isLocked;
	}
	
	public bool IsOverScreen()
	{
		return isOverScreen;
	}
	
	/// <summary>
	/// Handles the OnListStarShow message that an item dispatches when its star turns full, and
	/// plays a sound for each star.
	/// </summary>
	private void OnListStarShow()
	{
		showStarSound.Play();
	}
}
