using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The house screen `main`, built from the objects its scripts look up: three floors (ids 1..3 upward, 10 apart)
// with a spot per chore (HouseFloorMinigame, a dirt element, the animal prefabs), the camera rig, the sky, the
// lighting, the work lists and their panel; the additive works and home buttons and the piggy bank ceremony;
// the test panel and the recording. Minigame scenes hold one empty step, which the test completes.
[Collection("Host")]
public class HouseTests
{
	// The work list of each period, Morning to Evening; the j-th chore of each sits on floor j + 1.
	static readonly MinigameType[][] Lists = {
		new[] { MinigameType.Minigame1MakeBed, MinigameType.Minigame2BrushTeeth, MinigameType.Minigame3Breakfast },
		new[] { MinigameType.Minigame4Dressup, MinigameType.Minigame5FindKey, MinigameType.Minigame6SortGroceries },
		new[] { MinigameType.Minigame7Laundry, MinigameType.Minigame8LoadDishwasher, MinigameType.Minigame9CleanToilet },
		new[] { MinigameType.Minigame10CleanSink, MinigameType.Minigame11Mopping, MinigameType.Minigame20SetClock } };
	static readonly HouseTimePeriod[] Periods = { HouseTimePeriod.Morning, HouseTimePeriod.Noon, HouseTimePeriod.Afternoon, HouseTimePeriod.Evening };
	static readonly Vector3 PanelAt = new Vector3(100, 0, 0), PiggyAt = new Vector3(200, 0, 0), TestAt = new Vector3(300, 0, 0);

	public HouseTests() { Kit.NewWorld(); }

	// The scenes of this file in a (new) process, then `main` loaded through the loader.
	static void LoadMain(bool testPanel = false, bool recording = false)
	{
		Host.RegisterScene(HouseLevelName.main, () => MainScene(testPanel, recording));
		Host.RegisterScene("worksbutton", () => Kit.Button<HouseWorkListOpenButton>("WorksButton", new Vector3(-60, 0, 0)));
		Host.RegisterScene("homebutton", () => Kit.Button<HomeButton>("HomeButton", new Vector3(60, 0, 0)).toRight = true);
		Host.RegisterScene(HouseLevelName.piggybank, PiggyBank);
		foreach (MinigameType m in Enum.GetValues(typeof(MinigameType)))
			Host.RegisterScene(m.ToString(), () => new GameObject("Step").AddComponent<GameStepInfo>());
		HouseLoader.LoadMain();
		Host.Run(5);
		Assert.Equal(HouseLevelName.main, Application.loadedLevelName);
	}

	static void MainScene(bool testPanel, bool recording)
	{
		Transform house = Kit.Add<House>("House").transform;
		house.gameObject.AddComponent<UnityInputDetectorBehaviour>();
		Kit.MainCamera(Vector3.zero, false).transform.parent = Kit.Add<HouseCamera>("HouseCamera", house).transform;
		// Prefabs lie under an inactive object, out of the scene's searches, as assets are.
		Transform prefabs = Kit.Prefabs();
		prefabs.position = new Vector3(0, -100, 0);
		HouseAnimalShadow shadow = Kit.Add<HouseAnimalShadow>("Shadow", prefabs, prefabs.position);
		List<HouseAnimal> animals = Enum.GetValues(typeof(AnimalType)).Cast<AnimalType>().Skip(1).Select(a => AnimalPrefab(a, prefabs)).ToList();
		for (int p = 0; p < 4; p++)
		{
			HouseWorkList list = Kit.Add<HouseWorkList>(Periods[p] + "List", house);
			list.timePeriod = Periods[p];
			list.minigamesToDo.AddRange(Lists[p]);
			for (int j = 0; j < 3; j++)
			{
				Transform floor = house.Find("Floor" + (j + 1)) ?? Floor(house, j + 1);
				Vector3 at = new Vector3(-4.5f + 3 * p, floor.position.y + 1, 0);
				HouseFloorMinigame spot = Kit.Add<HouseFloorMinigame>(Lists[p][j].ToString(), floor, at);
				spot.minigameType = Lists[p][j];
				HouseAnimalPrefabsHolder holder = spot.GetComponent<HouseAnimalPrefabsHolder>();
				foreach (HouseAnimal animal in animals)
					typeof(HouseAnimalPrefabsHolder).GetField(char.ToLower(animal.name[0]) + animal.name.Substring(1)).SetValue(holder, animal);
				holder.shadow = shadow;
				GameObject dirt = Kit.Box("Dirt", spot.transform, at + new Vector3(0, -3, 0), new Vector3(1.5f, 1, 0.5f));
				dirt.AddComponent<UnityInputDetectorBehaviour>();
				Paint(dirt, Color.gray);
				spot.minigameElements.Add(dirt.AddComponent<MinigameElementDirtyFloor>());
			}
		}
		Sky(house);
		Lighting(house);
		Panel();
		if (testPanel)
		{
			TestPanel();
			Kit.Add<FramerateIndicator>("FramerateIndicator");
		}
		if (recording) Kit.Add<HouseGameRecording>("Recording");
	}

