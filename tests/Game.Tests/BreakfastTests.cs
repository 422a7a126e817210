using UnityEngine;
using Xunit;

// Minigame 3, breakfast: the animal is fed with a food dragged to its mouth, or a cup filled at the
// coffee machine and brought to its mouth; then the complete button ends the step.
[Collection("Host")]
public class BreakfastTests
{
	static readonly Vector3 Mouth = new Vector3(3, 3, 6);   // the raccoon's mouth at BreakfastAnimalPoint, scaled 2 and facing the camera

	public BreakfastTests()
	{
		Kit.NewWorld();
		foreach (string clip in new[] { "Idle", "Eat", "Drink", "HappyOnce" }) Kit.AnimalClips.Add(Kit.Clip(clip, 1));
	}

	// A draggable on the kitchen plane: box, rigidbody, PhysicDrag and a TouchPoint child with its detector.
	static GameObject Draggable(string name, Transform parent, Vector3 position, float size)
	{
		GameObject body = Kit.Box(name, parent, position, size * Vector3.one);
		body.AddComponent<Rigidbody>();
		body.AddComponent<PhysicDrag>();
		Kit.Box("TouchPoint", body.transform, position, new Vector3(0.6f, 0.6f, 1.2f) * size).AddComponent<UnityInputDetectorBehaviour>();
		return body;
	}

	// tk2d sprites (T) under parent, named by path ("BoxSprite/MilkSprite" after "BoxSprite").
	static void Sprites<T>(Transform parent, params string[] paths) where T : tk2dSprite
	{
		foreach (string path in paths)
		{
			int slash = path.LastIndexOf('/');
			Transform holder = slash < 0 ? parent : parent.Find(path.Substring(0, slash));
			Kit.Add<T>(path.Substring(slash + 1), holder, parent.position);
		}
	}

