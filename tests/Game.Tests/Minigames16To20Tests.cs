/*
 * Tests for minigames 16 to 20, run in the xUnit "Host" collection so they do not run in parallel
 * with other tests that drive the same host. Each fact calls Kit.Play with its minigame, its
 * animal and a scene builder. The builder creates the objects that the minigame's scripts look up
 * by name or type, at fixed positions. The test then sends touches through Kit.Drag, Tap and Hold,
 * or through Host touches, and advances time with Host.Run. It checks positions, animations and
 * counts part way through, and ends with Kit.AssertCompleted.
 */
using System;
using UnityEngine;
using Xunit;

// Minigames 16-20: unload the dishwasher, tidy the room, recycle, bath, set the clock. Each scene holds
// the objects its scripts look up, seen by an orthographic camera on -z; the player plays it to the end.
[Collection("Host")]
public class Minigames16To20Tests
{
	/// <summary>
	/// xUnit makes a new instance for every fact, so each test starts from Kit.NewWorld before it
	/// adds clips or plays its minigame.
	/// </summary>
	public Minigames16To20Tests()
	{
		Kit.NewWorld();
	}

	// ---- 16: the dishwasher holds a plate and a cup; each has its place on a shelf that slides in.
	static void Dishwasher()
	{
		Game16Step1 game = Kit.FirstStep<Game16Step1>();
		Transform step = game.transform;
		game.areaSparks = Kit.Sparks(step);
		// The point the camera moves to after the door opens; z -10 keeps the camera in front of
		// every object here.
		game.cameraTraslatePosition = Kit.Point("CameraPoint", step, new Vector3(0, 1, -10));

		GameObject machineObject = Kit.Box("Dishwasher", null, new Vector3(0, -2, 1), new Vector3(4, 2, 1));
		machineObject.AddComponent<UnityInputDetectorBehaviour>();
		Animation door = machineObject.AddComponent<Animation>();
		// Both door clips last 1 s, well within the 4 s the test waits after the tap.
		door.AddClip(Kit.Clip("open", 1), "open");
		door.AddClip(Kit.Clip("close", 1), "close");
		UnloadWashingMachine machine = machineObject.AddComponent<UnloadWashingMachine>();
		machine.beepSound = Kit.Sound("Beep", machine.transform);
		machine.pullSound = Kit.Sound("Pull", machine.transform);
		machine.closeDoorSound = Kit.Sound("Close", machine.transform);
		machine.untensilParentTransform = Kit.Point("Rack", machine.transform, new Vector3(0, -2, 0));
		// The plate and the cup are parented here at y -2, the same height as the Rack point.
		machine.untensils = Kit.Point("Utensils", null, new Vector3(0, -2, 0));

		UnloadSteam steam = Kit.Box("Steam", null, new Vector3(0, 0, 3), Vector3.one).AddComponent<UnloadSteam>();
		// The steam dies after 2 s, so it is gone within the test's Host.Run(4).
		steam.dyingTime = 2;
		steam.steamParticle1 = Kit.Add<ParticleSystem>("Steam1", steam.transform);
		steam.steamParticle2 = Kit.Add<ParticleSystem>("Steam2", steam.transform);
		steam.steamParticle2.gameObject.AddComponent<ParticleSystemRenderer>();

		Transform plane = Kit.Point("DragPlane", null, Vector3.zero);
		foreach (string item in new[] { "Plate", "Cup" })
		{
			// The plate takes x = -1 and the cup x = 1. This puts the plate shelf at x -3 and the
			// cup shelf at x 3, and the plate at (-1, -2, 0) and the cup at (1, -2, 0). The test
			// expects the cup back at that start after a wrong drop.
			float x = item == "Plate" ? -1 : 1;
			// Each shelf starts at y 8, above the view, and its UnloadMoveInObject moves it
			// between the Out point there and the In point at y 3.
			UnloadContainer shelf = Kit.Add<UnloadContainer>(item + "Shelf", step, new Vector3(x * 3, 8, 0.5f));
			// One item fills a shelf, so the game ends when the plate and the cup are both placed.
			shelf.totalItemCount = 1;
			UnloadMoveInObject moveIn = shelf.gameObject.AddComponent<UnloadMoveInObject>();
			moveIn.originPosition = Kit.Point("Out", step, shelf.transform.position);
			moveIn.moveInPosition = Kit.Point("In", step, new Vector3(x * 3, 3, 0.5f));
			// The place is a child of the shelf, so it travels in with it. The test reads its
			// position only after the shelves have arrived.
			Transform place = Kit.Box(item + "Place", shelf.transform, shelf.transform.position, new Vector3(1.5f, 1, 0.2f)).transform;

			GameObject utensil = Kit.Box(item, machine.untensils, new Vector3(x, -2, 0), new Vector3(0.6f, 0.6f, 0.6f));
			utensil.AddComponent<UnityInputDetectorBehaviour>();
			UnloadUtensilDrag drag = utensil.AddComponent<UnloadUtensilDrag>();
			// The chained assignment gives both fields the same place Transform.
			drag.targetTransform = drag.targetCollider = place;
			drag.dragPlaneCentre = plane;
			drag.pickupSound = Kit.Sound("Pickup", utensil.transform);
			drag.placeSound = Kit.Sound("Place", utensil.transform);
		}
		// Only the plate carries UnloadPlate; the cup has the drag alone.
		GameObject.Find("Plate").AddComponent<UnloadPlate>();
	}

