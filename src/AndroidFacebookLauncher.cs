/*
 * Opens a URL on Android by building a VIEW intent for it and starting that intent from Unity's
 * current activity. It does this only after the package manager reports at least one activity that
 * can handle the intent. OpenUrl is the only public entry point, and on every other platform it
 * returns false without touching the Java bridge.
 */
using System;
using UnityEngine;

public class AndroidFacebookLauncher
{
	public AndroidFacebookLauncher ()
	{
	}
	
	public static bool OpenUrl(string url) {
		bool isSuccess = false;
		
		// This guard keeps the AndroidJavaObject calls off non-Android platforms, where no Java
		// runtime exists.
		if(Application.platform == RuntimePlatform.Android) {
			isSuccess = StartViewForFacebookAppUrl(url);
		}
		
		
		return isSuccess;
	}
	
	private static bool StartViewForFacebookAppUrl(string url) {
		
		bool isSuccess = false;
		
		AndroidJavaObject uri = 
			CreateUriFromUriString(url);
		AndroidJavaObject intentForData = 
			CreateViewIntentForData(uri);
		
		AndroidJavaObject unityPlayerActivity = GetUnityPlayerActivity();


		AndroidJavaObject packageManager = unityPlayerActivity.Call<AndroidJavaObject>(
			"getPackageManager");
		
		int intentActivitiesSize = GetIntentActivitiesSize(packageManager,intentForData);
		
		
		// Android throws when it is asked to start an intent that nothing can handle, so zero
		// matches returns false instead.
		if(intentActivitiesSize > 0) {
			unityPlayerActivity.Call("startActivity",intentForData);
			isSuccess = true;
		}
		
		return isSuccess;
	}
	
	private static int GetIntentActivitiesSize(AndroidJavaObject packageManager, AndroidJavaObject intentObject) {
		AndroidJavaObject activities = 
			packageManager.Call<AndroidJavaObject>(
			"queryIntentActivities", intentObject, 0);
		
		return activities.Call<int>("size");
	}
	
	private static AndroidJavaObject CreateUriFromUriString(string uriString) {
		return new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>(
					"parse" , uriString);
	}
	
	private static AndroidJavaObject CreateViewIntentForData(AndroidJavaObject data) {
		return new AndroidJavaObject("android.content.Intent","android.intent.action.VIEW",data);
	}



    private static AndroidJavaObject GetUnityPlayerActivity() {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }


}