	// The kitchen: floor, front collider, sounds, the machine, the shelf's back, teapot, milk and cereal boxes, an apple;
	// the step holds the animal point, chewing effects, sparks, the cup, the bowl and the bread prefab.
	static void Kitchen()
	{
		Camera camera = Kit.MainCamera(new Vector3(0, 0, -10));
		Kit.Box("Floor", null, new Vector3(0, -4.5f, 0), new Vector3(14, 1, 10)).AddComponent<BottomCollider>();
		Kit.Box("ColliderFront", null, new Vector3(0, 0, -5), new Vector3(14, 10, 0.1f));
		Transform sounds = Kit.Point("Sounds", null, Vector3.zero);
		foreach (string sound in new[] { "PickUpBowlSound", "PickUpBreadSound", "PickUpCupSound", "PickUpMilkSound",
			"PickUpMuesliSound", "PickUpTeapotSound", "PickUpSlotSound", "BowlSugarSplash", "SugarSplashSound", "ShakeSound",
			"CoffeeMakingSound", "CoffeeReadySound", "CoffeeMachinePowerOnSound", "PourMilkSound", "PourMuesliSound", "PourTeaSound" })
			Kit.Sound(sound, sounds);

		Game3Step1 game = Kit.Step<Game3Step1>("Breakfast", camera);
		Transform step = game.transform;
		Animation points = game.gameObject.AddComponent<Animation>();
		points.clip = Kit.Clip("smallAnimalPoint", 1);
		points.AddClip(Kit.Clip("elephantAnimalPoint", 1), "elephantAnimalPoint");
		points.AddClip(Kit.Clip("monkeyAnimaPoint", 1), "monkeyAnimaPoint");
		game.chewMaterial_1 = new Material(Shader.Find("Diffuse"));
		game.chewMaterial_2 = new Material(Shader.Find("Diffuse"));
		game.chewMaterial_3 = new Material(Shader.Find("Diffuse"));
		game.appleTextures = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		game.breadTextures = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		Kit.Add<BreakfastAnimalPoint>("BreakfastAnimalPoint", step, new Vector3(3, -2, 5));
		for (int i = 1; i <= 3; i++) Kit.Add<ParticleSystem>("AnimalChewingEffect_" + i, step);
		Kit.Sparks(step);
		Kit.Point("PointBringFoodForward", step, new Vector3(0, 0, -2));

		// The bread slice prefab (an asset: kept under an inactive holder, out of the scene's play).
		GameObject slice = Draggable("ToastBread", Kit.Prefabs(), new Vector3(4.6f, -3.6f, 0), 0.8f);
		slice.AddComponent<BreakfastBreadSliceBehaviour>();
		Material toast = new Material(Shader.Find("Diffuse"));
		toast.SetFloat("_OverallAlpha", 1);
		Transform model = Kit.Point("Model", slice.transform, slice.transform.position);
		Kit.Add<MeshRenderer>("ToastNormal", model).sharedMaterial = toast;
		Kit.Add<MeshRenderer>("ToastReady", model).sharedMaterial = toast;
		game.breadSlicePrefab = slice;

		Vector3 at = new Vector3(-1.5f, -3.5f, 0);
		GameObject cup = Draggable("Cup", step, at, 1);
		cup.AddComponent<BreakfastCupTrigger>();
		cup.AddComponent<Animation>().AddClip(Kit.Clip("coffeeInsideCup", 1), "coffeeInsideCup");
		cup.AddComponent<BreakfastCoffeeCupBehaviour>();
		Kit.Point("CupSprite", cup.transform, at);
		Sprites<tk2dAnimatedSprite>(cup.transform, "CupSprite/CoffeeSplashAnimation", "CupSprite/MilkSplashAnimation",
			"CupSprite/TeaSplashAnimation", "CupSprite/MilkTouchCoffeeCupAnimation", "CupSprite/TeaTouchTeaCupAnimation");
		Sprites<tk2dSprite>(cup.transform, "CupSprite/TeaSpriteInsideCup", "CupSprite/CoffeeSpriteInsideCup",
			"CupSprite/MilkInsideCup", "CupSprite/TeaWithMilkInsideCup", "CupSprite/CoffeeWithMilkInsideCup");
		Kit.Point("PutMilkPoint", cup.transform, at + new Vector3(0.5f, 1.5f, 0));
		Kit.Point("PutTeaPoint", cup.transform, at + new Vector3(-0.5f, 1.5f, 0));
		Kit.Point("DrinkPoint", cup.transform, at + new Vector3(0, 0.5f, 0));

		at = new Vector3(-4.5f, 3.5f, 0);
		GameObject bowl = Draggable("Bowl", step, at, 1);
		bowl.AddComponent<BreakfastBowlBehaviour>();
		Sprites<tk2dSprite>(bowl.transform, "EmptyBowlSprite", "FullBowlSprite", "BowlWithMilk");
		Sprites<tk2dAnimatedSprite>(bowl.transform, "BowlMilkSplashAnimation");
		Kit.Point("PutMuesliPoint", bowl.transform, at + new Vector3(0, 1.5f, 0));
		Kit.Point("BottomPoint", bowl.transform, at - new Vector3(0, 0.5f, 0));
		// The trigger that catches what comes into the bowl.
		Kit.Box("BowlTrigger", bowl.transform, at + new Vector3(0, 0.7f, 0), new Vector3(1, 0.5f, 5)).AddComponent<BreakfastBowlTrigger>().collider.isTrigger = true;
		Kit.Box("ShelfBack", null, new Vector3(-4.5f, 6, 4), new Vector3(4, 3, 0.2f));

		// The coffee machine: a thin trigger the cup is docked in, its button above it.
		GameObject machine = Kit.Box("CoffeeMachine", null, new Vector3(-4, -3, 0), new Vector3(1.5f, 2, 0.5f));
		machine.collider.isTrigger = true;
		machine.AddComponent<Animation>().AddClip(Kit.Clip("addCoffee", 2, 0.5f, "CallCoffeeInsideCupAnimation", 1.5f, "StopCoffee"), "addCoffee");
		machine.AddComponent<BreakfastCoffeeMachineBehaviour>();
		Sprites<tk2dSprite>(machine.transform, "CoffeeBackground");
		Sprites<tk2dAnimatedSprite>(machine.transform, "CoffeeDropsAnimation");
		machine.transform.Find("CoffeeDropsAnimation").GetComponent<tk2dAnimatedSprite>().clips.Add(
			new tk2dSpriteAnimationClip("drops", 6, 12f, tk2dSpriteAnimationClip.WrapMode.Once));
		Kit.Add<ParticleSystem>("CoffeeEmit", machine.transform);
		Kit.Point("PutCupPoint", machine.transform, new Vector3(-4, -3.5f, 0));
		GameObject button = Kit.Box("Button", machine.transform, new Vector3(-4, 0.5f, 0), new Vector3(0.8f, 0.8f, 0.2f));
		button.AddComponent<UnityInputDetectorBehaviour>();
		button.AddComponent<BreakfastMachineButtonBehaviour>();
		Sprites<tk2dSprite>(button.transform, "FlashButton");
		Sprites<tk2dAnimatedSprite>(button.transform, "MachineButton");

		GameObject teapot = Draggable("Teapot", null, new Vector3(6, -3.6f, 0), 0.8f);
		teapot.AddComponent<BreakfastTeapotBehaviour>();
		Sprites<tk2dSprite>(teapot.transform, "TeapotSprite", "TeapotSprite/TeaWaterSprite");
		GameObject milk = Draggable("MilkBox", null, new Vector3(-6, -3.5f, 0), 1);
		milk.AddComponent<BreakfastMilkBoxBehaviour>();
		Sprites<tk2dSprite>(milk.transform, "BoxSprite", "BoxSprite/MilkSprite");
		// The cereal box is touched on itself: its script takes no touches from a touch point.
		GameObject muesli = Kit.Box("MuesliBox", null, new Vector3(-2.5f, 3.5f, 0), Vector3.one);
		muesli.AddComponent<Rigidbody>();
		muesli.AddComponent<PhysicDrag>();
		muesli.AddComponent<BreakfastMuesliBehaviour>();
		Sprites<tk2dSprite>(muesli.transform, "MuesliBoxSprite");
		Kit.Point("BottomPoint", muesli.transform, muesli.transform.position - new Vector3(0, 0.5f, 0));
		GameObject apple = Draggable("Apple", null, new Vector3(-5, 0, 0), 0.8f);
		apple.AddComponent<BreakfastPutFoodOnSlot>();
		Sprites<tk2dSprite>(apple.transform, "AppleSprite");
	}

