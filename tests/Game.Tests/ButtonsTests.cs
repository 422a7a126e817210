/*
 * Tests for the back, complete and next buttons, the Escape key, the minigame tracker, Android
 * link opening and the scene helpers, run through the game's own code on a fresh world per test.
 * The constructor points the game's scenes at a local tracker server, and Dispose shuts it down.
 * Most tests build or load a scene with Kit, advance frames and time with Host, then check the
 * loaded level, the logged calls, the PlayerPrefs backlog or the reports the server received. Sent
 * must run after an action that reports, so that the background request has finished before
 * LastReport reads the server.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using LitJson;
using UnityEngine;
using Xunit;

// The back, complete and next buttons, the Android back key, the minigame tracker (against its stand-in server),
// the Android link and the helpers that scenes carry, driven through the game's own code.
[Collection("Host")]
public class ButtonsTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own server. Tests set its
	/// status to choose the answer and read the requests it recorded.
	/// </summary>
	readonly TrackerServer tracker = new TrackerServer();

	public ButtonsTests()
	{
		Kit.NewWorld();
		// Scenes register against this server's Url, so reports go to it. After Kit.Restart the
		// second test registers them again.
		Program.RegisterScenes(tracker.Url);
	}

	public void Dispose() { tracker.Dispose(); }

	// A one-step minigame that the complete button finishes, as the feed-rabbits step does.
	public class Chore : MonoBehaviour
	{
		/// <summary>
		/// The step's own object listens for the complete button, so the press comes back to
		/// OnCompleteButtonPressed, which ends the step through GameStepManager.
		/// </summary>
		void StartStep()
		{
			CompleteButton button = UnityObjectHelper.FindObjectByType<CompleteButton>();
			button.AddEventListener(gameObject);
			button.ShowButton();
		}
		void OnCompleteButtonPressed() { UnityObjectHelper.FindObjectByType<GameStepManager>().StepComplete(); }
	}

	static void ChoreScene() { Kit.FirstStep<Chore>(); }

	/// <summary>
	/// The key goes down and up with a frame after each, so the game sees the press and the release
	/// in separate frames.
	/// </summary>
	static void Escape()
	{
		Host.KeyDown(KeyCode.Escape);
		Host.Step();
		Host.KeyUp(KeyCode.Escape);
		Host.Step();
	}

	// Steps frames until the tracker's senders have had their answers (the request runs on a background task).
	static void Sent()
	{
		// Runs at most 1000 frames with a 2 ms sleep each. The assert after the loop fails the
		// test if a sender is still waiting, rather than looping forever.
		for (int i = 0; i < 1000 && UnityObjectHelper.FindObjectByType<GameStaticSender>() != null; i++)
		{
			Host.Step();
			Thread.Sleep(2);
		}
		Assert.Null(UnityObjectHelper.FindObjectByType<GameStaticSender>());
	}

	// The records of the last report that the tracker received.
	GameStaticSender.GameInfo[] LastReport()
	{
		// Every recorded request must carry the device's unique id as uuid. Requests without
		// minigamedata are skipped; the last one that has it is parsed from JSON.
		NameValueCollection[] requests = tracker.Requests;
		Assert.All(requests, r => Assert.Equal(SystemInfo.deviceUniqueIdentifier, r["uuid"]));
		return JsonMapper.ToObject<GameStaticSender.GameInfo[]>(requests.Last(r => r["minigamedata"] != null)["minigamedata"]);
	}

	[Fact]
	public void BackFromAMinigame_ReportsTheCancelAndLoadsMain()
	{
		Kit.Play(MinigameType.Minigame20SetClock, AnimalType.Pig, ChoreScene);
		Host.Run(3);
		Kit.TapButton<BackButton>();
		Sent();
		Host.Run(2);
		Assert.Equal(HouseLevelName.main, Application.loadedLevelName);
		GameStaticSender.GameInfo record = Assert.Single(LastReport());
		Assert.Equal("Minigame20SetClock", record.minigameName);
		Assert.Equal("True", record.cancelled);
		// Three seconds ran before the back tap, so the time is at least 3000 ms. It can be no
		// more than the current Time.time in milliseconds.
		Assert.InRange(int.Parse(record.playTimes), 3000, (int)(Time.time * 1000));   // ms from the start of the load
		// After the report was sent, no backlog is left in PlayerPrefs.
		Assert.Equal("", PlayerPrefs.GetString("playerJsonData"));
	}

	[Fact]
	public void AFinishedMinigameReachesTheTracker_AFailedSendKeepsTheBacklogForTheNextReport()
	{
		// A 503 answer fails the send. The server still records the request, but the record stays
		// in playerJsonData.
		tracker.status = 503;
		Kit.Play(MinigameType.Minigame20SetClock, AnimalType.Pig, ChoreScene);
		Host.Run(1);
		Kit.TapButton<CompleteButton>();
		Sent();
		Assert.Equal("Minigame20SetClock", Assert.Single(LastReport()).minigameName);
		Assert.Contains("Minigame20SetClock", PlayerPrefs.GetString("playerJsonData"));

		Kit.Restart();
		Program.RegisterScenes(tracker.Url);
		tracker.status = 200;
		Kit.Play(MinigameType.Minigame1MakeBed, AnimalType.Raccoon, ChoreScene);
		Host.Run(1);
		Kit.TapButton<CompleteButton>();
		Sent();
		Host.Run(2);
		Assert.Equal(HouseLevelName.main, Application.loadedLevelName);
		// With status 200 the next report carries the backlog first and then the new game, two
		// records in that order. The backlog is then emptied, and the played count reaches 2
		// across the restart.
		Assert.Equal(new[] { "Minigame20SetClock", "Minigame1MakeBed" }, LastReport().Select(r => r.minigameName));
		Assert.All(LastReport(), r => Assert.Equal("False", r.cancelled));
		Assert.Equal("", PlayerPrefs.GetString("playerJsonData"));
		Assert.Equal(2, PlayerPrefs.GetInt("minigamePlayedTimes"));
	}

	[Fact]
	public void EscapeOnTheIntro_ClosesTheParentLock_ElseQuits_FromTheParentsPageLoadsTheIntro_IgnoredWhileLoading()
	{
		// Loading intro directly skips the scene that would make this object, so the test adds it
		// itself.
		Kit.Add<AndroidBackButton>("AndroidBackButton");   // made by the first scene, kept across loads
		Application.LoadLevel(HouseLevelName.intro);
		Host.Run(8);
		MainScreenOverlay overlay = UnityObjectHelper.FindObjectByType<MainScreenOverlay>();
		ParentLock parentLock = UnityObjectHelper.FindObjectByType<ParentLock>();
		Kit.Tap(overlay.transform.Find("Buttons/ParentsButton").gameObject, overlay.camera);
		Assert.True(parentLock.IsOnScreen());
		// The first Escape only closes the open parent lock, so nothing quits; the second Escape
		// quits.
		Escape();
		Assert.False(parentLock.IsOnScreen());
		Assert.DoesNotContain("Application.Quit", Kit.Log);
		Escape();
		Assert.Contains("Application.Quit", Kit.Log);

		Kit.Tap(overlay.transform.Find("Buttons/ParentsButton").gameObject, overlay.camera);
		Vector3 lockButton = Kit.Screen(parentLock.transform.Find("Window/LockButton").position, overlay.camera);
		// The lock button is held for 2.2 s before release; that press opens the parents page.
		Host.TouchDown(lockButton);
		Host.Run(2.2f);
		Host.TouchUp(lockButton);
		Host.Run(2);
		Assert.Equal(HouseLevelName.parents, Application.loadedLevelName);
		// Clears the earlier Application.Quit entry so that the later checks see only new calls.
		Kit.Log.Clear();
		Escape();
		Host.Run(0.5f);
		Assert.Equal(HouseLevelName.intro, Application.loadedLevelName);
		// This Escape comes while intro is still loading. It is ignored, so no quit is logged
		// until the next one.
		Escape();   // the loader is still at work
		Host.Run(1);
		Assert.DoesNotContain("Application.Quit", Kit.Log);
		Escape();
		Assert.Contains("Application.Quit", Kit.Log);
	}

	[Fact]
	public void TheAndroidLinkOpens_OnlyOnAndroid_WhenAnAppOnTheDeviceCanShowIt()
	{
		// The device: its package manager finds an app for fb:// links only, and startActivity shows the link.
		List<string> shown = new List<string>();
		AndroidJavaObject.Handler = (target, member, args) => {
			switch (member)
			{
				case "parse": return new AndroidJavaObject("android.net.Uri", args[0]);
				case "queryIntentActivities": return new AndroidJavaObject("java.util.List", Link(args[0]).StartsWith("fb://") ? 1 : 0);
				case "size": return target.args[0];
				case "startActivity": shown.Add(Link(args[0])); return null;
				default: return null;
			}
		};
		Assert.False(AndroidFacebookLauncher.OpenUrl("http://www.example.com/house"));
		Assert.True(AndroidFacebookLauncher.OpenUrl("fb://page/123"));
		Host.Platform = RuntimePlatform.IPhonePlayer;
		Assert.False(AndroidFacebookLauncher.OpenUrl("fb://page/456"));
		Assert.Equal(new[] { "fb://page/123" }, shown);
	}

	// The link that a view intent carries: Intent(action, Uri(link)).
	static string Link(object intent) { return (string)((AndroidJavaObject)((AndroidJavaObject)intent).args[1]).args[0]; }

	/// <summary>
	/// Counts each OnNextButtonTouched the button dispatches.
	/// </summary>
	public class NextListener : MonoBehaviour { public int presses; void OnNextButtonTouched(NextButton button) { presses++; } }

	[Fact]
	public void NextButton_ShownItTakesOneTap_ItsClickClipEndHidesItAndDispatches_UntilReset()
	{
		Kit.MainCamera(new Vector3(0, 0, -10));
		NextButton next = Kit.Add<NextButton>("NextButton");
		Animation animation = next.gameObject.AddComponent<Animation>();
		animation.AddClip(Kit.Clip("NextButtonShowAnimation", 0.5f), "NextButtonShowAnimation");
		animation.clip = animation["NextButtonShowAnimation"].clip;
		// The press is dispatched by the click clip's event at 0.4 s, not by the tap itself, which
		// is why time must run before the count is read.
		animation.AddClip(Kit.Clip("NextButtonClickAnimation", 0.5f, 0.4f, "OnNextButtonTouched"), "NextButtonClickAnimation");
		Renderer sprite = Kit.Add<tk2dSprite>("Sprite", next.transform).renderer;
		Kit.Box("Button", next.transform, Vector3.zero, Vector3.one).AddComponent<UnityInputDetectorBehaviour>();
		Kit.ButtonSounds(next.transform);
		NextListener listener = Kit.Add<NextListener>("Listener");
		next.AddEventListener(listener.gameObject);
		// One frame must pass for the button to hide its sprite before Show.
		Host.Step();
		Assert.False(sprite.enabled);
		next.Show();
		Assert.True(sprite.enabled);
		Kit.Tap(Vector3.zero);
		// The second tap lands while the click plays and is not counted: presses ends at 1.
		Kit.Tap(Vector3.zero);
		Host.Run(1);
		Assert.Equal(1, listener.presses);
		Assert.False(sprite.enabled);
		// Reset lets the button take a tap again, so the next tap raises presses to 2.
		next.Reset();
		next.Show();
		Kit.Tap(Vector3.zero);
		Host.Run(1);
		Assert.Equal(2, listener.presses);
	}

	[Fact]
	public void SceneHelpers_KeepOneCopyAcrossLoads_FollowHideAndSwitchTheAnimalShadersToTheLighting()
	{
		// The scene is loaded twice, so each helper that keeps a single copy ends up alone.
		Host.RegisterScene("scene", () => {
			Kit.Add<MeshRendererReloader>("MeshRendererReloader");
			Kit.Add<HouseMultiTouchDisabler>("HouseMultiTouchDisabler");
			Kit.Add<ScreenBorders>("ScreenBorders");
			Kit.Add<ColliderScript>("Collider", null, new Vector3(0, 0, 7)).colliderPos = Kit.Point("Target", null, new Vector3(1, 2, 3));
			Kit.Add<Marker>("Marker").gameObject.AddComponent<MeshRenderer>();
			HouseAnimalEyes eyes = Kit.Add<HouseAnimalEyes>("Animal");
			eyes.leftEyeBone = Kit.Point("EyeLeft", eyes.transform, Vector3.zero);
			eyes.rightEyeBone = Kit.Point("EyeRight", eyes.transform, Vector3.zero);
			eyes.leftEyeBone.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
			Kit.Add<SkinnedMeshRenderer>("Body", eyes.transform).sharedMaterial = new Material(Shader.Find("Diffuse"));
			eyes.gameObject.AddComponent<HouseChangeAnimalMaterial>();
		});
		Application.LoadLevel("scene");
		Host.Step();
		Application.LoadLevel("scene");
		Host.Run(0.1f);
		Assert.Single(UnityObjectHelper.FindObjectsByType<MeshRendererReloader>());
		Assert.Single(UnityObjectHelper.FindObjectsByType<HouseMultiTouchDisabler>());
		Assert.False(Input.multiTouchEnabled);
		// The collider takes the target's x and y and keeps its own z: (1, 2, 3) with z 7 gives
		// (1, 2, 7).
		Assert.Equal(new Vector3(1, 2, 7), GameObject.Find("Collider").transform.position);
		Assert.False(GameObject.Find("Marker").renderer.enabled);
		SkinnedMeshRenderer body = UnityObjectHelper.FindObjectByType<SkinnedMeshRenderer>();
		Renderer eye = GameObject.Find("EyeLeft").renderer;
		Assert.Equal("Mobile/Unlit (Supports Lightmap)", body.sharedMaterial.shader.name);
		Assert.Equal("Mobile/Unlit (Supports Lightmap)", eye.sharedMaterial.shader.name);
		// Setting light probes and stepping a frame switches both materials to the probe shader
		// and turns on useLightProbes.
		LightmapSettings.lightProbes = new LightProbes();
		Host.Step();
		Assert.Equal("obbetor/Light Probes/Opaque", body.sharedMaterial.shader.name);
		Assert.True(body.useLightProbes && eye.useLightProbes);
	}
}