	[Fact]
	public void Minigame16UnloadDishwasher_OpenWaitForTheSteamAndPutEachItemInItsPlace()
	{
		Kit.Play(MinigameType.Minigame16UnloadDishwasher, AnimalType.Raccoon, Dishwasher);
		Kit.Tap(GameObject.Find("Dishwasher"));
		Host.Run(4);   // the door opens, the camera moves up and the shelves slide in; the steam goes
		GameObject plate = GameObject.Find("Plate"), cup = GameObject.Find("Cup");
		Vector3 platePlace = GameObject.Find("PlatePlace").transform.position, cupPlace = GameObject.Find("CupPlace").transform.position;

		// The cup is dropped on the plate's place. The test then expects it back at its start, (1,
		// -2, 0).
		Kit.Drag(cup, platePlace);   // the wrong place: the cup goes back into the machine
		Host.Run(1.5f);
		Assert.Equal(new Vector3(1, -2, 0), cup.transform.position);
		Kit.Drag(plate, platePlace);
		Host.Run(1);
		// The plate is dropped again on a place it already holds; the test still expects the game
		// to complete afterwards.
		Kit.Drag(plate, platePlace);   // the placed plate dropped on its place again
		Host.Run(1);
		Kit.Drag(cup, cupPlace);
		Kit.AssertCompleted(MinigameType.Minigame16UnloadDishwasher);
	}

	// ---- 17: a book for the shelf and a teddy for the toy box lie on the floor; the animal watches.
	static void Room()
	{
		Transform step = Kit.FirstStep<Game17Step1>().transform;
		Kit.Sparks(step);
		Kit.Add<CleanupAnimalPoint>("CleanupAnimalPoint", step, new Vector3(0, -3, 4));
		Kit.Sound("PickUpItemSound");
		Kit.Sound("PlaceItemSound");
		// The book's Shelf storage sits at (-4, 2, 2) and the teddy's Toybox storage at (4, 2, 2).
		// The test drops items at these x and y, with z 0.
		Item("Book", CleanupItemType.Shelf, new Vector3(-2, -2, 0), new Vector3(-4, 2, 2));
		Item("Teddy", CleanupItemType.Toybox, new Vector3(2, -2, 0), new Vector3(4, 2, 2));
	}

