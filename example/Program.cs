// The start: a console host for the game's first scenes. It registers the objects that the scripts of
// "loader", "obbdownloader", "intro" and "mainscreenoverlay" look up (art left blank), starts the first
// scene, prints the log and plays the lines read from standard input: tap X Y, drag X1 Y1 X2 Y2,
// wait SECONDS, key escape. Screen points are pixels from the bottom left of 1024 x 768; Play is at
// 512 384 and the overlay's sound, music, promotion and parents buttons at 128, 224, 800, 896 by 672.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		// The host is reset with the path of a "prefs" folder under the program's base directory,
		// before any scene is registered or loaded.
		Host.Reset(Path.Combine(AppContext.BaseDirectory, "prefs"));
		// An Android device (the host's default) that holds the expansion file.
		GooglePlayDownloader.ExpansionFilePath = "/sdcard/Android/obb/com.example.house";
		// This gives "/sdcard/Android/obb/com.example.house/main.1.obb".
		GooglePlayDownloader.MainOBBPath = GooglePlayDownloader.ExpansionFilePath + "/main.1.obb";
		// The tracker URL ends up only in the MinigameTrackerObject of the "loader" scene.
		RegisterScenes("http://127.0.0.1:8080/game-client/trackminigame");
		// The first scene is the OBB downloader, not the loader or the intro; one second then runs
		// before any input line is read.
		Application.LoadLevel(HouseLevelName.obbDownloader);
		Host.Run(1);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Runs of spaces are dropped, so "tap  10   20" still gives three words.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// A blank line prints nothing, not even the scene status.
			if (words.Length == 0) continue;
			// Each word after the command becomes a number, read in the invariant culture; a word
			// that does not parse becomes 0, so "tap 10 abc" taps at (10, 0).
			float[] numbers = Array.ConvertAll(words[1..], s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0);
			// A tap is a touch that starts and ends on the same point, so Touch makes no moves for
			// it.
			if (words[0] == "tap" && numbers.Length == 2) Touch(numbers[0], numbers[1], numbers[0], numbers[1]);
			else if (words[0] == "drag" && numbers.Length == 4) Touch(numbers[0], numbers[1], numbers[2], numbers[3]);
			else if (words[0] == "wait" && numbers.Length == 1) Host.Run(numbers[0]);
			else if (line.Trim() == "key escape") { Host.KeyDown(KeyCode.Escape); Host.Step(); Host.KeyUp(KeyCode.Escape); Host.Step(); }
			else { Console.WriteLine("? tap X Y | drag X1 Y1 X2 Y2 | wait SECONDS | key escape"); continue; }
			// This prints after every command that was handled; the usage branch skips it through
			// its continue.
			Console.WriteLine("[scene " + Application.loadedLevelName + ", " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s]");
		}
	}

	// A press, for a drag ten frames moving to the end point, and a release.
	public static void Touch(float x1, float y1, float x2, float y2)
	{
		Host.TouchDown(new Vector2(x1, y1));
		Host.Step();
		// The moves run only when the points differ; "drag 0 0 100 0" moves through x = 10, 20,
		// ... 100.
		for (int i = 1; i <= 10 && (x1 != x2 || y1 != y2); i++)
		{
			Host.TouchMove(Vector2.Lerp(new Vector2(x1, y1), new Vector2(x2, y2), i / 10f));
			Host.Step();
		}
		// Each touch event has its own Step, so scripts see the press, each move and the release
		// in separate frames.
		Host.TouchUp(new Vector2(x2, y2));
		Host.Step();
	}

	public static void RegisterScenes(string trackerUrl)
	{
		// Loader, HouseLoader, the tracker and the controller all sit on one object.
		Host.RegisterScene(HouseLevelName.loader, () => {
			GameObject loader = new GameObject("Loader");
			loader.AddComponent<Loader>();
			loader.AddComponent<HouseLoader>();
			loader.AddComponent<MinigameTrackerObject>().baseUrl = trackerUrl;
			HouseLoaderController controller = loader.AddComponent<HouseLoaderController>();
			// The mop is a child of the loader object, and its Animation holds the single empty
			// clip "MopInLoading".
			controller.mopRenderer = Add<MeshRenderer>("Mop", loader.transform);
			controller.mopAnimation = Clips(controller.mopRenderer.gameObject, "MopInLoading");
		});
		Host.RegisterScene(HouseLevelName.obbDownloader, () => {
			Transform scene = Add<OBBDownloaderScene>("OBBDownloaderScene").transform;
			// The text mesh is a grandchild of the scene object, under "Downloader", and has its
			// own MeshRenderer.
			Add<tk2dTextMesh>("Text", Add<OBBDownloader>("Downloader", scene).transform).gameObject.AddComponent<MeshRenderer>();
			Add<AndroidBackButton>("AndroidBackButton");
		});
		Host.RegisterScene(HouseLevelName.intro, () => {
			// The camera is orthographic at z -10 and tagged "MainCamera", so Camera.main finds
			// it.
			Camera camera = Add<Camera>("Main Camera", null, 0, 0, -10);
			camera.orthographic = true;
			camera.gameObject.tag = "MainCamera";
			Transform intro = Add<IntroScript>("Intro").transform;
			IntroPlayButton play = Add<IntroPlayButton>("PlayButton", intro);
			// The collider is 3 by 1.5 world units and carries an input detector, so touches on
			// Play can be seen.
			play.gameObject.AddComponent<BoxCollider>().size = new Vector3(3, 1.5f, 1);
			play.gameObject.AddComponent<UnityInputDetectorBehaviour>();
			Transform sound = Add<ButtonSound>("ButtonSound", play.transform).transform;
			Add<AudioSource>("Click", sound);
			Add<AudioSource>("Pop", sound);
			// The logo starts at local (0, 7), and its moveInPoint is at (0, 3).
			IntroLogo logo = Add<IntroLogo>("Logo", intro, 0, 7);
			logo.moveInPoint = Point("LogoPoint", intro, 0, 3);
			logo.gameObject.AddComponent<AudioSource>();
			// The raccoon starts at (-9, -2) with its moveInPosition at (-3, -2); the pig further
			// down is placed the same way, from (9, -3) to (3, -3).
			IntroRaccoon raccoon = Add<IntroRaccoon>("Raccoon", intro, -9, -2);
			raccoon.moveInPosition = Point("RaccoonPoint", intro, -3, -2);
			raccoon.helloSound = raccoon.gameObject.AddComponent<AudioSource>();
			Animal(raccoon.transform, AnimalType.Raccoon);
			IntroPig pig = Add<IntroPig>("Pig", intro, 9, -3);
			pig.moveInPoint = Point("PigPoint", intro, 3, -3);
			pig.moppingMovePoint = new Transform[] { Point("MopLeft", intro, 2, -3), Point("MopRight", intro, 5, -3) };
			pig.shadow = Point("Shadow", pig.transform, 0, 0);
			pig.helloSound = pig.gameObject.AddComponent<AudioSource>();
			Animal(pig.transform, AnimalType.Pig);
			IntroWindowCloth cloth = Add<IntroWindowCloth>("Cloth", intro);
			cloth.clothMovingPlane = Point("ClothPlane", intro, 0, 0, -1);
			// The hand point is a child of the raccoon, so it moves with the raccoon.
			cloth.RaccoonHandPoint = Point("RaccoonHandPoint", raccoon.transform, 0.5f, 1);
			cloth.gameObject.AddComponent<MeshRenderer>().enabled = false;
			cloth.gameObject.AddComponent<AudioSource>();
			// The dirt sits at the root at z 1, one unit further from the camera at z -10 than the
			// intro's objects at z 0.
			Add<IntroWindowDirt>("WindowDirt", null, 0, 1, 1).gameObject.AddComponent<Painting3D>();
			IntroMop mop = Add<IntroMop>("Mop");
			// The mop's parentPoint is a child of the pig at (1, 0), so it follows the pig.
			mop.parentPoint = Point("MopPoint", pig.transform, 1, 0);
			mop.gameObject.AddComponent<MeshRenderer>();
			mop.gameObject.AddComponent<AudioSource>();
			Clips(mop.gameObject, "right");
			// The holder gets one container per animal, each holding empty clips named as listed.
			Transform holder = Add<HouseAnimalAnimationsHolder>("AnimationsHolder").transform;
			Container(holder, AnimalType.Raccoon, "Idle", "introraccoonbrush", "introraccoonhi");
			Container(holder, AnimalType.Pig, "Idle", "mop_rightward", "mop_happy", "wave_to_mop");
		});
		Host.RegisterScene("mainscreenoverlay", () => {
			// The overlay sits at x 100 with its own orthographic camera, far from the intro's
			// objects at the origin.
			MainScreenOverlay overlay = Add<MainScreenOverlay>("MainScreenOverlay", null, 100, 0, -10);
			overlay.gameObject.AddComponent<Camera>().orthographic = true;
			// "Buttons" sits at local z 10, which puts it at world z 0, ten units in front of the
			// overlay camera.
			Transform buttons = Point("Buttons", overlay.transform, 0, 0, 10);
			Button("SoundButton", buttons, -5, 3.75f, true);
			Button("MusicButton", buttons, -3.75f, 3.75f, true);
			Button("PromotionButton", buttons, 3.75f, 3.75f, true);
			// ParentsButton is not a toggle, so it gets no "Off" child; the overlay looks up "Off"
			// only on the sound, music and promotion buttons.
			Button("ParentsButton", buttons, 5, 3.75f, false);
			// The lock window is nearer to its camera than Play is to the intro's, so it takes the touches.
			Transform window = Point("Window", Add<ParentLock>("ParentLock", overlay.transform, 0, 0, 5).transform, 0, 0);
			// The 20 by 20 "Back" collider sits behind the lock button and catches touches
			// anywhere on the window.
			Add<BoxCollider>("Back", window, 0, 0, 1).size = new Vector3(20, 20, 0.1f);
			Button("LockButton", window, 0, -2.5f, false);
			// The promotion object sits at the root; the overlay finds it by type.
			Add<PromotionScene>("Promotion");
		});
	}

	static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component
	{
		// Each call makes a new GameObject and adds exactly one component of type T to it.
		return Point(name, parent, x, y, z).gameObject.AddComponent<T>();
	}

	static Transform Point(string name, Transform parent, float x, float y, float z = 0)
	{
		Transform t = new GameObject(name).transform;
		// The parent is set before the local position, so x, y and z count from the parent; a null
		// parent makes them world coordinates.
		t.parent = parent;
		t.localPosition = new Vector3(x, y, z);
		return t;
	}

	static Animation Clips(GameObject owner, params string[] names)
	{
		Animation animation = owner.AddComponent<Animation>();
		// Each clip is empty and is added under its own name.
		foreach (string name in names) animation.AddClip(new AnimationClip { name = name }, name);
		return animation;
	}

	static void Animal(Transform parent, AnimalType type)
	{
		// The animal object takes the enum's name, e.g. "Pig"; its "Model" child points back to
		// it.
		HouseAnimal animal = Add<HouseAnimal>(type.ToString(), parent);
		animal.animalType = type;
		animal.animalModel = Add<HouseAnimalModel>("Model", animal.transform);
		animal.animalModel.animal = animal;
		animal.animalModel.gameObject.AddComponent<Animation>();
	}

	static void Container(Transform holder, AnimalType type, params string[] clips)
	{
		// The container is named from the type, e.g. "RaccoonClips".
		HouseAnimalAnimationsContainer container = Add<HouseAnimalAnimationsContainer>(type + "Clips", holder);
		container.gameObject.AddComponent<MeshRenderer>();
		container.animalType = type;
		foreach (string name in clips) container.animalAnimations.Add(new AnimationClip { name = name });
	}

	static void Button(string name, Transform parent, float x, float y, bool toggle)
	{
		Transform button = Add<BoxCollider>(name, parent, x, y).transform;
		// Only toggles get an "Off" child at the button's centre.
		if (toggle) Point("Off", button, 0, 0);
	}
}