	static Transform Floor(Transform house, int id)
	{
		HouseFloor floor = Kit.Add<HouseFloor>("Floor" + id, house, new Vector3(0, 10 * (id - 1), 0));
		Set(floor, "floorId", id);
		Kit.Add<Camera>("FloorCamera", floor.transform, floor.transform.position + new Vector3(0, 0, -10)).enabled = false;
		return floor.transform;
	}

	static HouseAnimal AnimalPrefab(AnimalType type, Transform prefabs)
	{
		Vector3 at = prefabs.position;
		HouseAnimal animal = Kit.Box(type.ToString(), prefabs, at, new Vector3(1, 2, 1)).AddComponent<HouseAnimal>();
		animal.animalType = type;
		animal.gameObject.AddComponent<UnityInputDetectorBehaviour>();
		animal.animalModel = Kit.Add<HouseAnimalModel>("Model", animal.transform, at);
		animal.animalModel.animal = animal;
		Animation clips = animal.animalModel.gameObject.AddComponent<Animation>();
		clips.AddClip(Kit.Clip("Idle", 1), "Idle");
		clips.AddClip(Kit.AnimalClip("GentleSmile", 1, 0.9f, "OnGentleSmileCompleted"), "GentleSmile");
		animal.head = Kit.Point("Head", animal.transform, at + Vector3.up);
		HouseAnimalEyes eyes = animal.gameObject.AddComponent<HouseAnimalEyes>();
		eyes.leftEyeBone = Kit.Point("EyeLeft", animal.head, at + new Vector3(-0.2f, 1, -0.5f));
		eyes.rightEyeBone = Kit.Point("EyeRight", animal.head, at + new Vector3(0.2f, 1, -0.5f));
		AudioSource voice = Kit.Add<AudioSource>("Voice", animal.transform, at);
		voice.playOnAwake = false;
		voice.clip = new AudioClip("Smile", 1);
		animal.animalSound = animal.gameObject.AddComponent<HouseAnimalSound>();
		animal.animalSound.soundDataList.Add(new HouseAnimalSound.SoundData { name = "Smile", audios = new[] { voice }, animationNames = new[] { "GentleSmile" } });
		return animal;
	}

	// A renderer with its own material; every renderer under House has one (HouseLightmapping reads them all).
	static void Paint(GameObject target, Color color)
	{
		target.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { color = color };
	}

	// A hidden gradient of a period: its colours (the period's number in red) on a plane with a renderer.
	static void Gradient(GameObject target, HouseTimePeriod period)
	{
		Paint(target, Color.white);
		GradientPlane plane = target.AddComponent<GradientPlane>();
		plane.topColor = new Color((int)period / 4f, 0, 1);
		plane.bottomColor = new Color((int)period / 4f, 1, 0);
	}

	// The sky behind the house: the sunrise clip (its event OnSunrise at the end), sun and moon places, gradients.
	static void Sky(Transform house)
	{
		HouseDayNight dayNight = Kit.Add<HouseDayNight>("DayNight", house, new Vector3(0, 10, 50));
		Transform t = dayNight.transform;
		Kit.Clips(dayNight.gameObject, Kit.Clip("Sunrise", 4, 4f, "OnSunrise"));
		dayNight.sun = Kit.Point("Sun", t, t.position);
		dayNight.moon = Kit.Point("Moon", t, t.position);
		Transform places = Kit.Add<HouseDayNightSunMoonPositions>("SunMoonPositions", t, t.position).transform;
		Transform gradients = Kit.Add<HouseDayNightSkyGradients>("SkyGradients", t, t.position).transform;
		foreach (HouseTimePeriod period in Periods)
		{
			foreach (bool moon in new[] { false, true })
			{
				HouseDayNightSunMoonPositionType place = Kit.Add<HouseDayNightSunMoonPositionType>(period + (moon ? "Moon" : "Sun"), places, t.position + new Vector3(4 * (int)period - 10, moon ? -5 : 5, 0));
				place.timePeriod = period;
				place.isMoonPosition = moon;
			}
			HouseDayNightSkyGradientType gradient = Kit.Add<HouseDayNightSkyGradientType>(period.ToString(), gradients, t.position);
			gradient.timePeriod = period;
			Gradient(gradient.gameObject, period);
		}
		HouseDayNightSky sky = Kit.Add<HouseDayNightSky>("Sky", t, t.position);
		sky.gameObject.AddComponent<GradientPlane>();
		sky.gradientPlaneFiller = Kit.Add<GradientPlane>("SkyFiller", t, t.position);
		Transform clouds = Kit.Add<HouseDayNightCloudController>("CloudController", t, t.position).transform;
		Kit.Point("CloudsSource", clouds, t.position + new Vector3(-20, 0, 0));
		Kit.Point("CloudsDestination", clouds, t.position + new Vector3(20, 0, 0));
		Kit.Add<HouseSkyStarContainer>("SkyStarContainer", t, t.position);
	}