	// The item (collider, drag, sprite, TouchPoint) and the storage of its type.
	static void Item(string name, CleanupItemType type, Vector3 at, Vector3 storageAt)
	{
		// The storage is named after its type, for example "ShelfStorage". Its 2.5 by 2 box covers
		// the drop point at its centre.
		Transform storage = Kit.Box(type + "Storage", null, storageAt, new Vector3(2.5f, 2, 1)).transform;
		storage.gameObject.AddComponent<CleanupStorage>().storageType = type;
		GameObject body = Kit.Box(name, null, at, new Vector3(1, 1, 0.2f));
		CleanupRoomItem item = body.AddComponent<CleanupRoomItem>();
		item.itemType = type;
		// Target lies 0.6 in front of the storage, and Via lies 2 units above Target, both as
		// children of the storage.
		item.targetPos = Kit.Point("Target", storage, storageAt + new Vector3(0, 0, -0.6f));
		item.viaPos = Kit.Point("Via", storage, storageAt + new Vector3(0, 2, -0.6f));
		body.AddComponent<Drag>();
		Kit.Add<tk2dAnimatedSprite>("Sprite", body.transform, at);
		// Touches are picked up by this sphere on the TouchPoint child, not by the item's own box.
		Kit.Add<SphereCollider>("TouchPoint", body.transform, at).gameObject.AddComponent<UnityInputDetectorBehaviour>();
	}

	[Fact]
	public void Minigame17TidyRoom_DragEachItemToTheStorageOfItsType()
	{
		// These own clips must exist before Kit.Play; the test checks ShakeHead after a wrong drop
		// and HappyOnce at the end.
		foreach (string clip in new[] { "Idle", "WorryingIdle", "HappyOnce", "ShakeHead" })
			Kit.AnimalOwnClips.Add(Kit.Clip(clip, 1));
		Kit.Play(MinigameType.Minigame17TidyRoom, AnimalType.Raccoon, Room);
		HouseAnimal animal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
		GameObject book = GameObject.Find("Book");

		// The book is dropped on the Toybox storage at (4, 2). The test expects it back at (-2,
		// -2, 0) and the animal shaking its head.
		Kit.Drag(book, new Vector3(4, 2, 0));   // the toy box: the book goes back, the animal shakes its head
		Host.Run(0.5f);
		Assert.True(animal.IsPlayingAnimation("ShakeHead"));
		Assert.Equal(new Vector3(-2, -2, 0), book.transform.position);
		Kit.Drag(book, new Vector3(-4, 2, 0));
		Kit.Drag(GameObject.Find("Teddy"), new Vector3(4, 2, 0));
		Host.Run(0.1f);
		Assert.True(animal.IsPlayingAnimation("HappyOnce"));
		Kit.AssertCompleted(MinigameType.Minigame17TidyRoom);
	}

	// ---- 18: a bottle and a newspaper on the floor, the glass and paper bins roll in behind them.
	static void Recycling()
	{
		Transform step = Kit.FirstStep<Game18Step1>().transform;
		Kit.Sparks(step);
		Kit.Add<RecycleTrashManager>("RecycleTrashManager", step);
		foreach (string sound in new[] { "RollInSound", "PlacedFoodSound", "PlacedGlassSound", "PlacedPaperSound", "PlacedPlasticSound", "PickupSound" })
			Kit.Sound(sound);
		foreach (string sound in new[] { "OpenBinSound", "CloseBinSound" })
			Kit.Sound(sound).clip = new AudioClip(sound, 1);
		// The floor at y -4 lies under the trash, which starts at y -2.5.
		Kit.Box("Floor", null, new Vector3(0, -4, 0), new Vector3(20, 1, 4));

		Animation roll = Kit.Add<Animation>("Bins", null);
		// The 2 s roll-in clip toggles the roll sound at 0 s and 2 s and fires OpenBin at 1.5 s.
		// The test waits 3 s before the first drag.
		roll.clip = Kit.Clip("RollIn", 2, 0, "ToggleRollInSound", 1.5f, "OpenBin", 2, "ToggleRollInSound");
		roll.gameObject.AddComponent<RecycleTrashBinManager>();
		foreach (RecycleTrashCategory category in new[] { RecycleTrashCategory.Glass, RecycleTrashCategory.Paper })
		{
			// The glass bin is placed at x -3 and the paper bin at x 3. The trash starts at x /
			// 2.5, that is -1.2 and 1.2, at y -2.5.
			float x = category == RecycleTrashCategory.Glass ? -3 : 3;
			GameObject bin = Kit.Box(category + "Bin", roll.transform, new Vector3(x, 1, 2), new Vector3(2, 3, 2));
			bin.AddComponent<RecycleTrashBinScript>().category = category;
			Animation lid = bin.AddComponent<Animation>();
			lid.AddClip(Kit.Clip("BinOpen", 0.3f), "BinOpen");
			lid.AddClip(Kit.Clip("BinClose", 0.3f), "BinClose");
			// The bin box spans y -0.5 to 2.5; TopPoint is at y 3, above it, and BottomPoint is at
			// y 0, inside it.
			Kit.Point("TopPoint", bin.transform, new Vector3(x, 3, 2));
			Kit.Point("BottomPoint", bin.transform, new Vector3(x, 0, 2));

			GameObject trash = Kit.Box(category + "Trash", null, new Vector3(x / 2.5f, -2.5f, 0), new Vector3(0.6f, 0.6f, 0.6f));
			trash.AddComponent<Rigidbody>().isKinematic = true;
			trash.AddComponent<SGEngine.PhysicVelocityDrag>();
			trash.AddComponent<RecycleTrashScript>().category = category;
		}
	}

