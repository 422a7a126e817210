using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Shared scaffolding for the tests: a fresh world on its own PlayerPrefs folder with the start's scenes
// (loader, intro...), the additive scenes a minigame loads (its animal, backbutton, completebutton),
// scene-building shorthands and the player's touches. Every test class that uses it is in [Collection("Host")].
public static class Kit
{
	public const string Tracker = "http://127.0.0.1:9/game-client/trackminigame";
	public static List<string> Log = new List<string>();
	public static string Prefs;
	// Clips the minigame's animal gets through HouseAnimalAnimationsHolder (set before Play).
	public static List<AnimationClip> AnimalClips = new List<AnimationClip>();
	// Clips the animal's model carries itself in its scene (set before Play).
	public static List<AnimationClip> AnimalOwnClips = new List<AnimationClip>();

	// A new world: a new process with an empty PlayerPrefs folder.
	public static void NewWorld()
	{
		Prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		AnimalClips = new List<AnimationClip>();
		AnimalOwnClips = new List<AnimationClip>();
		Restart();
	}

	// A new process on the same PlayerPrefs folder.
	public static void Restart()
	{
		Host.Reset(Prefs);
		UnityEngine.Random.seed = 1;
		Log = new List<string>();
		Host.Log = Log.Add;
		Program.RegisterScenes(Tracker);
		foreach (AnimalType type in Enum.GetValues(typeof(AnimalType)))
		{
			AnimalType animalType = type;
			if (type != AnimalType.None) Host.RegisterScene(type.ToString().ToLower(), () => Animal(animalType));
		}
		Host.RegisterScene("backbutton", () => Button<BackButton>("BackButton", new Vector3(-30, 10, 0)));
		// The complete button sits on the right edge: on the left it would cover the back button on the screen.
		Host.RegisterScene("completebutton", () => Button<CompleteButton>("CompleteButton", new Vector3(30, 10, 0)).toRight = true);
	}

	// Loads the minigame as the house screen does and lets the loading sequence end.
	public static void Play(MinigameType minigame, AnimalType animal, Action scene)
	{
		Host.RegisterScene(minigame.ToString(), scene);
		Host.Step();
		HouseLoader.LoadGameForAnimal(minigame, animal);
		Host.Run(2);
		Assert.Equal(minigame.ToString(), Application.loadedLevelName);
	}

	// The minigame's end: back on main, and the completion read back by a new process.
	public static void AssertCompleted(MinigameType minigame, float seconds = 10)
	{
		for (float t = 0; t < seconds && Application.loadedLevelName != HouseLevelName.main; t += 0.1f) Host.Run(0.1f);
		Assert.Equal(HouseLevelName.main, Application.loadedLevelName);
		Restart();
		Assert.Equal(minigame.ToString(), PersistentData.GetData().lastCompletedMinigame);
	}

	// AssertCompleted, and no script threw on the way (the log is the one before the restart).
	public static void AssertCompletedWithoutExceptions(MinigameType minigame)
	{
		List<string> log = Log;
		AssertCompleted(minigame);
		AssertNoExceptions(log);
	}

	// No script threw: the log (Log unless given) holds no exception.
	public static void AssertNoExceptions(List<string> log = null)
	{
		Assert.DoesNotContain(log ?? Log, l => l.StartsWith("Exception"));
	}

	public static Camera MainCamera(Vector3 position, bool orthographic = true)
	{
		Camera camera = Add<Camera>("Main Camera", null, position);
		camera.orthographic = orthographic;
		camera.gameObject.tag = "MainCamera";
		return camera;
	}

	// A step object: GameStepInfo with the camera and the step script.
	public static T Step<T>(string name, Camera camera) where T : Component
	{
		GameObject step = new GameObject(name);
		step.AddComponent<GameStepInfo>().camera = camera;
		return step.AddComponent<T>();
	}

	// The minigame's one step "Step1", seen by the main camera at (0, 0, -10).
	public static T FirstStep<T>() where T : Component
	{
		return Step<T>("Step1", MainCamera(new Vector3(0, 0, -10)));
	}

	public static T Add<T>(string name, Transform parent = null, Vector3 position = default(Vector3)) where T : Component
	{
		return Point(name, parent, position).gameObject.AddComponent<T>();
	}