	// A wall on the blend-lightmap shader, the scene's one baked lightmap, the morning sun light and each
	// period's maps (named after the period) and probes (coefficients: the period's number).
	static void Lighting(Transform house)
	{
		MeshRenderer wall = Kit.Add<MeshRenderer>("Wall", house, new Vector3(0, 10, 5));
		wall.sharedMaterial = new Material(Shader.Find("Custom/Blend Lightmap"));
		wall.lightmapIndex = 0;
		LightmapSettings.lightmaps = new[] { new LightmapData() };
		HouseSwitchLightmap switcher = Kit.Add<HouseSwitchLightmap>("SwitchLightmap", Kit.Add<HouseLightmapping>("Lightmapping").transform);
		switcher.morningSunLights = new[] { Kit.Point("SunLight", switcher.transform, Vector3.zero) };
		Kit.Add<MeshRenderer>("Glow", switcher.morningSunLights[0], Vector3.zero);
		foreach (HouseTimePeriod period in Periods)
		{
			string path = "lightmaps/mainLighting" + period + "/";
			Host.RegisterResource(path + "LightmapFar-0", new Texture2D(1, 1) { name = period + "Far" });
			Host.RegisterResource(path + "LightmapNear-0", new Texture2D(1, 1) { name = period + "Near" });
			Host.RegisterResource(path + "LightProbes", new LightProbes { coefficients = new float[] { (int)period } });
		}
	}