	[Fact]
	public void Minigame18Recycle_DragEachPieceOfTrashIntoTheBinOfItsCategory()
	{
		Kit.Play(MinigameType.Minigame18Recycle, AnimalType.Raccoon, Recycling);
		Host.Run(3);   // the bins have rolled in, opened and closed
		GameObject bottle = GameObject.Find("GlassTrash");
		AudioSource open = GameObject.Find("OpenBinSound").audio, close = GameObject.Find("CloseBinSound").audio;

		// The bottle is dropped on the paper bin. The test expects the open-bin sound to play, the
		// close sound not to play, and the bottle to end up outside any bin.
		Kit.Drag(bottle, new Vector3(3, 1, 0));   // the paper bin: the bottle opens the glass bin and falls back to the floor
		Assert.True(open.isPlaying);
		Assert.False(close.isPlaying);
		Host.Run(1);
		Assert.False(bottle.GetComponent<RecycleTrashScript>().InBin());
		Kit.Drag(bottle, new Vector3(-3, 1, 0));
		Kit.Drag(GameObject.Find("PaperTrash"), new Vector3(3, 1, 0));
		Host.Run(1.5f);
		Assert.True(bottle.GetComponent<RecycleTrashScript>().InBin());
		Kit.AssertCompleted(MinigameType.Minigame18Recycle);
	}

	// ---- 19: the animal sits in the bath with four bubble spots; the soap beside it, the shower above.
	static void Bath()
	{
		// The camera sits at y -1 with an orthographic size of 3, so the view spans y -4 to 2,
		// around the bath at y -2.
		Camera camera = Kit.MainCamera(new Vector3(0, -1, -10));
		camera.name = "Step1Camera";
		camera.orthographicSize = 3;
		Game19Step1 game = Kit.Step<Game19Step1>("Step1", camera);
		Kit.Sparks(game.transform);
		Kit.Add<BathAnimalPoint>("BathAnimalPoint", game.transform, new Vector3(0, -2, 3));
		foreach (string sound in new[] { "ShowerSound", "SlideInSound", "SlideOutSound", "SoapingSound" })
			Kit.Sound(sound);
		Kit.Add<ParticleSystem>("Flying", Kit.Point("Bubbles", null, Vector3.zero));
		Kit.Point("ShowerPosition", null, new Vector3(1, 1.5f, 2));

		// The raccoon's bubble layout, a prefab kept under an inactive holder.
		BathCommonBubbleScript layout = Kit.Add<BathCommonBubbleScript>("RaccoonBubbles", Kit.Prefabs());
		layout.animalType = AnimalType.Raccoon;
		// There are four bubble triggers, 0.4 apart between x -0.6 and 0.6 at y -2. The test
		// expects all four to be uncleared after the soaping.
		foreach (float x in new[] { -0.6f, -0.2f, 0.2f, 0.6f })
		{
			SphereCollider bubble = Kit.Add<SphereCollider>("Bubble", layout.transform, new Vector3(x, -2, 2));
			bubble.radius = 0.1f;
			bubble.isTrigger = true;
			bubble.gameObject.AddComponent<BathBubbleScript>();
			Kit.Add<tk2dSprite>("Sprite", bubble.transform, bubble.transform.position);
		}
		// The layout is marked AnimalType.Raccoon, the animal the test plays with.
		game.BubblePrefabs.Add(layout);

		// The soap starts at x -1.5. The test drags it to x 1.2, a stroke that passes over every
		// bubble's x.
		GameObject soap = Kit.Add<Rigidbody>("Soap", null, new Vector3(-1.5f, -2, 2)).gameObject;
		soap.rigidbody.isKinematic = true;
		soap.AddComponent<PhysicDrag>();
		soap.AddComponent<BathSoapScript>();
		Kit.Box("TouchPoint", soap.transform, soap.transform.position, new Vector3(0.4f, 0.4f, 0.4f)).AddComponent<UnityInputDetectorBehaviour>();

		GameObject showerObject = Kit.Box("Shower", null, new Vector3(1, 3, 2), new Vector3(0.4f, 0.4f, 0.4f));
		showerObject.AddComponent<Drag>();
		BathShowerScript shower = showerObject.AddComponent<BathShowerScript>();
		Kit.Add<ParticleSystem>("Spray", shower.transform);
		// The duck collider is a trigger far down to the left, at (-3, -3, 2).
		shower.duckCollider = Kit.Add<CapsuleCollider>("DuckCollider", null, new Vector3(-3, -3, 2));
		shower.duckCollider.isTrigger = true;
		// The water is a 4.4-unit tall trigger under the shower, a child of the shower, so it
		// follows the shower as the shower is dragged.
		GameObject water = Kit.Box("Water", shower.transform, new Vector3(1, 0.4f, 2), new Vector3(0.4f, 4.4f, 1));
		water.collider.isTrigger = true;
		water.AddComponent<Rigidbody>().isKinematic = true;
		water.AddComponent<BathShowerWaterScript>();
	}

