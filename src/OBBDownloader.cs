/*
 * Makes sure the Android expansion (OBB) file is present before the game goes on, dispatching
 * OnOBBComplete once it is. On Android it configures GooglePlayDownloader in Awake, checks storage
 * and the file in Start and on every resume, and shows a localized downloading or no-storage
 * message while it waits. In the editor, testMode simulates an outcome; on other platforms the
 * text is hidden and nothing is dispatched.
 */
using UnityEngine;
using System.Collections.Generic;

public class OBBDownloader : DispatchingMonoBehaviour 
{
	public enum TestMode 
	{
		OBBPresent,
		OBBDownload,
		NoSDCard,
		OtherPlatform
	}
	
	/// <summary>
	/// Used only in the editor; OtherPlatform makes the editor act like a non-Android platform.
	/// </summary>
	public TestMode testMode = TestMode.OBBDownload;
	public string LVLKey;
	public string packageName = string.Empty;
	public int version = 1;
	private bool fakeDownloaded;
	/// <summary>
	/// These start as snippet keys, which Awake replaces with localized text.
	/// </summary>
	private string downloadingText = "obbdownloading";
	private string storageText = "obbnoextstorage";
	private List<tk2dTextMesh> downloaderText;
	private List<tk2dMultiFontTextMesh> downloaderMultiText;
	/// <summary>
	/// Set by OBBComplete so later resumes do not dispatch OnOBBComplete again.
	/// </summary>
	private bool completedBefore = false;
	
	void Awake()
	{
		fakeDownloaded = (testMode == TestMode.OBBPresent);
		LanguageManager.Load(Application.systemLanguage);
		downloadingText = LanguageManager.GetSnippet(downloadingText);
		storageText = LanguageManager.GetSnippet(storageText);
		if(PlatformChecker.GetPlatform() == PlatformChecker.Platform.Android)
		{
			GooglePlayDownloader.LVLKey = LVLKey;
			GooglePlayDownloader.obb_package = packageName;
			GooglePlayDownloader.obb_version = version;
			GooglePlayDownloader.Initialize();
		}
	}
	
	void Start () 
	{
		downloaderText = new List<tk2dTextMesh>(GetComponentsInChildren<tk2dTextMesh>());
		downloaderMultiText = new List<tk2dMultiFontTextMesh>(GetComponentsInChildren<tk2dMultiFontTextMesh>());
		if(PlatformChecker.GetPlatform() == PlatformChecker.Platform.Android)
		{
			ToggleVisible(NeedFinishDownload());
			FetchOBB();
		}
		else if(Application.isEditor && testMode != TestMode.OtherPlatform)
		{
			ToggleVisible(NeedFinishDownload());
			FakeFetchOBB();
		}
		else
		{
			ToggleVisible(false);
		}
	}
	
	/// <summary>
	/// A false argument means the app resumed, so Android rechecks the storage and the file.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if(pause == false)
		{
			if(PlatformChecker.GetPlatform() == PlatformChecker.Platform.Android)
			{
				FetchOBB();
			}
		}
	}
	
	private void ToggleVisible(bool on)
	{
		List<Renderer>renderers = new List<Renderer>(GetComponentsInChildren<Renderer>());
		renderers.ForEach(r => r.enabled = on);
	}
	
	public bool NeedFinishDownload()
	{
		if(PlatformChecker.GetPlatform() == PlatformChecker.Platform.Android)
		{
			string fileName = null;
			string expPath = GooglePlayDownloader.GetExpansionFilePath();
			fileName = GooglePlayDownloader.GetMainOBBPath(expPath);
			Debug.Log("Main OBB file path: " + fileName);
			return (fileName == null);
		}
		else if(Application.isEditor && testMode != TestMode.OtherPlatform)
		{
			return fakeDownloaded == false;
		}
		return false;
	}
	
	private void FakeComplete()
	{
		fakeDownloaded = true;
		ToggleVisible(false);
		DispatchMessage("OnOBBComplete", null);
	}
	
	private void FakeFetchOBB()
	{
		switch (testMode) 
		{
			case TestMode.OBBPresent:
				FakeComplete();
				break;
			case TestMode.OBBDownload:
			{
				SetText(downloadingText);
				// Cancels any earlier FakeComplete timer, so only one completion fires, three
				// seconds later.
				this.CancelInvoke();
				Invoke("FakeComplete", 3);
				break;
			}
			case TestMode.NoSDCard:
			{
				SetText(storageText);
				break;
			}
		}
	}
	
	private void FetchOBB()
	{
		Debug.Log("Fetching OBB");
		Debug.Log("Key set: " + !string.IsNullOrEmpty(GooglePlayDownloader.LVLKey));
		Debug.Log("package: " + GooglePlayDownloader.obb_package);
		Debug.Log("version: " + GooglePlayDownloader.obb_version);
		// Storage is checked first because NeedFinishDownload also relies on the expansion path; a
		// missing path is reported as missing storage, not as a pending download.
		if(SDCardMissing())
		{
			SetText(storageText);
		}
		else if(NeedFinishDownload())
		{
			SetText(downloadingText);
			GooglePlayDownloader.FetchOBB();
		}
		else {
			if(!completedBefore) {
				OBBComplete();
			}
		}
	}
	
	private bool SDCardMissing()
	{
		string expPath = GooglePlayDownloader.GetExpansionFilePath();
		Debug.Log("Expansion file path: " + expPath);
		return (expPath == null);
	}
	
	private void OBBComplete()
	{
		completedBefore = true;
		ToggleVisible(false);
		DispatchMessage("OnOBBComplete", null);
	}
	
	private void SetText(string textToSet)
	{
		foreach(tk2dTextMesh mesh in downloaderText)
		{
			mesh.text = textToSet;
			mesh.Commit();
		}
		foreach(tk2dMultiFontTextMesh mesh in downloaderMultiText)
		{
			mesh.text = textToSet;
			mesh.Commit();
		}
	}
}