	// The work list panel in its own camera: a slide clip that opens at 0.5 s and is closed at its end, the back
	// collider, the skip and close buttons, three items (star, sparks, icon) at the top, the panel's sky.
	static void Panel()
	{
		Vector3 c = PanelAt;
		HouseWorkListPanel panel = Kit.Add<HouseWorkListPanel>("WorkListPanel", null, c);
		Transform t = panel.transform;
		Camera camera = Kit.Add<Camera>("PanelCamera", t, c + new Vector3(0, 0, -10));
		camera.orthographic = true;
		camera.depth = 5;
		Kit.Clips(panel.gameObject, Kit.Clip("Slide", 2, 0.5f, "OnPanelOpened", 2f, "OnPanelClosed"));
		Kit.Box("BackCollider", t, c + new Vector3(0, 0, -2), new Vector3(14, 10, 0.1f));
		foreach (string sound in new[] { "SlideIn", "SlideOut", "ShowStar" })
			Kit.Add<AudioSource>(sound, t, c).clip = new AudioClip(sound, 0.5f);
		HouseWorkListSkipButton skip = Kit.Button<HouseWorkListSkipButton>("SkipButton", c + new Vector3(0, -4, -5));
		skip.transform.parent = t;
		skip.overrideCamera = camera;
		skip.transform.Find("ButtonCamera").camera.enabled = false;
		GameObject close = Kit.Box("CloseButton", t, c + new Vector3(5.5f, -4, -5), new Vector3(1, 1, 0.1f));
		close.AddComponent<UnityInputDetectorBehaviour>();
		close.AddComponent<HouseWorkListCloseButton>();
		Kit.Add<tk2dSprite>("Sprite", close.transform, close.transform.position);
		Kit.ButtonSounds(close.transform, c);
		for (int i = 0; i < 3; i++)
		{
			Vector3 at = c + new Vector3(3 * i - 3, 3.5f, -5);
			GameObject item = Kit.Box("Item" + i, t, at, new Vector3(2, 1.5f, 0.1f));
			item.AddComponent<UnityInputDetectorBehaviour>();
			item.AddComponent<HouseWorkListPanelItem>();
			Transform star = Kit.Point("ItemStar", item.transform, at);
			Kit.Add<MeshRenderer>("StarEmptySprite", star, at);
			Kit.Add<MeshRenderer>("StarFullSprite", star, at);
			Kit.Add<AreaSparks>("Sparks", item.transform, at).gameObject.AddComponent<ParticleSystem>();
			Kit.Add<AudioSource>("Poof", item.transform.Find("Sparks"), at);
			Kit.Add<tk2dAnimatedSprite>("Icon", item.transform, at);
		}
		Transform dayNight = Kit.Add<HousePanelDayNight>("PanelDayNight", t, c).transform;
		Transform clouds = Kit.Add<HousePanelCloudController>("Clouds", dayNight, c).transform;
		Kit.Point("CloudsSource", clouds, c + new Vector3(-8, 0, 0));
		Kit.Point("CloudsDestination", clouds, c + new Vector3(8, 0, 0));
		HousePanelSunMoon sunMoon = Kit.Add<HousePanelSunMoon>("SunMoon", dayNight, c);
		sunMoon.sun = Kit.Point("Sun", sunMoon.transform, c).gameObject;
		sunMoon.moon = Kit.Point("Moon", sunMoon.transform, c).gameObject;
		HousePanelSky sky = Kit.Add<HousePanelSky>("Sky", dayNight, c);
		Kit.Add<GradientPlane>("SkyGradient", sky.transform, c);
		foreach (HouseTimePeriod period in Enum.GetValues(typeof(HouseTimePeriod)))
		{
			Set(Kit.Add<HousePanelSunMoonPosition>(period.ToString(), sunMoon.transform, c + new Vector3((int)period, 2, 0)), "positionTimePeriod", period);
			if (period == HouseTimePeriod.None) continue;
			HousePanelSkyGradient gradient = Kit.Add<HousePanelSkyGradient>(period.ToString(), sky.transform, c);
			Set(gradient, "timePeriod", period);
			Gradient(gradient.gameObject, period);
		}
	}

	// The piggy bank ceremony in its own camera: the dark screen, the bank below the screen with its coin
	// places, the coin (drag, sparkles) and the sounds.
	static void PiggyBank()
	{
		Vector3 c = PiggyAt;
		Camera camera = Kit.Add<Camera>("PiggyCamera", null, c + new Vector3(0, 0, -10));
		camera.orthographic = true;
		camera.depth = 20;
		Kit.Add<PiggyBankScreenScript>("PiggyBankScreen", null, c);
		GameObject dark = Kit.Box("DarkScreen", null, c + new Vector3(0, 0, -1), new Vector3(20, 20, 0.1f));
		dark.collider.enabled = false;
		dark.AddComponent<GradientPlane>();
		dark.AddComponent<DarkScreenScript>();
		Kit.Point("JumpInPosition", null, c + new Vector3(0, -2, -3));
		Kit.Point("JumpOutPosition", null, c + new Vector3(0, -12, -3));
		Transform bank = Kit.Add<PiggyBankScript>("PiggyBank", null, c + new Vector3(0, -12, -3)).transform;
		Kit.Point("AbovePosition", bank, bank.position + new Vector3(0, 2, 0));
		Kit.Point("InsidePosition", bank, bank.position);
		GameObject coin = Kit.Box("Coin", null, c + new Vector3(3, 2, -5), Vector3.one);
		coin.AddComponent<Drag>();
		coin.AddComponent<PiggyCoinScript>();
		Kit.Add<ParticleSystem>("Sparkles", coin.transform, coin.transform.position);
		foreach (string sound in new[] { "CoinDropSound", "CoinFlipSound", "CoinShineSound" })
			Kit.Sound(sound).clip = new AudioClip(sound, 0.5f);
	}

