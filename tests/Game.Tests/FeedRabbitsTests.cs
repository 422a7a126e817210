using UnityEngine;
using Xunit;

// Minigame 15, feed the rabbits, seen from the front: two rabbits on the floor, the hand above them
// that brings the food (two carrots), a new hay, bottle or package; the water bottle slot and the hay
// slot behind the rabbits, two pieces of waste on the floor.
[Collection("Host")]
public class FeedRabbitsTests
{
	public enum Route { Bottle, Hay, Waste }

	static readonly Vector3 HandAt = new Vector3(0, 5.5f, -2), BottleSlotAt = new Vector3(-4.5f, 2.5f, 3), HaySlotAt = new Vector3(4.5f, 2.5f, 3);

	static T Stuff<T>(string name, Transform parent, Vector3 at, StuffType type, bool dragged) where T : FeedRabbitsStuff
	{
		T stuff = Kit.Box(name, parent, at, new Vector3(0.4f, 0.4f, 0.4f)).AddComponent<T>();
		stuff.type = type;
		if (dragged) stuff.gameObject.AddComponent<FeedRabbitsDrag>();
		return stuff;
	}

	// A bottle with its glass and its water (the step and surface clips).
	static void Bottle(string name, Transform parent, Vector3 at, bool dragged)
	{
		FeedRasbbitsWaterBottle bottle = Stuff<FeedRasbbitsWaterBottle>(name, parent, at, StuffType.WaterBottle, dragged);
		bottle.bottle = Kit.Point("Glass", bottle.transform, at).gameObject;
		FeedRabbitsWaterAnimation water = Kit.Add<FeedRabbitsWaterAnimation>("Water", bottle.transform, at);
		water.bubbleColliderPlaneAttachPoint = Kit.Point("BubblePoint", water.transform, at);
		Animation animation = water.gameObject.AddComponent<Animation>();
		for (int i = 1; i < 6; i++)
			foreach (string clip in new[] { "step0" + i, "surface0" + i }) animation.AddClip(Kit.Clip(clip, 1), clip);
	}

	// Awake follows the order components are added in: the bottle slot is added before its bottle, the hay
	// slot after its hay (a scene's load gives no order).
	static T Slot<T>(GameObject box, StuffType type) where T : FeedRabbitsSlot
	{
		T slot = box.AddComponent<T>();
		slot.type = type;
		slot.changeCollider = box.GetComponent<BoxCollider>();
		return slot;
	}

	// A rabbit stands on its feet (its pivot) and is dragged over the plane through the rabbits.
	static void Rabbit(string name, Transform parent, Vector3 at, Transform plane)
	{
		GameObject body = Kit.Box(name, parent, at, Vector3.one);
		body.GetComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
		body.AddComponent<Rigidbody>();
		body.AddComponent<PhysicDrag3d>().planeTransform = plane;
		FeedRabbitsRabbit rabbit = body.AddComponent<FeedRabbitsRabbit>();
		rabbit.targetAnimation = body.AddComponent<Animation>();
		foreach (string clip in new[] { "idle", "run", "drink", "feed", "sleep", "dragged", "fan" })
			rabbit.targetAnimation.AddClip(Kit.Clip(clip, 1), clip);
		rabbit.foodAttachPoint = Kit.Point("Mouth", body.transform, at + new Vector3(0, 0.5f, -0.5f));
		rabbit.eatingParticle = Kit.Add<ParticleSystem>("Crumbs", body.transform, at);
		rabbit.drinkingAudioSource = rabbit.eatingAudioSource = rabbit.sleepingAudioSource = rabbit.sleepOnHayAudioSource = body.AddComponent<AudioSource>();
	}

