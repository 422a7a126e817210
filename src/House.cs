/*
 * Runs the screen where the animals play. On Start it finds the loader, work list, floors,
 * piggybanks, camera and lightmaps and subscribes to their events. It then asks the shared
 * HouseManager whether the current minigame set is finished, and either advances the time period
 * or marks the day as over. Loading goes in two steps: OnLoadSequenceComplete prepares the
 * minigames and places the camera, and OnLoadAnimationComplete starts them. The flags
 * isPiggyBankScreenWaiting and isGameCycleCompleted steer what follows: locked work list, piggy
 * bank screen, top floor, sunrise, new period. Touches on minigames, the work list and buttons
 * load other scenes through HouseLoader's static methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///<summary>
/// Create, load and send data to all the house stuff (HousePiggybanks, HouseFloors, HouseWorkListPanel).
/// Handle all major interaction events (i.e. Starting Minigames).
/// House is the main class of each screen where animals play.
///</summary>
public class House : DispatchingMonoBehaviour
{
	private HouseCamera houseCamera;
	private HouseFloor topHouseFloor;
	/// <summary>
	/// Minigame last played, read once in Start; the camera opens on its floor, and the day-end
	/// sunrise also finishes there.
	/// </summary>
	private MinigameType minigameToShow;
	/// <summary>
	/// Built in Start and again in OnSunrise after the period switches, then sent to listeners by
	/// PrepareMinigames and StartMinigames.
	/// </summary>
	private Hashtable minigamesInfo;
	private HouseLoader houseLoader;
	private HouseDayNight houseDayNight;
	/// <summary>
	/// True when Start found every current minigame completed; cleared only in
	/// OnPiggyBankScreenHidden, so it marks a reward flow in progress.
	/// </summary>
	private bool isPiggyBankScreenWaiting;
	/// <summary>
	/// Set when the finished set was the evening one; the period switch is then held back until
	/// OnSunrise, and the flag is cleared in OnSunriseComplete.
	/// </summary>
	private bool isGameCycleCompleted;
	private List<HouseFloor> houseFloors = new List<HouseFloor>();
	private HouseWorkListPanel workListPanel;
	private HouseWorkListOpenButton workListOpenButton;
	private HomeButton homeButton;
	private List<HousePiggybank> piggybanks;
	private PiggyBankScreenScript piggyBankScreen;
	private HouseLightmapping houseLightmap;

	private void Start ()
	{
		houseLoader = FindAndListenToHouseLoader();
		workListPanel = FindAndListenToWorkListPanel();
		// Floors must be gathered before FindTopHouseFloor, which reads the list's first element.
		houseFloors = FindAndListenToHouseFloors();
		topHouseFloor = FindTopHouseFloor(houseFloors);
		piggybanks = FindAndListenToPiggybanks();
		houseCamera = GetComponentInChildren<HouseCamera>();
		houseCamera.AddEventListener(gameObject);
		houseLightmap = UnityObjectHelper.FindObjectByType<HouseLightmapping>();

		HouseManager houseManager = HouseManager.GetManager();
		// True means the player is back with the whole set done, so the locked work list and piggy
		// bank screen follow after loading.
		isPiggyBankScreenWaiting = houseManager.AssertCurrentMinigamesCompleted();

		HouseTimePeriod currentTimePeriod = houseManager.GetTimePeriod();
		switch(currentTimePeriod)
		{
		// None means no period was ever stored: the day starts at morning with a freshly drawn set
		// of minigames and animals.
		case HouseTimePeriod.None:
			PrepareForFirstRun();
			break;
		
		default:
			// Finishing Minigame20SetClock also ends the period, even when other minigames of the
			// set remain.
			if(isPiggyBankScreenWaiting || houseManager.GetRecentlyCompletedMinigame() == MinigameType.Minigame20SetClock)
			{
				houseCamera.Lock(false);

				// In the evening the switch waits for the sunrise; in any other period the next
				// period and its minigames are set here, before the sky and lightmaps read the
				// period.
				if(currentTimePeriod == HouseTimePeriod.Evening)
				{
					isGameCycleCompleted = true;
				}
				else
				{
					SwitchTimePeriodAndMinigames();
				}
			}
			break;
		}

		houseDayNight = GetComponentInChildren<HouseDayNight>();
		houseDayNight.AddEventListener(gameObject);
		// Reads the period after any switch above, so the sky shows the new period.
		houseDayNight.ShowDayNightPeriod(houseManager.GetTimePeriod());

		minigamesInfo = CreateMinigamesInfo();
		minigameToShow = houseManager.GetLastPlayedMinigame();
		// Cleared after reading, so a later visit without playing opens on the last shown floor
		// instead.
		houseManager.SetLastPlayedMinigame(MinigameType.None);

		// With no HouseLoader in the scene no load events arrive, so both steps run on timers,
		// sequence at 1 s and animation at 2 s, keeping their order.
		if(!houseLoader)
		{
			Invoke("OnLoadSequenceComplete", 1.0f);
			Invoke("OnLoadAnimationComplete", 2.0f);
		}
		
		FindAndListenToAndroidBackButton();
	}

	private AndroidBackButton FindAndListenToAndroidBackButton()
	{
		AndroidBackButton androidBackButton = UnityObjectHelper.FindObjectByType<AndroidBackButton>();
		
		if(androidBackButton != null)
		{
			androidBackButton.AddEventListener(gameObject);
		}
		
		return androidBackButton;
	}
	
	public void OnAndroidButtonPressed(AndroidBackButton androidBackButton)
	{
		// Back first closes an open work list; only when none is open does it leave for the intro
		// scene.
		if(!TryToCloseWorkList())
		{
			HouseLoader.LoadIntro();
		}
	}

	private bool TryToCloseWorkList()
	{
		bool workListWasClosed = false;

		if(workListPanel.IsOverScreen())
		{
			workListPanel.ForceClosePanel();
			workListWasClosed = true;
		}

		return workListWasClosed;
	}
	
	private void OnTouchAnywhere(UnityInputDetectorTouch touch)
	{
		// Any touch cancels a pending automatic camera move, so the camera does not jump after the
		// player has started interacting.
		if(IsInvoking("GoToClosestFloorWithMinigames"))
		{
			CancelInvoke("GoToClosestFloorWithMinigames");
		}
	}

	/// <summary>
	/// Expects at least one floor; keeps the highest id, and ties keep the earlier floor. Example:
	/// ids 0, 2, 1 give the floor with id 2.
	/// </summary>
	private HouseFloor FindTopHouseFloor(List<HouseFloor> houseFloors)
	{
		HouseFloor topHouseFloor = houseFloors[0];

		foreach(HouseFloor houseFloor in houseFloors)
		{
			if(houseFloor.GetFloorId() > topHouseFloor.GetFloorId())
			{
				topHouseFloor = houseFloor;
			}
		}

		return topHouseFloor;
	}

	private void PrepareForFirstRun()
	{
		HouseManager houseManager = HouseManager.GetManager();
		houseManager.SetTimePeriod(HouseTimePeriod.Morning);

		List<MinigameType> minigameTypes = GetMinigamesToDoForTime(HouseTimePeriod.Morning);
		houseManager.SetNewCurrentMinigames(minigameTypes);

		HouseAnimalManager.GetManager().SetRandomAnimalsForMinigames(minigameTypes);
	}

	/// <summary>
	/// Order matters: the new period selects the minigames, and the animals are then assigned to
	/// exactly that new list.
	/// </summary>
	private void SwitchTimePeriodAndMinigames()
	{
		HouseManager houseManager = HouseManager.GetManager();
		HouseTimePeriod newTimePeriod = houseManager.SwitchToNextTimePeriod();
		List<MinigameType> minigameTypes = GetMinigamesToDoForTime(newTimePeriod);
		houseManager.SetNewCurrentMinigames(minigameTypes);
		houseManager.ClearCompletedMinigames();

		HouseAnimalManager.GetManager().SetRandomAnimalsForMinigames(minigameTypes);
	}

	private List<MinigameType> GetMinigamesToDoForTime(HouseTimePeriod timePeriod)
	{
		// Three minigames are drawn per period.
		List<MinigameType> minigameTypes = HouseWorkListManager.GetManager().SelectRandomMinigamesForPeriod(timePeriod, 3);
		return minigameTypes;
	}

	private HouseLoader FindAndListenToHouseLoader()
	{
		HouseLoader houseLoader = UnityObjectHelper.FindObjectByType<HouseLoader>();

		if(houseLoader)
		{
			houseLoader.AddEventListener(gameObject);
		}

		return houseLoader;
	}

	private HouseWorkListPanel FindAndListenToWorkListPanel()
	{
		HouseWorkListPanel workListPanel = UnityObjectHelper.FindObjectByType<HouseWorkListPanel>();

		if(workListPanel)
		{
			workListPanel.AddEventListener(gameObject);
			// House also registers the panel as its own listener, so the DispatchMessage calls
			// below reach it.
			AddEventListener(workListPanel.gameObject);
		}

		return workListPanel;
	}

	private List<HousePiggybank> FindAndListenToPiggybanks()
	{
		List<HousePiggybank> piggybanks = new List<HousePiggybank>(GetComponentsInChildren<HousePiggybank>());
		piggybanks.ForEach(bank => { bank.AddEventListener(gameObject); });

		return piggybanks;
	}

	private PiggyBankScreenScript FindAndListenToPiggyBankScreen()
	{
		PiggyBankScreenScript piggyBankScreen = UnityObjectHelper.FindObjectByType<PiggyBankScreenScript>();
		
		if(piggyBankScreen != null)
		{
			piggyBankScreen.AddEventListener(gameObject);
		}

		return piggyBankScreen;
	}
	
	private List<HouseFloor> FindAndListenToHouseFloors ()
	{
		List<HouseFloor> houseFloors = new List<HouseFloor>(GetComponentsInChildren<HouseFloor>());

		foreach(HouseFloor houseFloor in houseFloors)
		{
			houseFloor.AddEventListener(gameObject);
			// Each floor likewise receives House's OnPrepareMinigames, OnStartMinigames and
			// OnCameraMovedToFloor messages.
			AddEventListener(houseFloor.gameObject);
		}

		return houseFloors;
	}

	private HouseWorkListOpenButton FindAndListenToWorkListOpenButton()
	{
		HouseWorkListOpenButton workListOpenButton = UnityObjectHelper.FindObjectByType<HouseWorkListOpenButton>();

		if(workListOpenButton)
		{
			workListOpenButton.AddEventListener(gameObject);
		}

		return workListOpenButton;
	}

	private HomeButton FindAndListenToHomeButton()
	{
		HomeButton homeButton = UnityObjectHelper.FindObjectByType<HomeButton>();
		
		if(homeButton)
		{
			homeButton.AddEventListener(gameObject);
		}
		
		return homeButton;
	}

	/// <summary>
	/// Parameterless overload so Start can run this step by name through Invoke, which calls
	/// methods without arguments.
	/// </summary>
	public void OnLoadSequenceComplete()
	{
		OnLoadSequenceComplete(null);
	}
	
	/// <summary>
	/// Must run before OnLoadAnimationComplete, which can open the work list and so uses
	/// workListOpenButton found here.
	/// </summary>
	public void OnLoadSequenceComplete(HouseLoader houseLoader)
	{
		workListOpenButton = FindAndListenToWorkListOpenButton();
		homeButton = FindAndListenToHomeButton();
		piggyBankScreen = FindAndListenToPiggyBankScreen();
		
		LoadLightMaps();
		PrepareMinigames();
		MoveCameraToLastFocus();
	}

	public void OnLoadAnimationComplete()
	{
		OnLoadAnimationComplete(null);
	}

	/// <summary>
	/// When both flags are set, the reward flow comes first; the top-floor move waits until the
	/// piggy bank screen is hidden.
	/// </summary>
	public void OnLoadAnimationComplete(HouseLoader houseLoader)
	{
		StartMinigames();

		if(isPiggyBankScreenWaiting)
		{
			OpenWorkListPanel(true);
		}
		else if(isGameCycleCompleted)
		{
			houseCamera.MoveToFloor(topHouseFloor.GetFloorId());
			houseCamera.Lock(true);
		}
	}

	public void OnMovedToFloor(HouseCamera houseCamera)
	{
		// The sunrise starts 1 s after a move only when the day is over and no reward is pending.
		if(isGameCycleCompleted && !isPiggyBankScreenWaiting)
		{
			Invoke("ShowSunrise", 1.0f);
		}
	}
	
	public void OnFloorChanged(HouseCamera houseCamera)
	{
		int currentFloorId = houseCamera.GetCurrentFloorId();
		// Stored so the next visit without a played minigame opens on this floor.
		HouseManager.GetManager().SetLastShownFloorId(currentFloorId);

		DispatchMessage("OnCameraMovedToFloor", houseCamera.GetCurrentFloorId());
	}

	private void ShowSunrise()
	{
		houseDayNight.ShowSunrise();
		houseLightmap.StartFade(houseDayNight.GetSunRiseDuration());
	}

	public void OnSunrise(HouseDayNight houseDayNight)
	{
		// Only the day-end sunrise rebuilds: switch the period, reload lightmaps for it, rebuild
		// minigamesInfo from the new lists, then prepare and start them.
		if(isGameCycleCompleted)
		{
			SwitchTimePeriodAndMinigames();

			LoadLightMaps();
			minigamesInfo = CreateMinigamesInfo();
			PrepareMinigames();
			StartMinigames();
			Invoke("OnSunriseComplete", 1.0f);
		}
	}

	public void OnSunriseComplete()
	{
		if(isGameCycleCompleted)
		{
			// Ends the day on the floor of the last played minigame, or on the first floor if none
			// holds it.
			HouseFloor floor = FindFloorForMinigame(minigameToShow);
			houseCamera.MoveToFloor(floor.GetFloorId());
			houseCamera.Unlock();
			workListOpenButton.ShowButton();
			// Cleared only now; StartMinigames ran while it was still set and scheduled no move,
			// so the 3 s move is scheduled below.
			isGameCycleCompleted = false;
			Invoke("GoToClosestFloorWithMinigames", 3.0f);
		}
	}

	private HouseFloor FindFloorForMinigame(MinigameType minigame)
	{
		// First floor whose AssertContainsMinigame is true; with no match, the list's first floor
		// and a logged warning.
		HouseFloor floorWithMinigame = houseFloors.Find(floor => floor.AssertContainsMinigame(minigame));
		
		if(floorWithMinigame == null)
		{
			floorWithMinigame = houseFloors[0];
			Debug.LogWarning("Floor for minigame " + minigame.ToString() + " not found.");
		}

		return floorWithMinigame;
	}

	private HouseFloor FindClosestFloorWithMinigames()
	{
		int currentFloorId = houseCamera.GetCurrentFloorId();
		List<HouseFloor> floorsWithMinigames = houseFloors.FindAll(floor => floor.HasUnlockedMinigames());
		HouseFloor closestFloor = FindClosestFloor(currentFloorId, floorsWithMinigames);

		return closestFloor;
	}

	/// <summary>
	/// Linear scan by absolute id distance, where ties keep the earlier floor and an empty list
	/// gives null. Example: current 3, floors 1, 5, 4 give distances 2, 2, 1, so floor 4.
	/// </summary>
	private HouseFloor FindClosestFloor(int currentFloorId, List<HouseFloor> floors)
	{
		HouseFloor closestFloor = null;

		if(floors.Count > 0)
		{
			closestFloor = floors[0];

			foreach(HouseFloor floor in floors)
			{
				int closestFloorDistance = Mathf.Abs(currentFloorId - closestFloor.GetFloorId());
				int floorDistance = Mathf.Abs(currentFloorId - floor.GetFloorId());

				if(closestFloorDistance > floorDistance)
				{
					closestFloor = floor;
				}
			}
		}

		return closestFloor;
	}

	private void GoToClosestFloorWithMinigames()
	{
		HouseFloor floor = FindClosestFloorWithMinigames();

		// Null means no floor has unlocked minigames, and the camera stays put.
		if(floor != null)
		{
			houseCamera.MoveToFloor(floor.GetFloorId());
		}
	}

	private void MoveCameraToLastFocus()
	{
		// Both paths use MoveToFloorImmediately, so the camera is placed without a transition
		// during loading.
		if(minigameToShow != MinigameType.None)
		{
			MoveCameraToMinigame(minigameToShow);
		}
		else
		{
			MoveCameraToLastShownFloor();
		}
	}

	private void MoveCameraToLastShownFloor()
	{
		int lastShownFloorId = HouseManager.GetManager().GetLastShownFloorId();
		houseCamera.MoveToFloorImmediately(lastShownFloorId);
	}

	private void MoveCameraToMinigame(MinigameType minigameType)
	{
		if(minigameType != MinigameType.None)
		{
			HouseFloor floor = FindFloorForMinigame(minigameType);
			houseCamera.MoveToFloorImmediately(floor.GetFloorId());
		}
	}
	
	private void PrepareMinigames()
	{
		DispatchMessage("OnPrepareMinigames", minigamesInfo);
	}

	private void StartMinigames()
	{
		DispatchMessage("OnStartMinigames", minigamesInfo);

		// The move to the nearest floor with unlocked minigames is skipped while the reward flow
		// or the day-end sequence controls the camera.
		if(!isGameCycleCompleted && !isPiggyBankScreenWaiting)
		{
			Invoke("GoToClosestFloorWithMinigames", 3.0f);
		}
	}

	private Hashtable CreateMinigamesInfo()
	{
		HouseManager houseManager = HouseManager.GetManager();

		MinigameType recentlyCompletedMinigame = houseManager.GetRecentlyCompletedMinigame();
		List<MinigameType> remainingMinigames = houseManager.GetRemainingMinigames();
		List<MinigameType> currentMinigames = houseManager.GetCurrentMinigames();
		List<MinigameType> previousCurrentMinigames = houseManager.GetPreviousCurrentMinigames();

		Hashtable minigamesInfo = new Hashtable();
		// A Hashtable keyed by these four strings.
		minigamesInfo.Add("recentlycompleted", recentlyCompletedMinigame);
		minigamesInfo.Add("remaining", remainingMinigames);
		minigamesInfo.Add("current", currentMinigames);
		minigamesInfo.Add("previous", previousCurrentMinigames);

		return minigamesInfo;
	}

	private void LoadMinigame(MinigameType minigameType)
	{
		// The animal comes from the assignment made when this period's minigames were drawn, or
		// from the saved one.
		AnimalType animalType = HouseAnimalManager.GetManager().GetAnimalTypeForMinigame(minigameType);
		HouseLoader.LoadGameForAnimal(minigameType, animalType);
	}
	
	public void OnPiggyBankTouched(HousePiggybank piggybank)
	{
		// Ignored while the camera is being dragged, so a drag over a piggybank or minigame does
		// not open it.
		if(!houseCamera.IsDragging())
		{
			HouseLoader.LoadRewardSystem();
		}
	}

	public void OnMinigameTouched(HouseFloorMinigame floorMinigame)
	{
		if(!houseCamera.IsDragging())
		{
			LoadMinigame(floorMinigame.minigameType);
		}
	}

	public void OnWorkListPanelItemTouched(HouseWorkListPanelItem panelItem)
	{
		LoadMinigame(panelItem.GetMinigameType());
	}

	public void OnWorkListSkipButtonPressed(HouseWorkListSkipButton skipButton)
	{
		// The period advances before the main scene reloads, so the reloaded house shows the next
		// set.
		SwitchTimePeriodAndMinigames();
		HouseLoader.LoadMain();
	}

	public void OnHomeButtonPressed(HomeButton homeButton)
	{
		HouseLoader.LoadIntro();
	}

	private void OpenWorkListPanel(bool isLocked)
	{
		// The locked panel opened by the reward flow shows the previous list, the set just finished,
		// except once the day's cycle is over, when the period has not switched yet.
		bool showPreviousList = !isGameCycleCompleted && isLocked;
		workListPanel.OpenPanel(showPreviousList, isLocked);
		workListOpenButton.HideButton();
		// The camera stays locked until a close or the piggy bank flow unlocks it.
		houseCamera.Lock(true);
	}

	public void OnWorkListOpenButtonPressed(HouseWorkListOpenButton workListButton)
	{
		OpenWorkListPanel(false);
	}

	public void OnWorkListPanelClosing(HouseWorkListPanel workListPanel)
	{
		// A locked panel keeps the camera locked, because the piggy bank screen follows it.
		if(!workListPanel.IsLocked())
		{
			houseCamera.Unlock();
		}
	}

	public void OnWorkListPanelClosed(HouseWorkListPanel workListPanel)
	{
		// A locked panel means the reward flow: show the piggy bank screen if one was found,
		// otherwise bring back the open button.
		if(workListPanel.IsLocked() && AssertPiggyBankPresent())
		{
			piggyBankScreen.Show();
		}
		else
		{
			workListOpenButton.ShowButton();
		}
	}

	public void OnPiggyBankScreenHidden(PiggyBankScreenScript piggyBank)
	{
		// Ends the reward flow. After the evening the camera goes locked to the top floor, and
		// arriving there starts the sunrise through OnMovedToFloor; otherwise play resumes.
		isPiggyBankScreenWaiting = false;

		if(isGameCycleCompleted)
		{
			houseCamera.MoveToFloor(topHouseFloor.GetFloorId());
			houseCamera.Lock(true);
		}
		else
		{
			houseCamera.Unlock();
			workListOpenButton.ShowButton();

			if(!isGameCycleCompleted)
			{
				Invoke("GoToClosestFloorWithMinigames", 3.0f);
			}
		}
	}

	private bool AssertPiggyBankPresent()
	{
		bool piggyBankPresent = piggyBankScreen != null;
		return piggyBankPresent;
	}

	private void LoadLightMaps()
	{
		HouseManager houseManager = HouseManager.GetManager();
		// Lightmaps are chosen by the stored period, so this must follow any period switch.
		houseLightmap.LoadLightMaps (houseManager.GetTimePeriod());
	}
}