	[Fact]
	public void Minigame19Bath_SoapTheAnimalShowerItCleanAndPressComplete()
	{
		foreach (string clip in new[] { "sit_down", "sitdown_idle", "sitdown_happy", "shower" })
			Kit.AnimalClips.Add(Kit.Clip(clip, 1));
		Kit.Play(MinigameType.Minigame19Bath, AnimalType.Raccoon, Bath);
		Game19Step1 game = UnityObjectHelper.FindObjectByType<Game19Step1>();
		HouseAnimal animal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
		Kit.Drag(GameObject.Find("Soap"), new Vector3(1.2f, -2, 2));
		Assert.Equal(4, game.notClearedBubbles.Count);
		Host.Run(2);   // the shower slides in

		Vector3 showerAt = new Vector3(1, 1.5f, 2);
		// The shower is held without lifting the finger; the touch is released separately below.
		Kit.Hold(showerAt, new Vector3(1, 2.5f, 2));   // beside the animal: it sits on, nothing is rinsed
		Assert.True(animal.IsPlayingAnimation("sitdown_idle"));
		Assert.Equal(4, game.notClearedBubbles.Count);
		Host.TouchUp(Kit.Screen(new Vector3(1, 2.5f, 2)));
		Host.Run(1);
		Kit.Hold(showerAt, new Vector3(-0.8f, 1.5f, 2));
		Assert.True(animal.IsPlayingAnimation("sitdown_happy"));
		Assert.Empty(game.notClearedBubbles);
		Host.TouchUp(Kit.Screen(new Vector3(-0.8f, 1.5f, 2)));
		Host.Run(1);
		Kit.TapButton<CompleteButton>();
		Kit.AssertCompleted(MinigameType.Minigame19Bath);
	}

	// ---- 20: the animal sleeps beside the alarm clock; its hour hand points at the 6, 7 or 8.
	static readonly Vector3 ClockAt = new Vector3(2, 0, 1);

