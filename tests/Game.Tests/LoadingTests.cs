/*
 * These tests play the start of the game as a player would: the OBB gate on the editor and on
 * Android, the intro up to its play button, the overlay's toggles and parent lock, and a whole
 * MakeBed minigame. Each instance owns a preferences folder, and Restart reopens that same folder,
 * so saved settings and completions are read back by a new process. Recorder writes loading events
 * and Starts into one static list, which the tests clear before reading it. Each test steps or
 * runs time and then checks the loaded level, the saved data, or the log captured through
 * Host.Log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The start, the loading sequence and the minigame frame, driven as a player would: scenes hold only the
// objects the scripts look up, frames are stepped, touches go through the engine stand-in's Input.
[Collection("Host")]
public class LoadingTests : IDisposable
{
	/// <summary>
	/// A unique folder for each test instance, so preferences never leak between tests; Dispose
	/// deletes it.
	/// </summary>
	readonly string prefs = Path.Combine(Path.GetTempPath(), "loading-" + Guid.NewGuid().ToString("N"));
	readonly List<string> log = new List<string>();

	public LoadingTests()
	{
		// Host.Log is hooked after Restart, so every message from this world goes into this test's
		// list.
		Restart();
		Host.Log = log.Add;
	}

	public void Dispose()
	{
		// Puts back the console log and the Android build platform that other tests expect.
		Host.Log = Console.WriteLine;
		PlatformChecker.buildPlatform = PlatformChecker.Platform.Android;
		if (Directory.Exists(prefs)) Directory.Delete(prefs, true);
	}

	// A new process on the same preferences (the script statics start afresh).
	void Restart()
	{
		// Reuses this instance's folder, so anything saved before the restart is read back
		// afterwards.
		Host.Reset(prefs);
		Program.RegisterScenes(Kit.Tracker);
	}

	// Records the loading events and the Starts of the scene objects it sits on, in order.
	public class Recorder : MonoBehaviour
	{
		/// <summary>
		/// Static and shared by every Recorder, so tests that read it clear it first.
		/// </summary>
		public static List<string> events = new List<string>();
		public static void In(string scene) { new GameObject(scene).AddComponent<Recorder>(); }
		/// <summary>
		/// Only the object named "main" subscribes to the Loader, so the loading events are
		/// recorded in the main scene only.
		/// </summary>
		void Awake() { if (gameObject.name == "main") UnityObjectHelper.FindObjectByType<Loader>().AddEventListener(gameObject); }
		void Start() { events.Add("Start " + gameObject.name); }
		void OnLoadAdditionalScenes() { events.Add("OnLoadAdditionalScenes"); }
		void OnLoadSequenceComplete() { events.Add("OnLoadSequenceComplete"); }
		void OnLoadAnimationComplete() { events.Add("OnLoadAnimationComplete"); }
		void OnOBBComplete() { events.Add("OnOBBComplete"); }
	}

	/// <summary>
	/// A tap is a touch that starts and ends at the same screen point.
	/// </summary>
	static void Tap(Vector3 screenPoint) { Program.Touch(screenPoint.x, screenPoint.y, screenPoint.x, screenPoint.y); }

	/// <summary>
	/// Keeps the finger down for the given seconds before lifting it, as the lock button needs.
	/// </summary>
	static void Hold(Vector3 screenPoint, float seconds)
	{
		Host.TouchDown(screenPoint);
		Host.Run(seconds);
		Host.TouchUp(screenPoint);
		Host.Step();
	}

	/// <summary>
	/// The path is measured from the overlay and projected through the overlay's own camera.
	/// </summary>
	static Vector3 OnScreen(string path)
	{
		MainScreenOverlay overlay = UnityObjectHelper.FindObjectByType<MainScreenOverlay>();
		return overlay.camera.WorldToScreenPoint(overlay.transform.Find(path).position);
	}

	static Vector3 PlayButton() { return Camera.main.WorldToScreenPoint(UnityObjectHelper.FindObjectByType<IntroPlayButton>().transform.position); }

	/// <summary>
	/// Loads the downloader scene with the given test mode and returns its text mesh for the
	/// messages.
	/// </summary>
	static tk2dTextMesh Gate(OBBDownloader.TestMode mode)
	{
		Host.RegisterScene(HouseLevelName.obbDownloader, () => {
			GameObject scene = new GameObject("OBBDownloaderScene");
			scene.AddComponent<OBBDownloaderScene>();
			GameObject downloader = new GameObject("Downloader");
			downloader.transform.parent = scene.transform;
			downloader.AddComponent<OBBDownloader>().testMode = mode;
			downloader.AddComponent<tk2dTextMesh>();
			downloader.AddComponent<MeshRenderer>();
		});
		Host.RegisterScene(HouseLevelName.intro, () => Recorder.In("intro"));
		Application.LoadLevel(HouseLevelName.obbDownloader);
		Host.Step();
		// The listener is added only after one frame, once the downloader exists in the loaded
		// scene, and the next frame then lets the gate act.
		UnityObjectHelper.FindObjectByType<OBBDownloader>().AddEventListener(new GameObject("Listener").AddComponent<Recorder>().gameObject);
		Host.Step();
		return UnityObjectHelper.FindObjectByType<tk2dTextMesh>();
	}

	[Fact]
	public void ObbGateInTheEditor_DownloadModeWaitsItsDelay_PresentModeGoesOnAtOnce()
	{
		Host.IsEditor = true;
		Host.Platform = RuntimePlatform.WindowsEditor;
		// A build platform other than Android makes the gate follow its editor test modes.
		PlatformChecker.buildPlatform = PlatformChecker.Platform.ToysRUs;   // not the Android build: the editor's test modes
		tk2dTextMesh text = Gate(OBBDownloader.TestMode.OBBDownload);
		Assert.Equal("Downloading the game data, please wait...", text.text);
		// At 2.8 seconds the gate still waits, and by 3.2 seconds the intro is loaded, so the
		// delay ends between the two.
		Host.Run(2.8f);
		Assert.Equal(HouseLevelName.obbDownloader, Application.loadedLevelName);
		Host.Run(0.4f);
		Assert.Equal(HouseLevelName.intro, Application.loadedLevelName);

		Recorder.events.Clear();
		Gate(OBBDownloader.TestMode.OBBPresent);
		// The present mode gives exactly one completion event and goes on to the intro at once.
		Assert.Single(Recorder.events, "OnOBBComplete");
		Assert.Equal(HouseLevelName.intro, Application.loadedLevelName);
	}

	[Fact]
	public void ObbGateOnAndroid_NoStorageShowsItsText_MissingObbIsFetched_PresentObbCompletesOnce()
	{
		Recorder.events.Clear();
		tk2dTextMesh text = Gate(OBBDownloader.TestMode.OBBDownload);
		// Without storage the gate shows its text, does not fetch, and is still waiting after five
		// seconds.
		Assert.True(GooglePlayDownloader.Initialized);
		Assert.Equal("No storage found. Please insert an SD card to download the game data.", text.text);
		Assert.Equal(0, GooglePlayDownloader.FetchCount);
		Host.Run(5);
		Assert.Equal(HouseLevelName.obbDownloader, Application.loadedLevelName);

		// Storage is back when the game resumes, the expansion file is not there yet.
		GooglePlayDownloader.ExpansionFilePath = "/sdcard/Android/obb/com.example.house";
		// A resume (pause false) checks again: now there is storage but no file, so one fetch
		// starts.
		text.SendMessage("OnApplicationPause", false);
		Assert.Equal("Downloading the game data, please wait...", text.text);
		Assert.Equal(1, GooglePlayDownloader.FetchCount);

		// Downloaded in the background: the next two resumes complete once.
		GooglePlayDownloader.MainOBBPath = GooglePlayDownloader.ExpansionFilePath + "/main.1.obb";
		// The file now exists; two resumes in a row must still give only one completion.
		text.SendMessage("OnApplicationPause", false);
		text.SendMessage("OnApplicationPause", false);
		Host.Step();
		Assert.Single(Recorder.events, "OnOBBComplete");
		Assert.Equal(HouseLevelName.intro, Application.loadedLevelName);
	}

	[Fact]
	public void Intro_AnimationRunsToThePlayButton_PlayLoadsMainThroughTheLoaderWithItsEventsInOrder()
	{
		Recorder.events.Clear();
		Host.RegisterScene(HouseLevelName.main, () => Recorder.In("main"));
		Host.RegisterScene("homebutton", () => Recorder.In("homebutton"));
		Host.RegisterScene("worksbutton", () => Recorder.In("worksbutton"));
		Application.LoadLevel(HouseLevelName.intro);
		Host.Step();
		IntroPlayButton play = UnityObjectHelper.FindObjectByType<IntroPlayButton>();
		Host.Run(5);
		// After 5 seconds the play button still has zero scale and there are no buttons; by 9
		// seconds both show.
		Assert.Equal(Vector3.zero, play.transform.localScale);   // the raccoon is still cleaning the window
		Assert.Null(GameObject.Find("Buttons"));
		Host.Run(4);
		Assert.NotEqual(Vector3.zero, play.transform.localScale);
		Assert.NotNull(GameObject.Find("Buttons"));   // the overlay got OnIntroAnimated

		Tap(PlayButton());
		// The tap starts the Loader at once, and the mop can be seen at 0.5 seconds while main is
		// the current scene.
		Assert.True(Loader.IsLoading());
		Host.Run(0.5f);
		HouseLoaderController mop = UnityObjectHelper.FindObjectByType<HouseLoaderController>();
		Assert.True(mop.mopRenderer.enabled);
		Assert.Equal(HouseLevelName.main, Loader.GetCurrentScene());
		Host.Run(1);
		Assert.False(Loader.IsLoading());
		Assert.False(mop.mopRenderer.enabled);
		Assert.Equal(HouseLevelName.main, Application.loadedLevelName);
		// Main starts first, then the additional scenes are asked for and start, then the sequence
		// and its animation end.
		Assert.Equal(new[] { "Start main", "OnLoadAdditionalScenes", "Start homebutton", "Start worksbutton",
			"OnLoadSequenceComplete", "OnLoadAnimationComplete" }, Recorder.events);
		Assert.StartsWith("Music_Background", HouseMusicSuplier.GetLastSuppliedClipName());
	}

	[Fact]
	public void Overlay_SoundAndMusicTogglesAreSavedAndReadBack_ParentsPageOpensOnlyThroughTheLock()
	{
		Application.LoadLevel(HouseLevelName.intro);
		// Eight seconds lets the intro animation finish, so the overlay buttons exist and take
		// taps.
		Host.Run(8);
		Tap(OnScreen("Buttons/SoundButton"));
		Tap(OnScreen("Buttons/MusicButton"));
		Assert.False(PersistentData.GetData().soundEnabled);
		Assert.False(PersistentData.GetData().musicEnabled);
		Assert.True(PersistentData.GetData().showPromotion);

		// The toggles saved before the restart must come back both in the data and in the Off
		// markers.
		Restart();
		Application.LoadLevel(HouseLevelName.intro);
		Host.Run(8);
		Assert.False(PersistentData.GetData().soundEnabled);
		Assert.False(PersistentData.GetData().musicEnabled);
		MainScreenOverlay overlay = UnityObjectHelper.FindObjectByType<MainScreenOverlay>();
		Assert.True(overlay.transform.Find("Buttons/SoundButton/Off").gameObject.activeSelf);
		Assert.True(overlay.transform.Find("Buttons/MusicButton/Off").gameObject.activeSelf);
		Assert.False(overlay.transform.Find("Buttons/PromotionButton/Off").gameObject.activeSelf);
		Tap(OnScreen("Buttons/SoundButton"));
		Assert.True(PersistentData.GetData().soundEnabled);
		Assert.False(overlay.transform.Find("Buttons/SoundButton/Off").gameObject.activeSelf);

		ParentLock parentLock = UnityObjectHelper.FindObjectByType<ParentLock>();
		Tap(OnScreen("Buttons/ParentsButton"));
		Assert.True(parentLock.IsOnScreen());
		// A tap outside the lock button closes the lock window without leaving the intro.
		Tap(PlayButton());   // the lock window takes the touch and closes
		Host.Run(2);
		Assert.False(parentLock.IsOnScreen());
		Assert.Equal(HouseLevelName.intro, Application.loadedLevelName);

		Tap(OnScreen("Buttons/ParentsButton"));
		// A one-second hold is not enough to open the parents page, and a 2.2-second hold is.
		Hold(OnScreen("ParentLock/Window/LockButton"), 1);
		Host.Run(2);
		Assert.True(parentLock.IsOnScreen());
		Assert.Equal(HouseLevelName.intro, Application.loadedLevelName);
		Hold(OnScreen("ParentLock/Window/LockButton"), 2.2f);
		Host.Run(2);
		Assert.Equal(HouseLevelName.parents, Application.loadedLevelName);
	}

	/// <summary>
	/// A box that can be dragged: collider, rigidbody and PhysicDrag3d.
	/// </summary>
	static GameObject Draggable(string name, Transform parent, Vector3 position, Vector3 size)
	{
		GameObject body = Kit.Box(name, parent, position, size);
		body.AddComponent<Rigidbody>();
		body.AddComponent<PhysicDrag3d>();
		return body;
	}

	// A side view of the bed on the floor: step 1 holds the sheet, step 2 the pillow place with two
	// slots, two pillows and the bear, all lying on the floor beside the bed.
	static void MakeBedScene()
	{
		Camera camera = Kit.MainCamera(new Vector3(0, 1, -12));
		Kit.Box("Floor", null, new Vector3(0, -1, 0), new Vector3(40, 1, 10));
		Kit.Box("Bed", null, Vector3.zero, new Vector3(4, 1, 2)).AddComponent<MakeBed>();
		Draggable("Sheet", Kit.Step<Game1Step1>("Step1", camera).transform, new Vector3(-6, -0.4f, 0), new Vector3(1.5f, 0.2f, 1.5f)).AddComponent<MakeBedSheet>();
		Transform step2 = Kit.Step<Game1Step2>("Step2", camera).transform;
		MakeBedPillowPlace place = Kit.Box("PillowPlace", step2, new Vector3(1.5f, 0.6f, 0), new Vector3(1, 0.2f, 2)).AddComponent<MakeBedPillowPlace>();
		// Two slots at z -0.5 and 0.5, in the order the pillows are expected to fill them.
		foreach (float z in new[] { -0.5f, 0.5f }) place.pillowPoints.Add(Kit.Point("Slot", place.transform, new Vector3(1.5f, 1, z)));
		Draggable("PillowA", step2, new Vector3(6, -0.35f, -0.5f), new Vector3(0.8f, 0.3f, 0.8f)).AddComponent<MakeBedPillow>();
		Draggable("PillowB", step2, new Vector3(8, -0.35f, 0.5f), new Vector3(0.8f, 0.3f, 0.8f)).AddComponent<MakeBedPillow>();
		Draggable("Bear", step2, new Vector3(-8, -0.2f, 0), new Vector3(0.6f, 0.6f, 0.6f)).AddComponent<MakeBedBear>();
	}

	[Fact]
	public void Minigame1MakeBed_RunsThroughTheFrameToTheSavedCompletion()
	{
		Host.RegisterScene(MinigameType.Minigame1MakeBed.ToString(), MakeBedScene);
		foreach (string scene in new[] { "raccoon", "backbutton", "completebutton" })
			Host.RegisterScene(scene, () => Recorder.In(scene));
		// One frame is stepped before loading, as Kit.Play also does.
		Host.Step();
		HouseLoader.LoadGameForAnimal(MinigameType.Minigame1MakeBed, AnimalType.Raccoon);
		Host.Run(2);
		Assert.Equal("Minigame1MakeBed", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("raccoon"));
		Assert.NotNull(GameObject.Find("backbutton"));
		Assert.NotNull(GameObject.Find("completebutton"));
		Assert.NotNull(UnityObjectHelper.FindObjectByType<GameStepManager>());
		Assert.NotNull(UnityObjectHelper.FindObjectByType<HouseGameStepListener>());
		Assert.False(Loader.IsLoading());

		Kit.Drag(GameObject.Find("Sheet"), new Vector3(0, 2.5f, 0));
		// Step 0 must not be complete 0.5 seconds after the sheet is dropped, and must be complete
		// by 2 seconds.
		Host.Run(0.5f);
		Assert.DoesNotContain(log, l => l.Contains("Step 0 complete"));
		Host.Run(1.5f);
		Assert.Contains(log, l => l.Contains("Step 0 complete"));

		GameObject pillowA = GameObject.Find("PillowA"), pillowB = GameObject.Find("PillowB");
		Kit.Drag(pillowA, new Vector3(1.5f, 2.5f, -0.5f));
		Host.Run(1);
		Kit.Drag(pillowB, new Vector3(1.5f, 2.5f, 0.5f));
		Host.Run(1);
		MakeBedPillowPlace place = UnityObjectHelper.FindObjectByType<MakeBedPillowPlace>();
		// Each pillow is put under the slot that matches its order, and the step stays open until
		// the bear is placed.
		Assert.Equal(place.pillowPoints[0], pillowA.transform.parent);
		Assert.Equal(place.pillowPoints[1], pillowB.transform.parent);
		Assert.DoesNotContain(log, l => l.Contains("Step 1 complete"));
		Kit.Drag(GameObject.Find("Bear"), new Vector3(-1.5f, 2.5f, 0));
		Host.Run(2.5f);
		Assert.Contains(log, l => l.Contains("Step 1 complete"));

		// Two more seconds take the game back to main, and a new process must read the completion
		// back.
		Host.Run(2);
		Assert.Equal(HouseLevelName.main, Application.loadedLevelName);
		Restart();
		Assert.Equal("Minigame1MakeBed", PersistentData.GetData().lastCompletedMinigame);
	}
}
