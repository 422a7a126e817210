/*
 * Keeps one instance across scene loads, and only on Android or in the editor. That instance turns
 * multitouch off in every LateUpdate. Any other copy destroys its own object.
 */
using UnityEngine;

public class HouseMultiTouchDisabler : MonoBehaviour {
	private static HouseMultiTouchDisabler disablerInstance;
	
	#region Instantiate Singleton
	
	private void Awake(){
		// DontDestroyOnLoad runs before the check, but a rejected copy is destroyed straight away
		// anyway.
		DontDestroyOnLoad( gameObject );
		
		if( AssertNoInstanceOnAndroid() ){
			disablerInstance = this;
		}
		else{
			Destroy( gameObject );
		}
	}
	
	private bool AssertNoInstanceOnAndroid(){
		bool noInstanceOnAndroid = false;
		if( disablerInstance == null ){
			if( Application.platform == RuntimePlatform.Android || Application.isEditor ){
				noInstanceOnAndroid = true;
			}
		}
		return noInstanceOnAndroid;
	}
	
	#endregion
	
	private void LateUpdate(){
		if( Input.multiTouchEnabled ){
			Input.multiTouchEnabled = false;
		}
	}
}