	static Vector3 Hour(int hour)
	{
		// The angle is measured clockwise from 12 o'clock at 30 degrees an hour, on a radius of 2
		// around ClockAt. Hour 6 gives 180 degrees, sin 0 and cos -1, so the point is (2, -2, 1).
		// Hour 7 gives about (1, -1.73, 1).
		float angle = hour * 30 * Mathf.Deg2Rad;
		return ClockAt + 2 * new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0);
	}

	static void Clock()
	{
		Transform step = Kit.FirstStep<Game20Step1>().transform;
		Kit.Add<SetClockAnimalPoint>("SetClockAnimalPoint", null, new Vector3(-4, -2, 3)).type = AnimalType.Raccoon;
		// The cover collider starts disabled.
		BoxCollider cover = Kit.Box("CoverStop", null, new Vector3(-4, 0, 1), Vector3.one).GetComponent<BoxCollider>();
		cover.enabled = false;
		cover.gameObject.AddComponent<SetClockAnimalCoverStop>().type = AnimalType.Raccoon;
		Kit.Sound("MoveHourPointerSound");
		// This collider sits 2 units in front of the clock. The test expects it to be enabled once
		// the right hour is set.
		Kit.Box("FrontCollider", null, ClockAt - new Vector3(0, 0, 2), new Vector3(5, 5, 0.1f));

		Transform clock = Kit.Point("AlarmClock", null, ClockAt);
		Kit.Sparks(clock);
		Kit.Box("Face", clock, ClockAt, new Vector3(5, 5, 1)).AddComponent<SetClockAlarmClockCollider>();
		GameObject pointer = Kit.Box("HourPointer", step, ClockAt, new Vector3(0.2f, 0.2f, 0.2f));
		pointer.AddComponent<UnityInputDetectorBehaviour>();
		pointer.AddComponent<SetClockHourPointer>();
		string[] names = { "SixPoint", "SevenPoint", "EightPoint" };
		for (int hour = 6; hour <= 8; hour++)
		{
			Kit.Point(names[hour - 6], clock, Hour(hour));
			// Each number box sits on the same point as its SixPoint, SevenPoint or EightPoint
			// marker.
			Kit.Box("Number" + hour, clock, Hour(hour), new Vector3(0.5f, 0.5f, 0.5f)).AddComponent<SetClockNumberColliders>().number = hour;
		}

		SetClockThinkingBubbles bubbles = Kit.Add<SetClockThinkingBubbles>("ThinkingBubbles", step, new Vector3(-2, 3, 0));
		bubbles.gameObject.AddComponent<Animation>().AddClip(Kit.Clip("SpawnThinkingClouds", 1), "SpawnThinkingClouds");
		// One cloud is made for each value of CloudsType, named after that value.
		foreach (SetClockCloudsBehaviour.CloudsType type in Enum.GetValues(typeof(SetClockCloudsBehaviour.CloudsType)))
		{
			SetClockCloudsBehaviour cloud = Kit.Add<SetClockCloudsBehaviour>(type.ToString(), bubbles.transform);
			cloud.type = type;
			cloud.gameObject.AddComponent<tk2dSprite>();
		}
		Transform prefabs = Kit.Prefabs();
		for (int hour = 6; hour <= 8; hour++)
		{
			// There is one number prefab per hour from 6 to 8 in bubbles.numbers, so the
			// targetNumber read by the test is one of these.
			SetClockNumbersBehaviour number = Kit.Add<SetClockNumbersBehaviour>("Number" + hour, prefabs);
			number.number = hour;
			bubbles.numbers.Add(number.gameObject);
		}
	}

	[Fact]
	public void Minigame20SetClock_TurnTheHourHandToTheNumberInTheThoughtBubble()
	{
		foreach (string clip in new[] { "Sleep_idle", "Sleep" })
			Kit.AnimalClips.Add(Kit.Clip(clip, 1));
		Kit.Play(MinigameType.Minigame20SetClock, AnimalType.Raccoon, Clock);
		Host.Run(1);
		HouseAnimal animal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
		int target = UnityObjectHelper.FindObjectByType<SetClockThinkingBubbles>().targetNumber;
		// Every drag starts 0.5 above the clock centre.
		Vector3 grip = ClockAt + new Vector3(0, 0.5f, 0);

		// The wrong hour is 8 when the target is 6, and 6 otherwise. It is always one of 6 to 8
		// and never the target.
		Kit.Drag(grip, Hour(target == 6 ? 8 : 6));   // the wrong hour: the hand is not taken, the animal sleeps on
		Assert.False(animal.IsPlayingAnimation("Sleep"));
		Kit.Drag(grip, Hour(target));
		Assert.True(animal.IsPlayingAnimation("Sleep"));
		Assert.True(GameObject.Find("FrontCollider").collider.enabled);
		Kit.AssertCompleted(MinigameType.Minigame20SetClock);
	}
}