	static HouseAnimal Animal() { return UnityObjectHelper.FindObjectByType<HouseAnimal>(); }

	static bool ButtonShown() { return UnityObjectHelper.FindObjectByType<CompleteButton>().transform.Find("Button").localScale != Vector3.zero; }

	static void PressComplete()
	{
		Host.Run(0.6f);   // the button scales in
		Kit.TapButton<CompleteButton>();
	}

	[Fact]
	public void FoodDraggedToTheMouthIsEaten_ThenCompleteEndsTheGame()
	{
		Kit.Play(MinigameType.Minigame3Breakfast, AnimalType.Raccoon, Kitchen);
		Assert.Equal(Mouth, Animal().GetMouth().position);
		GameObject apple = GameObject.Find("Apple");

		// Dropped beside the animal: not eaten, it falls to the floor.
		Kit.Drag(apple, new Vector3(0, 2, 0));
		Host.Run(1.5f);
		Assert.False(Animal().IsPlayingAnimation("Eat"));
		Assert.True(apple.collider.enabled);
		Assert.False(ButtonShown());

		Kit.Carry(apple, Mouth);
		Assert.True(Animal().IsPlayingAnimation("Eat"));
		Assert.False(apple.collider.enabled);
		Assert.True(ButtonShown());

		// A toast slice is eaten too: it fades out alone, the material that slices share keeps its alpha.
		Host.Run(1.5f);
		Material shared = UnityObjectHelper.FindObjectByType<Game3Step1>().breadSlicePrefab.transform.Find("Model/ToastNormal").renderer.sharedMaterial;
		Kit.Carry(UnityObjectHelper.FindObjectByType<BreakfastBreadSliceBehaviour>().gameObject, Mouth);
		Host.Run(0.5f);
		Assert.Null(UnityObjectHelper.FindObjectByType<BreakfastBreadSliceBehaviour>());
		Assert.Equal(1f, shared.GetFloat("_OverallAlpha"));
		PressComplete();
		Kit.AssertCompleted(MinigameType.Minigame3Breakfast);
	}

	[Fact]
	public void CupFilledAtTheCoffeeMachineIsDrunk_ThenCompleteEndsTheGame()
	{
		Kit.Play(MinigameType.Minigame3Breakfast, AnimalType.Raccoon, Kitchen);
		BreakfastCoffeeCupBehaviour cup = UnityObjectHelper.FindObjectByType<BreakfastCoffeeCupBehaviour>();
		Transform drinkPoint = cup.transform.Find("DrinkPoint");
		Vector3 toMouth = cup.transform.position - drinkPoint.position;

		// The empty cup brought to the mouth: nothing to drink.
		Kit.Carry(cup.gameObject, Mouth + toMouth);
		Assert.False(Animal().IsPlayingAnimation("Drink"));
		Host.Run(1.5f);
		Assert.False(ButtonShown());

		// Into the machine, the button pressed: coffee.
		Kit.Drag(cup.gameObject, new Vector3(-4, cup.transform.position.y, 0));
		Host.Run(2);
		Assert.Equal(new Vector3(-4, -3.5f, 0), cup.transform.position);
		Kit.Tap(GameObject.Find("CoffeeMachine/Button"));
		Host.Run(3);
		Assert.True(cup.IsCupFull());

		Kit.Carry(cup.gameObject, Mouth + toMouth);
		Assert.True(Animal().IsPlayingAnimation("Drink"));
		Assert.False(cup.IsCupFull());
		Assert.True(ButtonShown());
		PressComplete();
		Kit.AssertCompleted(MinigameType.Minigame3Breakfast);
	}

	[Fact]
	public void CerealBoxLetGoInFrontOfTheShelf_FallsOntoTheBowlWithoutPouring()
	{
		Kit.Play(MinigameType.Minigame3Breakfast, AnimalType.Raccoon, Kitchen);
		GameObject box = GameObject.Find("MuesliBox");

		// Let go above the bowl with the shelf's back behind it: it falls onto the bowl and, no longer dragged, does not pour.
		Kit.Drag(box, new Vector3(-4.5f, 7, 0));
		Host.Run(2);
		Assert.True(box.collider.enabled);
	}
}