	static void Scene()
	{
		Camera camera = Kit.MainCamera(new Vector3(0, 2, -10));
		Kit.Box("HouseColliderDown", null, new Vector3(0, -1, 0), new Vector3(16, 1, 8)).layer = LayerMask.NameToLayer("Ground");
		Game15Step1 step = Kit.Step<Game15Step1>("Step1", camera);
		Transform root = step.transform;
		step.animal = Kit.Add<FeedRabbitsAnimal>("FeedRabbitsAnimal", root, new Vector3(20, 0, 5));
		step.animal.animalStayingPosition = Kit.Point("StayingPosition", root, new Vector3(20, 1, 5));
		step.lightSwitch = Kit.Add<FeedRabbitsLightSwitch>("LightSwitch", root);

		FeedRabbitsAnimalHand hand = Kit.Hand<FeedRabbitsAnimalHand>("AnimalHand", root, HandAt, Kit.Clip("HandIn", 1, 0.5f, "OnHandIn", 1f, "OnHandOver"));

		// What the hand brings, out of sight until then.
		Transform handStuff = Kit.Point("HandStuff", root, new Vector3(0, 12, -2));
		FeedRabbitsStuff food = Kit.Add<FeedRabbitsStuff>("Food", handStuff, handStuff.position);
		food.type = StuffType.Food;
		foreach (float x in new[] { -0.6f, 0.6f })
			Stuff<FeedRabbitsFood>("Carrot", food.transform, handStuff.position + new Vector3(x, 0, 0), StuffType.Food, true).gameObject.AddComponent<Rigidbody>().isKinematic = true;
		Stuff<FeedRabbitsHay>("NewHay", handStuff, handStuff.position, StuffType.Hay, true);
		Bottle("NewBottle", handStuff, handStuff.position, true);
		FeedRabbitsStuff package = Stuff<FeedRabbitsStuff>("Package", handStuff, handStuff.position, StuffType.Package, false);
		package.packagePoint = Kit.Point("PackagePoint", package.transform, handStuff.position);

		Transform plane = Kit.Point("RabbitPlane", root, Vector3.zero), rabbits = Kit.Point("Rabbits", root, Vector3.zero);
		Rabbit("RabbitA", rabbits, new Vector3(-2, -0.5f, 0), plane);
		Rabbit("RabbitB", rabbits, new Vector3(1.5f, -0.5f, 0), plane);

		Transform slots = Kit.Point("Slots", root, Vector3.zero);
		GameObject bottleSlotBox = Kit.Box("WaterBottleSlot", slots, BottleSlotAt, new Vector3(1.5f, 2, 1));
		FeedRabbitsWaterBottleSlot bottleSlot = Slot<FeedRabbitsWaterBottleSlot>(bottleSlotBox, StuffType.WaterBottle);
		Bottle("WaterBottle", bottleSlotBox.transform, BottleSlotAt, false);
		bottleSlot.bubbles = Kit.Add<ParticleSystem>("Bubbles", bottleSlotBox.transform, BottleSlotAt);
		bottleSlot.bubbleColliderPlane = Kit.Point("BubbleColliderPlane", bottleSlotBox.transform, BottleSlotAt);
		GameObject haySlotBox = Kit.Box("HaySlot", slots, HaySlotAt, new Vector3(2, 1.5f, 1));
		Stuff<FeedRabbitsHay>("Hay", haySlotBox.transform, HaySlotAt, StuffType.Hay, false);
		FeedRabbitsHaySlot haySlot = Slot<FeedRabbitsHaySlot>(haySlotBox, StuffType.Hay);
		haySlot.hayPointsParent = Kit.Point("HayPoints", haySlotBox.transform, HaySlotAt);
		Kit.Point("HayPoint1", haySlot.hayPointsParent, new Vector3(4, -0.5f, 2));
		Kit.Point("HayPoint2", haySlot.hayPointsParent, new Vector3(5, -0.5f, 2));

		FeedRabbitsFeedingRabbits feeding = step.feedingRabbits = Kit.Add<FeedRabbitsFeedingRabbits>("FeedingRabbits", root);
		FeedRabbitsChangeStuff change = step.changeStuff = Kit.Add<FeedRabbitsChangeStuff>("ChangeStuff", root);
		FeedRabbitsCleanWaste clean = step.cleanWaste = Kit.Add<FeedRabbitsCleanWaste>("CleanWaste", root);
		feeding.animalHand = change.animalHand = hand;
		feeding.changeStuff = clean.changeStuff = change;
		change.feedingRabbits = clean.feedingRabbits = feeding;
		feeding.rabbitsParent = rabbits;
		feeding.foodParent = food.transform;
		feeding.slotsParent = change.slotsParent = slots;
		feeding.haySlot = haySlot;
		feeding.waterBottlePoint = Kit.Point("WaterBottlePoint", root, new Vector3(-4.5f, -0.5f, 2));
		change.handStuffParent = handStuff;
		change.bottleSparks = Kit.Sparks(root, "BottleSparks");
		change.haySparks = Kit.Sparks(root, "HaySparks");
		clean.package = package;
		clean.wasteParent = Kit.Point("Waste", clean.transform, Vector3.zero);
		Stuff<FeedRabbitsWaste>("Waste1", clean.wasteParent, new Vector3(-5, -0.3f, -1), StuffType.Package, true);
		Stuff<FeedRabbitsWaste>("Waste2", clean.wasteParent, new Vector3(5, -0.3f, -1), StuffType.Package, true);
	}