	// The developers' test panel: the switch on the test camera, the animal button with an icon per animal and
	// two minigame buttons, seen once the camera has slid down to them.
	static void TestPanel()
	{
		Vector3 c = TestAt;
		TestButtonsController controller = Kit.Add<TestButtonsController>("TestButtons", null, c);
		Kit.Point("TestCameraHidePosition", controller.transform, c + new Vector3(0, 0, -10));
		Kit.Point("TestCameraShowPosition", controller.transform, c + new Vector3(0, -20, -10));
		Camera camera = Kit.Add<Camera>("TestCamera", controller.transform, c + new Vector3(0, 0, -10));
		camera.orthographic = true;
		camera.depth = 30;
		GameObject toggle = Kit.Box("Switch", camera.transform, c + new Vector3(5, 4, -5), new Vector3(1.5f, 1, 0.1f));
		toggle.AddComponent<UnityInputDetectorBehaviour>();
		Kit.Add<tk2dTextMesh>("Text", toggle.transform, toggle.transform.position);
		GameObject animalButton = Kit.Box("AnimalButton", null, c + new Vector3(-4, -20, -5), new Vector3(2, 2, 0.1f));
		animalButton.AddComponent<UnityInputDetectorBehaviour>();
		animalButton.AddComponent<TestAnimalButton>();
		Kit.Point("AnimalIconStart", animalButton.transform, animalButton.transform.position);
		Kit.Point("AnimalIconEnd", animalButton.transform, animalButton.transform.position + new Vector3(0, -2, 0));
		foreach (AnimalType animal in Enum.GetValues(typeof(AnimalType)))
			if (animal != AnimalType.None) Kit.Add<TestAnimalIcon>(animal + "Icon", animalButton.transform, animalButton.transform.position).animalType = animal;
		foreach (MinigameType minigame in new[] { MinigameType.Minigame14FixToys, MinigameType.Minigame19Bath })
		{
			GameObject button = Kit.Box(minigame.ToString(), null, c + new Vector3(minigame == MinigameType.Minigame19Bath ? 4 : 0, -20, -5), new Vector3(2, 2, 0.1f));
			button.AddComponent<UnityInputDetectorBehaviour>();
			button.AddComponent<MinigameTestButton>().minigameType = minigame;
		}
	}

	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	static HouseFloorMinigame Spot(MinigameType minigame) { return GameObject.Find(minigame.ToString()).GetComponent<HouseFloorMinigame>(); }

	static HouseAnimal AnimalAt(MinigameType minigame) { return Spot(minigame).GetComponentInChildren<HouseAnimal>(); }

	static float DirtAlpha(MinigameType minigame) { return Spot(minigame).minigameElements[0].renderer.sharedMaterial.color.a; }

	static Camera PanelCamera() { return GameObject.Find("PanelCamera").camera; }

	static HouseWorkListPanelItem Item(MinigameType minigame)
	{
		return UnityObjectHelper.FindObjectsByType<HouseWorkListPanelItem>().Single(i => i.GetMinigameType() == minigame);
	}

	static bool StarFull(HouseWorkListPanelItem item) { return item.transform.Find("ItemStar/StarFullSprite").renderer.enabled; }

	static Transform WorksButton() { return UnityObjectHelper.FindObjectByType<HouseWorkListOpenButton>().transform.Find("Button"); }

	static void OpenWorkList()
	{
		Kit.TapButton<HouseWorkListOpenButton>();
		Host.Run(1.2f);
		Assert.True(UnityObjectHelper.FindObjectByType<HouseWorkListPanel>().IsOverScreen());
	}

	static void Press(PositionedButton button)
	{
		Kit.Tap(button.transform.Find("Button").gameObject, button.overrideCamera);
	}

	// The minigame's one step ends as a step does, back to main.
	static void FinishChore(MinigameType minigame)
	{
		Assert.Equal(minigame.ToString(), Application.loadedLevelName);
		UnityObjectHelper.FindObjectByType<GameStepManager>().StepComplete();
		Host.Run(2);
		Assert.Equal(HouseLevelName.main, Application.loadedLevelName);
	}

	static void PlayFromList(MinigameType minigame)
	{
		OpenWorkList();
		Kit.Tap(Item(minigame).gameObject, PanelCamera());
		Host.Run(2);
		FinishChore(minigame);
	}

	static void AssertChores(int period, int count = 3)
	{
		HouseManager manager = HouseManager.GetManager();
		Assert.Equal(Periods[period], manager.GetTimePeriod());
		Assert.Equal(Lists[period].Take(count).OrderBy(m => m), manager.GetCurrentMinigames().OrderBy(m => m));
		Assert.Equal(Periods[period].ToString(), PersistentData.GetData().timePeriod);
	}

