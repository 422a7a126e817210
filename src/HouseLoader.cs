/*
 * Chooses which scene to load and what to add once it has loaded. The static Load methods ignore
 * calls while Loader is busy; otherwise they set static flags and call Loader.LoadScene. The
 * static flags outlive the scene change, so the HouseLoader in the new scene can read them. That
 * instance listens to the Loader on its own object: when the load sequence completes it sets up a
 * step manager for minigames and reloads meshes, and when additional scenes are requested it loads
 * animal, button and main-screen scenes additively.
 */
using UnityEngine;

public class HouseLoader : DispatchingMonoBehaviour
{
	/// <summary>
	/// Only LoadGameForAnimal sets this true; every non-game load clears it.
	/// </summary>
	private static bool createStepManager = false;
	private GameStepManager stepManager;
	private static bool loadBackButton;
	private static bool loadPiggyBankScreen;
	private static bool loadCompleteButton;
	private static AnimalType animalTypeToLoad;
	private static MinigameType minigameTypeToLoad;
	
	
	void Awake()
	{
		MiniGameTester.allowTesters = false;
	}

	// Use this for initialization
	void Start () 
	{
		GetComponent<Loader>().AddEventListener(gameObject);
	}
	
	/// <summary>
	/// InitStepManager does nothing unless CreateStepManager ran first, so this order decides
	/// whether a minigame gets its step listener.
	/// </summary>
	void OnLoadSequenceComplete()
	{
		if(createStepManager)
		{
			CreateStepManager();
		}
		InitStepManager();
		
		ReloadAllMeshes();
		
		DispatchMessage("OnLoadSequenceComplete", this);
	}
	
	void ReloadAllMeshes()
	{
		MeshRendererReloader meshRendererReloader = UnityObjectHelper.FindObjectByType<MeshRendererReloader>();
		if(meshRendererReloader != null)
			meshRendererReloader.ReloadAllMeshes();
	}
	
	void OnLoadAnimationComplete()
	{
		DispatchMessage("OnLoadAnimationComplete", this);
	}
	
	void OnLoadAdditionalScenes()
	{
		LoadAdditionalAnimals();
		LoadAdditionalButtons();
		LoadAdditionalMainParts();
	}
	
	void LoadAdditionalAnimals()
	{
		if(animalTypeToLoad!=AnimalType.None)
		{
			// The scene name is the enum member's name in lower case.
			string animal = animalTypeToLoad.ToString().ToLower();
			Application.LoadLevelAdditiveAsync(animal);
		}
	}
	
	void LoadAdditionalButtons()
	{
		if(loadBackButton)
		{
			Application.LoadLevelAdditiveAsync("backbutton");
		}
		if(loadCompleteButton)
		{
			Application.LoadLevelAdditiveAsync("completebutton");
		}
	}
	
	void LoadAdditionalMainParts()
	{
		if(Loader.GetCurrentScene() == HouseLevelName.main)
		{
			Application.LoadLevelAdditiveAsync("homebutton");
			Application.LoadLevelAdditiveAsync("worksbutton");
			if(loadPiggyBankScreen)
			{
				Application.LoadLevelAdditiveAsync("piggybank");
			}
		}
	}
	
	void CreateStepManager()
	{
		GameObject stepManagerObject = new GameObject("stepmanager");
		stepManager = stepManagerObject.AddComponent<GameStepManager>();
	}
	
	void InitStepManager()
	{
		if(stepManager != null)
		{
			stepManager.Initialize(0);
			GameObject stepListener = new GameObject("HouseGameStepListener");
			stepListener.AddComponent<HouseGameStepListener>();
			stepManager.AddEventListener(stepListener);
		}
	}
	
	void OnStepsCompleted()
	{
		//assuming the user keeps getting back with the back button when s/he is 
		//finished with the game
		LoadMain();
	}
	
	public static void LoadIntro()
	{
		LoadNonGameScene(HouseLevelName.intro);
	}
	
	public static void LoadParentsPage()
	{
		LoadNonGameScene(HouseLevelName.parents);
	}
	
	public static void LoadMain()
	{
		LoadNonGameScene(HouseLevelName.main);
	}
	
	public static void LoadRewardSystem()
	{
		LoadNonGameScene(HouseLevelName.rewardSystem, true);
	}
	
	static void LoadNonGameScene(string sceneName)
	{
		if(Loader.IsLoading() == false)
		{
			LoadNonGameScene(sceneName, false);
		}
	}
	
	/// <summary>
	/// Every flag is reset so nothing from a previous minigame carries over; loadPiggyBankScreen
	/// changes only for main, the only scene where LoadAdditionalMainParts reads it.
	/// </summary>
	static void LoadNonGameScene(string sceneName, bool isBackButtonPresent)
	{
		if(Loader.IsLoading() == false)
		{
			createStepManager = false;
			loadBackButton = isBackButtonPresent;
			loadCompleteButton = false;
			if(sceneName == HouseLevelName.main)
			{
				loadPiggyBankScreen = HouseManager.GetManager().AssertCurrentMinigamesCompleted();
			}
			animalTypeToLoad = AnimalType.None;
			minigameTypeToLoad = MinigameType.None;
			Loader.LoadScene(sceneName);
		}
	}
	
	/// <summary>
	/// Unlike the animal scene, the minigame scene name keeps the enum's exact casing, and the same
	/// string goes to the statistics.
	/// </summary>
	public static void LoadGameForAnimal(MinigameType minigameType, AnimalType animalType)
	{
		if(Loader.IsLoading()==false)
		{
			HouseManager.GetManager().SetLastPlayedMinigame(minigameType);
			
			createStepManager = true;
			loadBackButton = true;
			loadCompleteButton = true;
			loadPiggyBankScreen = false;
			animalTypeToLoad = animalType;
			minigameTypeToLoad = minigameType;
			string sceneName = minigameType.ToString();
			MinigameStatistics.GetInstance().OnMinigameStarted(sceneName);
			
			Loader.LoadScene(sceneName);
		}
		
	}
	
	public static MinigameType GetLoadedMinigameType()
	{
		return minigameTypeToLoad;
	}
	
	/// <summary>
	/// True from a LoadGameForAnimal request until the next non-game load resets minigameTypeToLoad
	/// to None.
	/// </summary>
	public static bool IsMinigameLoaded()
	{
		bool result = false;
		if(minigameTypeToLoad != MinigameType.None)
			result = true;
		return result;
	}
}
