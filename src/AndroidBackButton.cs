/*
 * Keeps one persistent object that turns a release of the Escape key (the Android back button)
 * into a game event. Unless Loader reports a load in progress, it loads the intro when the
 * "parents" scene is active, then always broadcasts OnAndroidButtonPressed.
 */
using UnityEngine;

public class AndroidBackButton : DispatchingMonoBehaviour
{
    private static AndroidBackButton buttonInstance;
	
	private void Awake() 
	{
        Object.DontDestroyOnLoad(gameObject);
		
		if (AssertNoInstanceOnAndroid()) 
		{   
			buttonInstance = this;
		}
		else
		{
			Object.Destroy(gameObject);
		}
    }

    /// <summary>
    /// True only when no instance is registered yet and the game runs on Android or in the editor.
    /// Awake destroys any later copy, and every copy on other platforms.
    /// </summary>
    private bool AssertNoInstanceOnAndroid()
    {
        bool noInstanceOnAndroid = false;

        if (buttonInstance == null)
        {
            if (Application.platform == RuntimePlatform.Android ||
                Application.isEditor)
            {
                noInstanceOnAndroid = true;
            }    
        }

        return noInstanceOnAndroid;
    }
   
	void LateUpdate() 
	{
        if(Input.GetKeyUp(KeyCode.Escape))
		{
            OnButtonPressed();
        }
    }
	
    void OnButtonPressed()
	{
        if (!Loader.IsLoading())
        {
            string levelName = Application.loadedLevelName;

            if(levelName == "parents")
            {
                HouseLoader.LoadIntro();
            }

            DispatchMessage("OnAndroidButtonPressed", this);
        }
    }
}