	[Fact]
	public void StartAChore_FirstRunGivesTheMorningChoresAnimals_ADragChangesFloor_ATapLoadsTheMinigameWithItsAnimal()
	{
		LoadMain();
		AssertChores(0);
		HouseAnimalManager animals = HouseAnimalManager.GetManager();
		foreach (MinigameType minigame in Lists.SelectMany(l => l))
		{
			bool chore = Lists[0].Contains(minigame);
			Assert.Equal(chore, AnimalAt(minigame) != null);
			Assert.Equal(!chore, Spot(minigame).IsLocked());
			Assert.Equal(chore ? 1 : 0, DirtAlpha(minigame));
			if (chore) Assert.Equal(animals.GetAnimalTypeForMinigame(minigame), AnimalAt(minigame).animalType);
		}
		Assert.Equal(3, Lists[0].Select(m => AnimalAt(m).animalType).Distinct().Count());
		Assert.Equal(3, PersistentData.GetData().minigameAnimalsData.Split('|', StringSplitOptions.RemoveEmptyEntries).Length);

		// A drag down the screen takes the camera up to floor 2, one up takes it back: the floor's animal smiles,
		// with its own voice only.
		HouseCamera houseCamera = UnityObjectHelper.FindObjectByType<HouseCamera>();
		foreach (int floor in new[] { 2, 1 })
		{
			Program.Touch(512, floor == 2 ? 600 : 200, 512, floor == 2 ? 200 : 600);
			Host.Run(1.5f);
			Assert.Equal(floor, houseCamera.GetCurrentFloorId());
			Assert.Equal(floor, HouseManager.GetManager().GetLastShownFloorId());
			Assert.Equal(10 * (floor - 1), houseCamera.transform.position.y, 3);
			Assert.True(AnimalAt(Lists[0][floor - 1]).IsPlayingAnimation("GentleSmile"));
			Assert.Equal(Lists[0].Select(m => m == Lists[0][floor - 1]), Lists[0].Select(m => AnimalAt(m).transform.Find("Voice").audio.isPlaying));
		}
		// A tap during the roll to floor 2 lets the roll end there, and the floor counts as shown.
		Program.Touch(512, 600, 512, 200);
		Host.Run(0.3f);
		Program.Touch(512, 384, 512, 384);
		Host.Run(1.5f);
		Assert.Equal(2, HouseManager.GetManager().GetLastShownFloorId());
		// A lock made during the roll back to floor 1 still holds when the roll ends.
		houseCamera.MoveToFloor(1);
		houseCamera.Lock(false);
		Host.Run(1.5f);
		Assert.True(houseCamera.IsLocked());
		houseCamera.Unlock();

		HouseAnimal animal = AnimalAt(Lists[0][0]);
		Kit.Tap(animal.gameObject);
		Host.Run(2);
		Assert.Equal(Lists[0][0].ToString(), Application.loadedLevelName);
		Assert.NotNull(GameObject.Find(animal.animalType.ToString().ToLower()));
		Assert.Equal(Lists[0][0].ToString(), PersistentData.GetData().lastPlayedMinigame);
		Kit.AssertNoExceptions();
	}

	[Fact]
	public void WorkList_OpensWithTheChores_AnItemStartsItsChore_ItsStarFills_CloseReturns_SkipGoesToTheNextPeriod()
	{
		LoadMain();
		OpenWorkList();
		Assert.True(UnityObjectHelper.FindObjectByType<HouseCamera>().IsLocked());
		Assert.Equal(Vector3.zero, WorksButton().localScale);
		List<MinigameType> chores = HouseManager.GetManager().GetCurrentMinigames();
		HouseWorkListPanelItem[] items = UnityObjectHelper.FindObjectsByType<HouseWorkListPanelItem>();
		Assert.Equal(chores, items.Select(i => i.GetMinigameType()));
		Assert.Equal(chores.Select(m => (int)m - 1), items.Select(i => i.GetComponentInChildren<tk2dAnimatedSprite>().CurrentFrame));
		Assert.DoesNotContain(items, StarFull);

		Kit.Tap(items[1].gameObject, PanelCamera());
		Host.Run(2);
		Assert.NotNull(GameObject.Find(HouseAnimalManager.GetManager().GetAnimalTypeForMinigame(chores[1]).ToString().ToLower()));
		FinishChore(chores[1]);
		Host.Run(3);
		OpenWorkList();
		Assert.Equal(chores.Select(m => m == chores[1]), chores.Select(m => StarFull(Item(m))));

		GameObject close = GameObject.Find("CloseButton");
		Kit.Tap(close, PanelCamera());
		Host.Run(2.5f);
		Assert.False(UnityObjectHelper.FindObjectByType<HouseWorkListPanel>().IsOverScreen());
		Assert.False(UnityObjectHelper.FindObjectByType<HouseCamera>().IsLocked());
		Assert.Equal(Vector3.one, WorksButton().localScale);

		// Two noon chores that only the pig can do: the first gets it, the second shares it.
		foreach (MinigameType m in Lists[1].Take(2)) HouseAnimalManager.GetManager().AddLimitedMinigameAnimals(m, new List<AnimalType> { AnimalType.Pig });
		OpenWorkList();
		Press(UnityObjectHelper.FindObjectByType<HouseWorkListSkipButton>());
		AssertChores(1);
		Assert.Empty(HouseManager.GetManager().GetCompletedMinigames());
		Assert.Equal("", PersistentData.GetData().completedMinigamesData);
		Host.Run(3);
		Assert.Equal(HouseLevelName.main, Application.loadedLevelName);
		Assert.All(Lists[1], m => Assert.NotNull(AnimalAt(m)));
		Assert.All(Lists[1].Take(2), m => Assert.Equal(AnimalType.Pig, AnimalAt(m).animalType));
		Assert.All(Lists[0], m => Assert.Null(AnimalAt(m)));
		Kit.AssertNoExceptions();
	}