	public static Transform Point(string name, Transform parent, Vector3 position)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		t.position = position;
		return t;
	}

	public static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size)
	{
		GameObject box = Point(name, parent, position).gameObject;
		box.AddComponent<BoxCollider>().size = size;
		return box;
	}

	// The sparks that end a step ("AreaSparks" unless named: sound and particles).
	public static AreaSparks Sparks(Transform parent, string name = "AreaSparks")
	{
		AreaSparks sparks = Add<AreaSparks>(name, parent);
		sparks.gameObject.AddComponent<AudioSource>();
		sparks.gameObject.AddComponent<ParticleSystem>();
		return sparks;
	}

	// A root for prefabs (inspector fields): inactive, so they are not in play; their copies are active.
	public static Transform Prefabs()
	{
		Transform prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);
		return prefabs;
	}

	public static AudioSource Sound(string name, Transform parent = null) { return Add<AudioSource>(name, parent); }

	// The sounds of a button: "ButtonSound" with its "Click" and "Pop".
	public static ButtonSound ButtonSounds(Transform button, Vector3 position = default(Vector3))
	{
		ButtonSound sounds = Add<ButtonSound>("ButtonSound", button, position);
		Sound("Click", sounds.transform);
		Sound("Pop", sounds.transform);
		return sounds;
	}

	// A texture of size x size texels of one colour.
	public static Texture2D Filled(int size, Color color)
	{
		Texture2D texture = new Texture2D(size, size, TextureFormat.RGBA32, false);
		for (int y = 0; y < size; y++) for (int x = 0; x < size; x++) texture.SetPixel(x, y, color);
		return texture;
	}

	// A size x size quad facing the camera, uv 0..1, with the texture and a MeshCollider: what a painting lies on.
	public static GameObject Quad(string name, Transform parent, Vector3 position, float size, Texture2D texture)
	{
		GameObject quad = Point(name, parent, position).gameObject;
		Mesh mesh = new Mesh();
		float h = size / 2;
		mesh.vertices = new[] { new Vector3(-h, -h, 0), new Vector3(h, -h, 0), new Vector3(h, h, 0), new Vector3(-h, h, 0) };
		mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
		mesh.triangles = new[] { 0, 2, 1, 0, 3, 2 };
		quad.AddComponent<MeshFilter>().sharedMesh = mesh;
		quad.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { mainTexture = texture };
		quad.AddComponent<MeshCollider>();
		return quad;
	}

	public static AnimationClip Clip(string name, float length, params object[] timeAndFunction)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length };
		for (int i = 0; i + 1 < timeAndFunction.Length; i += 2)
			clip.AddEvent(new AnimationEvent { time = Convert.ToSingle(timeAndFunction[i]), functionName = (string)timeAndFunction[i + 1] });
		return clip;
	}

	// A clip event that the animal's model passes on as HouseAnimal's message (HouseAnimalModel.Dispatch).
	public static AnimationClip AnimalClip(string name, float length, float time, string message)
	{
		AnimationClip clip = Clip(name, length);
		clip.AddEvent(new AnimationEvent { time = time, functionName = "Dispatch", stringParameter = message });
		return clip;
	}

	// An animation that plays when told: the first clip is its default one.
	public static Animation Clips(GameObject owner, params AnimationClip[] clips)
	{
		Animation animation = owner.AddComponent<Animation>();
		animation.playAutomatically = false;
		animation.clip = clips[0];   // the default clip
		foreach (AnimationClip clip in clips.Skip(1)) animation.AddClip(clip, clip.name);
		return animation;
	}

	// A hand that brings things in (T, as PandaHand): its clip, "Sprite" with the "Anchor" that holds what it
	// brings, and the hand-in and hand-over sounds.
	public static T Hand<T>(string name, Transform parent, Vector3 position, AnimationClip clip) where T : Component
	{
		T hand = Add<T>(name, parent, position);
		Clips(hand.gameObject, clip);
		Point("Anchor", Add<tk2dSprite>("Sprite", hand.transform, position).transform, position);
		Sound("HandInSound", hand.transform);
		Sound("HandOverSound", hand.transform);
		return hand;
	}

	public static Vector3 Screen(Vector3 world, Camera camera = null)
	{
		return (camera ?? Camera.main).WorldToScreenPoint(world);
	}

	public static void Tap(Vector3 world, Camera camera = null)
	{
		Vector3 p = Screen(world, camera);
		Program.Touch(p.x, p.y, p.x, p.y);
	}

	public static void Tap(GameObject target, Camera camera = null) { Tap(target.transform.position, camera); }

	public static void Drag(Vector3 from, Vector3 to, Camera camera = null)
	{
		Vector3 a = Screen(from, camera), b = Screen(to, camera);
		Program.Touch(a.x, a.y, b.x, b.y);
	}

	public static void Drag(GameObject body, Vector3 to, Camera camera = null) { Drag(body.transform.position, to, camera); }

	// Presses on from and moves the finger to to in ten frames, still down at the end.
	public static void Hold(Vector3 from, Vector3 to)
	{
		Vector2 a = Screen(from), b = Screen(to);
		Host.TouchDown(a);
		Host.Step();
		for (int i = 1; i <= 10; i++)
		{
			Host.TouchMove(Vector2.Lerp(a, b, i / 10f));
			Host.Step();
		}
	}

	// A drag that rests a while at its end before the finger lifts, as feeding the animal or a clip takes.
	public static void Carry(GameObject body, Vector3 to, float rest = 0.2f)
	{
		Hold(body.transform.position, to);
		Host.Run(rest);
		Host.TouchUp(Screen(to));
		Host.Step();
	}

	// Taps the button of a button scene (CompleteButton, BackButton) through that scene's camera.
	public static void TapButton<T>() where T : PositionedButton
	{
		T button = UnityObjectHelper.FindObjectByType<T>();
		Tap(button.transform.Find("Button").gameObject, button.transform.Find("ButtonCamera").camera);
	}

	// The animal scene that a minigame loads additively: HouseAnimal with its model, the points the games
	// ask for, eyes, sound, and the clips of AnimalClips in the animations holder.
	static void Animal(AnimalType type)
	{
		HouseAnimal animal = Add<HouseAnimal>(type.ToString().ToLower(), null, new Vector3(0, 0, 5));
		animal.animalType = type;
		animal.gameObject.AddComponent<CapsuleCollider>();
		animal.animalModel = Add<HouseAnimalModel>("Model", animal.transform, animal.transform.position);
		animal.animalModel.animal = animal;
		animal.animalModel.gameObject.AddComponent<Animation>();
		foreach (AnimationClip clip in AnimalOwnClips) animal.animalModel.animation.AddClip(clip, clip.name);
		// The model's materials (teeth, body, feet), their textures left blank.
		animal.animalModel.teethMaterial = new Material(Shader.Find("Diffuse"));
		animal.animalModel.bodyMaterial = new Material(Shader.Find("Diffuse"));
		animal.animalModel.feetMaterial = new Material(Shader.Find("Diffuse"));
		Transform t = animal.transform;
		animal.head = Point("Head", t, new Vector3(0, 3, 5));
		animal.mouth = Point("Mouth", animal.head, new Vector3(0, 2.5f, 4.5f));
		animal.mouth.gameObject.AddComponent<SphereCollider>().radius = 0.4f;
		foreach (string side in new[] { "Left", "Right" })
		{
			float x = side == "Left" ? -1 : 1;
			Transform hand = Point("Hand" + side, t, new Vector3(x, 1.5f, 5));
			Transform point = Point("HandPoint" + side, hand, new Vector3(x * 1.2f, 1.5f, 5));
			Transform mopping = Point("HandMoppingPoint" + side, hand, new Vector3(x * 1.2f, 1, 5));
			if (side == "Left") { animal.handLeft = hand; animal.handPointLeft = point; animal.handMoppingPointLeft = mopping; }
			else { animal.handRight = hand; animal.handPointRight = point; animal.handMoppingPointRight = mopping; }
		}
		animal.footLeft = Point("FootLeft", t, new Vector3(-0.5f, 0, 5));
		animal.footRight = Point("FootRight", t, new Vector3(0.5f, 0, 5));
		animal.thinkingCloudPoint = Point("ThinkingCloudPoint", t, new Vector3(2, 4, 5));
		animal.lawnMowerPoint = Point("LawnMowerPoint", t, new Vector3(1, 0, 5));
		HouseAnimalEyes eyes = animal.gameObject.AddComponent<HouseAnimalEyes>();
		eyes.leftEyeBone = Point("EyeLeft", animal.head, new Vector3(-0.3f, 3.3f, 4.6f));
		eyes.rightEyeBone = Point("EyeRight", animal.head, new Vector3(0.3f, 3.3f, 4.6f));
		animal.animalSound = animal.gameObject.AddComponent<HouseAnimalSound>();
		HouseAnimalAnimationsContainer container = Add<HouseAnimalAnimationsContainer>("Clips", Add<HouseAnimalAnimationsHolder>("AnimationsHolder").transform);
		container.gameObject.AddComponent<MeshRenderer>();
		container.animalType = type;
		container.animalAnimations.AddRange(AnimalClips);
	}

	// A positioned button as the button scenes hold it: "Button" (collider, detector), "ButtonCamera", sounds.
	public static T Button<T>(string name, Vector3 position) where T : PositionedButton
	{
		T button = Add<T>(name, null, position);
		Camera camera = Add<Camera>("ButtonCamera", button.transform, position + new Vector3(0, 0, -10));
		camera.orthographic = true;
		camera.depth = 10;
		GameObject b = Box("Button", button.transform, position, new Vector3(1, 1, 0.1f));
		b.AddComponent<UnityInputDetectorBehaviour>();
		ButtonSounds(button.transform, position);
		return button;
	}
}