	static Vector3 Middle(string name) { return GameObject.Find(name).collider.bounds.center; }

	static bool ButtonShown() { return UnityObjectHelper.FindObjectByType<CompleteButton>().transform.Find("Button").localScale.x > 0.9f; }

	// Two carrots to the rabbits (one dropped on a rabbit that is still eating falls to the floor), then
	// one of the changes; the complete button shows only then, and ends the game.
	[Theory]
	[InlineData(Route.Bottle)]
	[InlineData(Route.Hay)]
	[InlineData(Route.Waste)]
	public void FeedAllThenChangeTheBottleOrTheHayOrCleanTheWaste_TheCompleteButtonEndsTheGame(Route route)
	{
		Kit.NewWorld();
		Kit.Play(MinigameType.Minigame15FeedRabbits, AnimalType.Pig, Scene);
		Host.Run(1);
		FeedRabbitsFeedingRabbits feeding = UnityObjectHelper.FindObjectByType<FeedRabbitsFeedingRabbits>();
		FeedRabbitsFood[] carrots = feeding.foodParent.GetComponentsInChildren<FeedRabbitsFood>();
		Kit.Drag(carrots[0].gameObject, Middle("RabbitA"));
		Kit.Drag(carrots[1].gameObject, Middle("RabbitA"));
		Host.Run(1);
		Assert.False(feeding.AllFoodFeed());
		Kit.Drag(carrots[1].gameObject, Middle("RabbitB"));
		Assert.True(feeding.AllFoodFeed());
		Host.Run(4);
		Assert.False(ButtonShown());

		FeedRabbitsChangeStuff change = feeding.changeStuff;
		if (route == Route.Bottle)
		{
			Kit.Drag(Middle("RabbitA"), BottleSlotAt);   // the bottle is empty: the hand brings a new one
			Host.Run(1);
			GameObject bottle = GameObject.Find("NewBottle");
			Assert.Same(bottle, feeding.animalHand.GetHandInObject());
			Kit.Drag(bottle, new Vector3(0, 2, -2));   // dropped off the slot: nothing changes
			Host.Run(1);
			Assert.False(change.BottleChanged);
			Kit.Drag(bottle, BottleSlotAt);
			Host.Run(1);
			Assert.True(change.BottleChanged);
			Assert.Equal(BottleSlotAt, bottle.transform.position);
		}
		else if (route == Route.Hay)
		{
			Kit.Drag(Middle("RabbitB"), HaySlotAt);   // the hay is old: the hand brings a new one
			Host.Run(1);
			Kit.Drag(GameObject.Find("NewHay"), HaySlotAt);
			Host.Run(1);
			Assert.True(change.HayChanged);
			Assert.Equal(HaySlotAt, GameObject.Find("NewHay").transform.position);
		}
		else
		{
			GameObject waste = GameObject.Find("Waste1");
			Vector3 start = waste.transform.position;
			Kit.Drag(waste, new Vector3(-2, 2, -1));   // not into the package: it goes back
			Host.Run(1);
			Assert.Equal(start, waste.transform.position);
			Kit.Drag(waste, HandAt);
			Host.Run(1);
			Kit.Drag(GameObject.Find("Waste2"), HandAt);
			Assert.True(UnityObjectHelper.FindObjectByType<FeedRabbitsCleanWaste>().AllWasteCleaned());
		}
		Host.Run(1);
		Assert.True(ButtonShown());
		Kit.TapButton<CompleteButton>();
		Kit.AssertCompleted(MinigameType.Minigame15FeedRabbits);
	}
}