	[Fact]
	public void FinishAChore_MainShowsItDoneAndLocked_TheCameraMovesOnToAFloorWithChores_AnElementTapStartsOne()
	{
		LoadMain();
		MinigameType done = Lists[0][0];
		Kit.Tap(AnimalAt(done).gameObject);
		Host.Run(2);
		FinishChore(done);
		Assert.Equal(new[] { done }, HouseManager.GetManager().GetCompletedMinigames());
		Assert.Equal(done + "|", PersistentData.GetData().completedMinigamesData);
		Assert.Equal(done.ToString(), PersistentData.GetData().lastCompletedMinigame);
		Host.Run(2);
		HouseCamera houseCamera = UnityObjectHelper.FindObjectByType<HouseCamera>();
		Assert.Equal(1, houseCamera.GetCurrentFloorId());   // where the chore was played
		Assert.Null(AnimalAt(done));
		Assert.True(Spot(done).IsLocked());
		Assert.Equal(0, DirtAlpha(done));   // faded out as completed
		Assert.All(Lists[0].Skip(1), m => Assert.False(Spot(m).IsLocked()));

		// Three seconds after the chores start, the camera rolls to the nearest floor with one.
		Host.Run(2.5f);
		Assert.Equal(2, houseCamera.GetCurrentFloorId());
		Kit.Tap(Spot(Lists[0][1]).minigameElements[0].gameObject);
		Host.Run(2);
		Assert.Equal(Lists[0][1].ToString(), Application.loadedLevelName);
		Assert.NotNull(GameObject.Find(HouseAnimalManager.GetManager().GetAnimalTypeForMinigame(Lists[0][1]).ToString().ToLower()));
		Kit.AssertNoExceptions();
	}

