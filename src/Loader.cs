using UnityEngine;
using System.Collections;

/// <summary>
/// Sits in the "loader" scene on the same object as HouseLoader and survives every load. A scene
/// loads behind the mop; the listeners then get, in order, OnLoadAdditionalScenes,
/// OnLoadSequenceComplete (once the additive scenes are in and every Start has run) and, when the
/// loading animation ends, OnLoadAnimationComplete.
/// </summary>
public class Loader : DispatchingMonoBehaviour
{
	public float animationTime = 1.0f;
	
	private static Loader instance;
	private static string sceneToLoad;
	private static string currentScene;
	private bool isLoading;
	
	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		isLoading = (sceneToLoad != null);
	}
	
	void Start()
	{
		// The first load was asked for before the loader scene existed.
		if(sceneToLoad != null)
		{
			StartLoading(sceneToLoad);
		}
	}
	
	public static bool IsLoading()
	{
		// Until the loader scene is in, only the engine knows that a load is pending.
		return (instance != null) ? instance.isLoading : Application.isLoadingLevel;
	}
	
	/// <summary>
	/// Already the scene being loaded while its additive scenes are loading.
	/// </summary>
	public static string GetCurrentScene()
	{
		return currentScene;
	}
	
	public static void LoadScene(string sceneName)
	{
		currentScene = sceneName;
		MinigameStatistics.GetInstance().TryBeginStatistics(sceneName);
		if(instance == null)
		{
			sceneToLoad = sceneName;
			Application.LoadLevel(HouseLevelName.loader);
		}
		else
		{
			instance.StartLoading(sceneName);
		}
	}
	
	void StartLoading(string sceneName)
	{
		sceneToLoad = null;
		isLoading = true;
		StartCoroutine(LoadSequence(sceneName));
	}
	
	IEnumerator LoadSequence(string sceneName)
	{
		SendMessage("ShowMop", null, SendMessageOptions.DontRequireReceiver);
		AsyncOperation loading = Application.LoadLevelAsync(sceneName);
		while(!loading.isDone)
		{
			yield return null;
		}
		// The intro starts its own music.
		if(sceneName != HouseLevelName.intro)
		{
			MusicManager.StartMusicFor(sceneName);
		}
		DispatchMessage("OnLoadAdditionalScenes", null);
		// Additive scenes load at the end of this frame; the next frame runs their Starts first.
		yield return null;
		DispatchMessage("OnLoadSequenceComplete", null);
		yield return new WaitForSeconds(animationTime);
		SendMessage("HideMop", null, SendMessageOptions.DontRequireReceiver);
		isLoading = false;
		DispatchMessage("OnLoadAnimationComplete", null);
	}
}