	[Fact]
	public void DayCycle_ADoneSetShowsTheLockedListThenThePiggyBank_ItsCoinAddsFiveCoins_TheClockEndsTheEveningWithTheSunrise()
	{
		HouseWorkListManager.GetManager().AddWorkListMinigames(HouseTimePeriod.Noon, Lists[1].Take(2).ToList());   // a noon of two chores
		LoadMain();
		foreach (MinigameType chore in Lists[0]) PlayFromList(chore);
		// The set is done: the next period's chores are chosen, the locked list shows the finished set's stars.
		AssertChores(1, 2);
		HouseWorkListPanel panel = UnityObjectHelper.FindObjectByType<HouseWorkListPanel>();
		Assert.True(panel.IsOverScreen() && panel.IsLocked() && panel.IsOpenedForPreviousList());
		Host.Run(0.5f);
		Assert.All(Lists[0], m => Assert.True(StarFull(Item(m))));
		Assert.True(UnityObjectHelper.FindObjectByType<HouseCamera>().IsLocked());

		// It closes by itself, the piggy bank jumps in and its coin grows; the coin dragged anywhere drops in.
		Host.Run(4.5f);
		Assert.False(panel.IsOverScreen());
		Assert.Equal(GameObject.Find("JumpInPosition").transform.position, GameObject.Find("PiggyBank").transform.position);
		GameObject coin = GameObject.Find("Coin");
		Kit.Drag(coin, coin.transform.position + new Vector3(-2, -1, 0), GameObject.Find("PiggyCamera").camera);
		Host.Run(4);
		Assert.Equal(5, RewardManager.GetManager().GetCoinAmount());
		Assert.Equal(GameObject.Find("JumpOutPosition").transform.position, GameObject.Find("PiggyBank").transform.position);
		Assert.False(UnityObjectHelper.FindObjectByType<HouseCamera>().IsLocked());
		Assert.Equal(Vector3.one, WorksButton().localScale);
		OpenWorkList();   // the third item, left from the morning's longer list, is hidden
		Assert.False(UnityObjectHelper.FindObjectsByType<HouseWorkListPanelItem>()[2].IsUsed());
		Kit.Restart();
		Assert.Equal(5, RewardManager.GetManager().GetCoinAmount());   // kept by a new process

		// On to the evening (skipping two periods); finishing the clock there ends the day.
		LoadMain();
		for (int period = 2; period <= 3; period++)
		{
			OpenWorkList();
			Press(UnityObjectHelper.FindObjectByType<HouseWorkListSkipButton>());
			Host.Run(3);
			AssertChores(period);
		}
		PlayFromList(MinigameType.Minigame20SetClock);
		Host.Run(3);
		HouseCamera houseCamera = UnityObjectHelper.FindObjectByType<HouseCamera>();
		Assert.True(houseCamera.IsLocked());
		Assert.Equal(3, houseCamera.GetCurrentFloorId());
		// Mid-sunrise the evening's lightmap blends towards the morning's, and so do the probes.
		Material wall = GameObject.Find("Wall").renderer.sharedMaterial;
		Assert.Equal("EveningFar", LightmapSettings.lightmaps[0].lightmapFar.name);
		Assert.Equal("MorningFar", wall.GetTexture("_Lightmap1").name);
		Assert.InRange(wall.GetFloat("_LightmapBlend"), 0.3f, 0.7f);
		Assert.InRange(LightmapSettings.lightProbes.coefficients[0], 2f, 3f);
		AssertChores(3);

		Host.Run(4);
		AssertChores(0);
		Assert.Empty(HouseManager.GetManager().GetCompletedMinigames());
		Assert.All(Lists[0], m => Assert.NotNull(AnimalAt(m)));
		Assert.Equal("MorningFar", LightmapSettings.lightmaps[0].lightmapFar.name);
		Assert.Equal(0, wall.GetFloat("_LightmapBlend"));
		Assert.False(houseCamera.IsLocked());
		Assert.Equal(Vector3.one, WorksButton().localScale);
		Kit.AssertNoExceptions();
	}

	[Fact]
	public void TestPanelAndRecording_AnAnimalIsPickedForAChosenMinigame_TheCornerTapSweepsTheCameraDownAndUp()
	{
		LoadMain(true);
		Camera testCamera = GameObject.Find("TestCamera").camera;
		Kit.Tap(GameObject.Find("Switch"), testCamera);
		Host.Run(1.2f);
		Assert.Equal(TestAt.y - 20, testCamera.transform.position.y, 3);
		Assert.Equal("Hide test buttons", GameObject.Find("Switch").GetComponentInChildren<tk2dTextMesh>().text);
		Kit.Tap(GameObject.Find("AnimalButton"), testCamera);   // the Pig, picked first, gives way to the Raccoon
		Host.Run(1);
		Kit.Tap(GameObject.Find(MinigameType.Minigame19Bath.ToString()), testCamera);
		Host.Run(2);
		Assert.Equal(MinigameType.Minigame19Bath.ToString(), Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("raccoon"));

		// The recording hides the developer tools; a tap in the bottom right corner starts the sweep from the
		// top floor down to the first, where the evening light comes, and back up.
		Kit.Restart();
		LoadMain(true, true);
		Assert.Null(UnityObjectHelper.FindObjectByType<FramerateIndicator>());
		Assert.Null(UnityObjectHelper.FindObjectByType<TestButtonsController>());
		HouseCamera houseCamera = UnityObjectHelper.FindObjectByType<HouseCamera>();
		Program.Touch(1000, 50, 1000, 50);
		Assert.False(houseCamera.enabled);
		Assert.Null(UnityObjectHelper.FindObjectByType<HouseWorkListOpenButton>());
		Assert.Equal(20, houseCamera.transform.position.y, 3);
		Host.Run(8);
		Assert.Equal(0, houseCamera.transform.position.y, 3);
		Assert.Equal("EveningFar", LightmapSettings.lightmaps[0].lightmapFar.name);
		Host.Run(5);
		Assert.Equal(20, houseCamera.transform.position.y, 3);
		Kit.AssertNoExceptions();
	}
}
