using UnityEngine;
using Xunit;

// Minigame 7 (laundry: sort, wash twice, hang) and 8 (load the dishwasher), played from their scenes
// seen by an orthographic camera on -z; and the find-the-clothes pieces that scenes can carry.
[Collection("Host")]
public class Minigames7And8Tests
{
	static readonly Vector3 WhiteBasket = new Vector3(-3, -1, 0), ColoredBasket = new Vector3(3, -1, 0);
	static readonly Vector3 Machine = new Vector3(0, 1.5f, 0), DrawerOut = new Vector3(-3, 3.5f, 0);
	static readonly Vector3 Clip1 = new Vector3(-1, 3, 0), DoubleClip = new Vector3(0, 3, 0), Clip2 = new Vector3(1, 3, 0);

	public Minigames7And8Tests()
	{
		Kit.NewWorld();
		foreach (string clip in new[] { "Idle", "WorryingIdle", "GentleSmile", "ShakeHead", "HappyOnce" }) Kit.AnimalClips.Add(Kit.Clip(clip, 1));
	}

	// A box with a Drag (and its detector); T is the info the game reads from it.
	static T Draggable<T>(string name, Transform parent, Vector3 at, Vector3 size) where T : Component
	{
		GameObject body = Kit.Box(name, parent, at, size);
		body.AddComponent<Drag>();
		return body.AddComponent<T>();
	}

	static LaundryClothInfo Cloth(string name, Transform parent, Vector3 at, ClothType type, bool single = false)
	{
		LaundryClothInfo info = Draggable<LaundryClothInfo>(name, parent, at, new Vector3(0.8f, 0.8f, 0.3f));
		info.type = type;
		info.isSingle = single;
		return info;
	}

	// A pile: the root of the clothes that go together, with its own drag, collider and info.
	static LaundryClothInfo Pile(string name, Transform parent, Vector3 at, ClothType type)
	{
		LaundryClothInfo pile = Cloth(name, parent, at, type);
		((BoxCollider)pile.collider).size = new Vector3(1.5f, 1, 0.5f);
		return pile;
	}

	// ---- 7: two clothes lie by the machine; the basket brings the two pile slots; the line comes in step 3.
	static void Laundry()
	{
		Camera camera = Kit.MainCamera(new Vector3(0, 0, -20));
		Kit.Box("Floor", null, new Vector3(0, -4, 0), new Vector3(14, 1, 4));

		Game7Step1 step1 = Kit.Step<Game7Step1>("Step1", camera);
		LaundryAnimalPopOut popOut = step1.animalPopingOut = Kit.Add<LaundryAnimalPopOut>("AnimalPopOut", null, new Vector3(-5.5f, 1.5f, 0));
		popOut.shadow = Kit.Point("Shadow", popOut.transform, popOut.transform.position);
		popOut.clothDropAudioSource = Kit.Sound("ClothDrop", popOut.transform);
		LaundrySortingClothes sorting = step1.sortingClothes = Kit.Add<LaundrySortingClothes>("Sorting", step1.transform);
		sorting.whiteClothesParent = popOut.whiteClothesParent = Kit.Point("WhiteClothes", step1.transform, Vector3.zero).gameObject;
		sorting.colorClothesParent = popOut.coloredClothesParent = Kit.Point("ColoredClothes", step1.transform, Vector3.zero).gameObject;
		Cloth("Towel", sorting.whiteClothesParent.transform, new Vector3(-1, -2.5f, 0), ClothType.White).gameObject.AddComponent<Rigidbody>();
		Cloth("RedSock", sorting.colorClothesParent.transform, new Vector3(1, -2.5f, 0), ClothType.Colored).gameObject.AddComponent<Rigidbody>();
		sorting.pickUpAudioSource = Kit.Sound("PickUp", sorting.transform);
		sorting.clothInAudioSource = Kit.Sound("ClothIn", sorting.transform);
		// The basket comes up from below; each half holds the slot that the sorted clothes pile up in.
		step1.basket = Kit.Add<LaundryBasket>("Basket", step1.transform, new Vector3(0, -10, 0));
		Vector3 below = step1.basket.transform.position, basketSize = new Vector3(2, 1.5f, 1);
		sorting.whiteBasketParent = Kit.Box("WhiteBasket", step1.basket.transform, below + WhiteBasket + Vector3.forward, basketSize);
		sorting.colorBasketParent = Kit.Box("ColoredBasket", step1.basket.transform, below + ColoredBasket + Vector3.forward, basketSize);
		sorting.whiteBasketSlot = Pile("WhitePile", sorting.whiteBasketParent.transform, below + WhiteBasket, ClothType.White).transform;
		sorting.colorBasketSlot = Pile("ColoredPile", sorting.colorBasketParent.transform, below + ColoredBasket, ClothType.Colored).transform;
		sorting.whiteBasketSlot.collider.enabled = sorting.colorBasketSlot.collider.enabled = false;

		Game7Step2 step2 = Kit.Step<Game7Step2>("Step2", camera);
		step2.animalParent = popOut.transform;
		LaundryDraggingClothes piles = step2.draggingClothes = Kit.Add<LaundryDraggingClothes>("Piles", step2.transform);
		piles.step1WhiteClothes = sorting.whiteBasketSlot;
		piles.step1ColorClothes = sorting.colorBasketSlot;
		piles.whiteBasketSlot = Kit.Point("WhiteSpot", step2.transform, WhiteBasket);
		piles.coloredBasketSlot = Kit.Point("ColoredSpot", step2.transform, ColoredBasket);
		piles.whiteBasketColllider = Kit.Box("WhiteBasketTop", step2.transform, WhiteBasket + Vector3.forward, basketSize).GetComponent<BoxCollider>();
		piles.coloredBasketCollider = Kit.Box("ColoredBasketTop", step2.transform, ColoredBasket + Vector3.forward, basketSize).GetComponent<BoxCollider>();
		piles.dirtyClothInAudioSource = Kit.Sound("DirtyIn", piles.transform);
		piles.pickUpAudioSource = Kit.Sound("PickUp", piles.transform);
		piles.wetClothInAudioSource = Kit.Sound("WetIn", piles.transform);
		LaundryWashingMachine machine = step2.washingMachine =
			Kit.Box("WashingMachine", step2.transform, Machine + 2 * Vector3.forward, new Vector3(2.5f, 2.5f, 1)).AddComponent<LaundryWashingMachine>();
		machine.washingAudioSource = Kit.Sound("Washing", machine.transform);
		piles.washingMachineCollider = machine.GetComponent<BoxCollider>();
		piles.washingMachineSlot = Kit.Point("MachineSlot", machine.transform, Machine);
		// The clean piles wait out of sight in the machine's slot until their wash ends.
		foreach (ClothType type in new[] { ClothType.CleanWhite, ClothType.CleanColored })
		{
			LaundryClothInfo clean = Pile(type.ToString(), piles.washingMachineSlot, Machine + 20 * Vector3.up, type);
			Kit.Add<ParticleSystem>("Bubbles", clean.transform);
			if (type == ClothType.CleanWhite) step2.cleanWhiteClothesParent = piles.cleanWhiteClothesParent = clean.gameObject;
			else step2.cleanColoredClothesParent = piles.cleanColoredClothedParent = clean.gameObject;
		}
		LaundryWashingMachineDoor door = step2.washingMachineDoor = Kit.Add<LaundryWashingMachineDoor>("Door", machine.transform, Machine);
		door.doorBar = Kit.Point("DoorBar", door.transform, Machine);
		door.targetRotation = Kit.Point("DoorOpen", door.transform, Machine);
		door.targetRotation.localRotation = Quaternion.Euler(0, 120, 0);
		Kit.Sound("DoorSound", door.transform);
		LaundryWashingMachinePowerButton power = step2.powerButton =
			Kit.Box("PowerButton", machine.transform, new Vector3(1.5f, 3.5f, -0.5f), 0.5f * Vector3.one).AddComponent<LaundryWashingMachinePowerButton>();
		power.gameObject.AddComponent<UnityInputDetectorBehaviour>();
		power.flash = Kit.Point("Flash", power.transform, power.transform.position).gameObject;
		power.flashInterval = 0.3f;
		Kit.Sound("Beep", power.transform);

		LaundryDraggingPowder powder = step2.draggingPowder = Kit.Add<LaundryDraggingPowder>("Powder", step2.transform);
		powder.pickUpAudioSource = Kit.Sound("PickUp", powder.transform);
		powder.wrongPickAudioSource = Kit.Sound("WrongPick", powder.transform);
		powder.drawer = Kit.Box("Drawer", step2.transform, DrawerOut + Vector3.right, new Vector3(1, 0.5f, 0.5f)).GetComponent<BoxCollider>();
		powder.drawerMovingFrom = Kit.Point("DrawerIn", step2.transform, DrawerOut + Vector3.right);
		powder.drawerMovingTo = Kit.Point("DrawerOut", step2.transform, DrawerOut);
		powder.whitePowderInBox = Kit.Point("WhitePowderIn", powder.drawer.transform, DrawerOut).gameObject;
		powder.colorPowderInBox = Kit.Point("ColoredPowderIn", powder.drawer.transform, DrawerOut).gameObject;
		// The boxes drop from above onto the shelf.
		powder.powderParent = Kit.Point("PowderBoxes", step2.transform, new Vector3(4.5f, 8, 0)).gameObject;
		powder.powderTargetPosition = Kit.Point("Shelf", step2.transform, new Vector3(4.5f, 2.5f, 0));
		Vector3 boxSize = new Vector3(0.8f, 1, 0.5f);
		Draggable<LaundryPowderInfo>("WhitePowder", powder.powderParent.transform, new Vector3(3.8f, 8, 0), boxSize).type = LaundryPowderType.White;
		Draggable<LaundryPowderInfo>("ColoredPowder", powder.powderParent.transform, new Vector3(5.2f, 8, 0), boxSize).type = LaundryPowderType.Colored;
		powder.powderBoxPouringPos = Kit.Point("PouringPlace", step2.transform, DrawerOut + Vector3.up);
		powder.powderBoxRotateAngle = 60;
		powder.WhitePouringAnimation = Pouring("WhitePouring", powder.transform);
		powder.WhitePouringLoopAnimation = Pouring("WhitePouringLoop", powder.transform);
		powder.ColorPouringAnimation = Pouring("ColoredPouring", powder.transform);
		powder.ColorPouringLoopAnimation = Pouring("ColoredPouringLoop", powder.transform);

		Game7Step3 step3 = Kit.Step<Game7Step3>("Step3", camera);
		step3.animalParent = popOut.transform;
		step3.areaSparks = Kit.Sparks(step3.transform);
		// The line drops in from above; its second part waits on the left until the first is full.
		LaundryClothesLine line = step3.line = Kit.Add<LaundryClothesLine>("Line", step3.transform, new Vector3(0, 10, 0));
		line.ropeOringinalPos = Kit.Point("RopePlace", step3.transform, Vector3.zero);
		line.ropeMovingAudioSource = Kit.Sound("RopeMoving", line.transform);
		line.movingRightDistance = 10;
		LinePart(line.transform, LaundryLinePartType.Part1, 0);
		LinePart(line.transform, LaundryLinePartType.Part2, -10);
		LaundryHangingClothes hanging = step3.hangingClothes = Kit.Add<LaundryHangingClothes>("Hanging", step3.transform);
		hanging.line = line;
		hanging.whiteClothesParent = line.whiteClothesParent = Kit.Point("CleanWhiteClothes", step3.transform, Vector3.zero).gameObject;
		hanging.coloredClothesParent = line.coloredClothesParent = Kit.Point("CleanColoredClothes", step3.transform, Vector3.zero).gameObject;
		Cloth("Shirt", hanging.whiteClothesParent.transform, new Vector3(-5, -3, -0.5f), ClothType.CleanWhite);
		Cloth("Sock1", hanging.coloredClothesParent.transform, new Vector3(5, -3, -0.6f), ClothType.CleanColored, true);
		Cloth("Sock2", hanging.coloredClothesParent.transform, new Vector3(5, -3, -0.5f), ClothType.CleanColored, true);
		hanging.pickUpAudioSource = Kit.Sound("PickUp", hanging.transform);
		hanging.clipAudioSource = Kit.Sound("Clip", hanging.transform);
		// The finger's collider (a body, so that it meets the clips) and the one that times its stay on a clip.
		LaundryTouchCollider touch = hanging.touchCollider =
			Kit.Box("TouchCollider", step3.transform, Vector3.zero, new Vector3(0.1f, 0.1f, 1)).AddComponent<LaundryTouchCollider>();
		touch.collider.enabled = false;
		touch.gameObject.AddComponent<Rigidbody>().useGravity = false;
		touch.clothLine = line;
		touch.stayingCollider = Kit.Box("StayingCollider", step3.transform, 20 * Vector3.down, 0.3f * Vector3.one).AddComponent<LaundryStayingCollider>();
		touch.stayingCollider.stayingTimeThreshold = 0.3f;
	}

	static tk2dAnimatedSprite Pouring(string name, Transform parent)
	{
		tk2dAnimatedSprite sprite = Kit.Add<tk2dAnimatedSprite>(name, parent, DrawerOut);
		sprite.clips.Add(new tk2dSpriteAnimationClip("pour", 6, 12, tk2dSpriteAnimationClip.WrapMode.Once));
		sprite.gameObject.SetActive(false);
		return sprite;
	}

	// A part of the line: posts at both ends, two single clips and the double clip between them, each
	// clip linked to its neighbours, with front and back sprites that open and close.
	static void LinePart(Transform line, LaundryLinePartType type, float x)
	{
		Vector3 at = line.position + new Vector3(x, 0, 0);
		LaundryLinePart part = Kit.Add<LaundryLinePart>(type.ToString(), line, at + DoubleClip);
		part.type = type;
		LaundrySingleClips singles = Kit.Add<LaundrySingleClips>("SingleClips", part.transform, at);
		LaundryDoubleClips doubles = Kit.Add<LaundryDoubleClips>("DoubleClips", part.transform, at);
		singles.clips = singles.gameObject;
		doubles.clips = doubles.gameObject;
		LaundryDoubleCollidersConnection left = LineClip(LaundryClipColliderInfo.Single1, singles.transform, at + Clip1);
		LaundryDoubleCollidersConnection middle = LineClip(LaundryClipColliderInfo.Double1, doubles.transform, at + DoubleClip);
		LaundryDoubleCollidersConnection right = LineClip(LaundryClipColliderInfo.Single2, singles.transform, at + Clip2);
		// The first part starts the line: no post before its first clip.
		if (type == LaundryLinePartType.Part2) left.previousCollider = Kit.Box("LeftPost", part.transform, at + Clip1 + Vector3.left, new Vector3(0.2f, 1, 1)).GetComponent<BoxCollider>();
		right.nextCollider = Kit.Box("RightPost", part.transform, at + Clip2 + Vector3.right, new Vector3(0.2f, 1, 1)).GetComponent<BoxCollider>();
		left.nextCollider = right.previousCollider = middle.GetComponent<BoxCollider>();
		middle.previousCollider = left.GetComponent<BoxCollider>();
		middle.nextCollider = right.GetComponent<BoxCollider>();
	}

	static LaundryDoubleCollidersConnection LineClip(LaundryClipColliderInfo info, Transform parent, Vector3 at)
	{
		LaundryDoubleCollidersConnection clip = Kit.Box(info.ToString(), parent, at, Vector3.one).AddComponent<LaundryDoubleCollidersConnection>();
		clip.clipColliderInfo = info;
		clip.frontSprite = Kit.Add<tk2dAnimatedSprite>("Front", clip.transform, at);
		clip.backSprite = Kit.Add<tk2dAnimatedSprite>("Back", clip.transform, at);
		foreach (tk2dAnimatedSprite sprite in new[] { clip.frontSprite, clip.backSprite })
			foreach (string name in new[] { "open", "close" })
				sprite.clips.Add(new tk2dSpriteAnimationClip(name, 3, 12, tk2dSpriteAnimationClip.WrapMode.Once));
		return clip;
	}

	// One wash: the pile into the machine, the powder into the drawer, power, the clean pile to its basket.
	static void Wash(string pile, string powder, Vector3 basket)
	{
		Kit.Drag(GameObject.Find(pile), Machine);
		Host.Run(2.5f);   // the door closes, the drawer comes out (the first time the boxes drop in)
		Kit.Drag(GameObject.Find(powder), DrawerOut);
		Host.Run(3.5f);   // poured, the box goes back, the drawer closes
		Kit.Tap(GameObject.Find("PowerButton"));
		Host.Run(6);   // washed, the door opens on the clean pile
		Kit.Drag(Machine, basket);
		Host.Run(0.5f);
	}

	[Fact]
	public void Minigame7Laundry_SortTheClothesWashBothPilesAndHangThemUntilTheLineIsFull()
	{
		Kit.Play(MinigameType.Minigame7Laundry, AnimalType.Raccoon, Laundry);
		Host.Run(3);   // the clothes fall, the basket comes in
		HouseAnimal animal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
		GameObject towel = GameObject.Find("Towel");
		Vector3 landed = towel.transform.position;
		Kit.Drag(towel, ColoredBasket);   // the wrong basket: back where it landed, the animal shakes its head
		Host.Run(0.5f);
		Assert.Equal(landed, towel.transform.position);
		Assert.True(animal.IsPlayingAnimation("ShakeHead"));
		Kit.Drag(towel, WhiteBasket);
		Kit.Drag(GameObject.Find("RedSock"), ColoredBasket);
		Host.Run(1.5f);
		Assert.Contains(Kit.Log, l => l.Contains("Step 0 complete"));

		Wash("WhitePile", "WhitePowder", WhiteBasket);
		Wash("ColoredPile", "ColoredPowder", ColoredBasket);
		Host.Run(1.5f);
		Assert.Contains(Kit.Log, l => l.Contains("Step 1 complete"));

		Host.Run(1.5f);   // the line drops in
		Kit.Carry(GameObject.Find("Shirt"), DoubleClip, 0.5f);   // fills the first part: the line moves on
		Assert.False(GameObject.Find("Line/Part1/RightPost").collider.enabled);   // the outer neighbour too, none on the left
		Host.Run(2.5f);
		Kit.Carry(GameObject.Find("Sock1"), Clip1, 0.5f);
		Kit.Carry(GameObject.Find("Sock2"), Clip2, 0.5f);
		Host.Run(0.5f);
		// The clip under the sock closed on it (each clip is found by its own name in the part).
		Assert.Equal("close", GameObject.Find("Line/Part2/SingleClips/Single2/Front").GetComponent<tk2dAnimatedSprite>().CurrentClip?.name);
		Kit.AssertCompleted(MinigameType.Minigame7Laundry);
	}

	// ---- 8: a plate, a cup and a glass on the counter; the racks behind the door of the dishwasher.
	static readonly Vector3 PlatesRack = new Vector3(-2, 0, 0), CupsRack = new Vector3(2, 0, 0), DoorAt = new Vector3(0, -3, 0);

	static void Dishwasher()
	{
		Game8Step1 game = Kit.FirstStep<Game8Step1>();
		Transform step = game.transform;
		game.sparks = Kit.Sparks(step);
		game.animal = Kit.Add<WashingMachineAnimal>("WashingAnimal", step);
		game.cameraTargetTransform0 = Kit.Point("MachineView", step, new Vector3(0, 0, -10));   // where the camera is
		game.cameraTargetTransform1 = Kit.Point("DoorView", step, new Vector3(0, -1, -10));
		game.washingMachine = Kit.Add<WashingMachineMachine>("Machine", step, new Vector3(0, 0, 3));
		game.washingMachine.washingAudioSource = Kit.Sound("Washing", game.washingMachine.transform);

		WashingMachineDraggingUtencils loading = game.draggingUtencils = Kit.Add<WashingMachineDraggingUtencils>("Loading", step);
		loading.generalPickUpAudioSource = Kit.Sound("PickUp", loading.transform);
		loading.draggingAudioSource = Kit.Sound("Place", loading.transform);
		loading.platesSlotsParent = Rack("PlatesRack", step, PlatesRack);
		loading.cupsGlassesSlotsParent = Rack("CupsRack", step, CupsRack);
		game.utencilsParent = loading.utencilsParent = Kit.Point("Counter", step, Vector3.zero).gameObject;
		foreach (UtencilsType type in new[] { UtencilsType.Plates, UtencilsType.Cups, UtencilsType.Glasses })
		{
			GameObject item = Kit.Box(type.ToString(), loading.utencilsParent.transform, new Vector3(-4 + 4 * (int)type, 3, 0), new Vector3(0.8f, 0.8f, 0.5f));
			item.AddComponent<WashingMachineDrag>();
			item.AddComponent<WashingMachineUtencilsInfo>().type = type;
		}

		WashingMachineDoor door = Kit.Box("Door", step, DoorAt, new Vector3(4, 1, 0.2f)).AddComponent<WashingMachineDoor>();
		door.gameObject.AddComponent<UnityInputDetectorBehaviour>();
		door.washingMachine = game.washingMachine;
		door.leftBasketCollider = (BoxCollider)loading.platesSlotsParent.collider;
		door.rightBasketCollider = (BoxCollider)loading.cupsGlassesSlotsParent.collider;
		game.drawer = Kit.Add<WashingMachineDrawer>("Drawer", step);
		game.drawer.door = door;
		game.drawer.drawerAudioSource = Kit.Sound("DrawerSound", game.drawer.transform);
		Animation drawer = game.drawer.gameObject.AddComponent<Animation>();
		drawer.AddClip(DrawerClips[0], "open");
		drawer.AddClip(DrawerClips[1], "close");
		game.gameObject.AddComponent<DrawerListener>();
		game.powerButton = Kit.Box("PowerButton", step, new Vector3(4, -3, 0), new Vector3(0.6f, 0.6f, 0.2f)).AddComponent<WashingMachinePowerButton>();
		game.powerButton.hoverPowerButton = Kit.Point("Hover", game.powerButton.transform, game.powerButton.transform.position).gameObject;
		Kit.Sound("Beep", game.powerButton.transform);
	}

	// The drawer's clips are assets: each load of the scene uses the same ones.
	static AnimationClip[] DrawerClips;

	public class DrawerListener : MonoBehaviour { public int opened; void OnOpenDoorComplete() { opened++; } }

	// A rack: its collider behind the counter, with two slots.
	static Transform Rack(string name, Transform parent, Vector3 at)
	{
		Transform rack = Kit.Box(name, parent, at + Vector3.forward, new Vector3(3, 2, 0.5f)).transform;
		Kit.Point("Slot1", rack, at + new Vector3(-0.5f, 0, 0.5f));
		Kit.Point("Slot2", rack, at + new Vector3(0.5f, 0, 0.5f));
		return rack;
	}

	[Fact]
	public void Minigame8LoadDishwasher_OpenLoadEachItemIntoItsRackCloseAndPressPower()
	{
		DrawerClips = new[] { Kit.Clip("open", 0.5f), Kit.Clip("close", 0.5f) };
		Kit.Play(MinigameType.Minigame8LoadDishwasher, AnimalType.Raccoon, Dishwasher);
		Kit.TapButton<BackButton>();   // back to the house and chosen again: the scene loads a second time
		Host.Run(2);
		Kit.Play(MinigameType.Minigame8LoadDishwasher, AnimalType.Raccoon, Dishwasher);
		Host.Run(1.5f);   // the camera turns to the machine
		Kit.Tap(DoorAt);
		Host.Run(1);   // the drawer opens, and tells so once
		Assert.Equal(1, UnityObjectHelper.FindObjectByType<DrawerListener>().opened);
		GameObject plate = GameObject.Find("Plates");
		Vector3 onCounter = plate.transform.position;
		Kit.Drag(plate, CupsRack);   // the cups' rack: the plate goes back to the counter
		Host.Run(0.5f);
		Assert.Equal(onCounter, plate.transform.position);
		Assert.Equal("Counter", plate.transform.parent.name);
		Kit.Drag(plate, PlatesRack);
		Kit.Drag(GameObject.Find("Cups"), CupsRack);
		Kit.Drag(GameObject.Find("Glasses"), CupsRack);
		Host.Run(2);   // the camera turns to the door
		Camera.main.GetComponent<WashingMachineRotateCamera>().StartRotate(GameObject.Find("DoorView").transform, 0);   // no time, no one to tell
		Kit.Tap(DoorAt);
		Host.Run(1);   // the drawer closes
		Kit.Tap(GameObject.Find("PowerButton"));
		Kit.AssertCompleted(MinigameType.Minigame8LoadDishwasher);
	}

	// ---- Find the clothes: ten clothes in a row above the basket, as a scene can carry them.
	static void Wardrobe()
	{
		Kit.MainCamera(new Vector3(0, 0, -10));
		Kit.Add<FindClothesManager>("FindClothesManager");
		Kit.Add<FindBasketScript>("Basket", null, new Vector3(4, -3, 0));
		for (int i = 0; i < FindClothesManager.clothesAmount; i++)
		{
			GameObject item = Kit.Box("Cloth" + i, null, new Vector3(-4.5f + i, 2, 0), Vector3.one);
			item.AddComponent<FindClothesScript>().id = i;
			item.AddComponent<Drag>();
			Kit.Add<tk2dAnimatedSprite>("Sprite", item.transform, item.transform.position);
		}
	}

	[Fact]
	public void FindClothes_HalfTheClothesStay_AFoundOneIsCarriedIntoTheBasketThatThenGoesBack()
	{
		Host.Build(Wardrobe);
		Host.Step();
		FindClothesScript[] left = Object.FindObjectsOfType<FindClothesScript>();
		Assert.Equal(5, left.Length);   // five different ones destroyed

		GameObject item = left[0].gameObject, basket = GameObject.Find("Basket");
		Kit.Drag(item, new Vector3(0, -1, 0));
		Host.Run(4);
		Assert.Equal(basket.transform, item.transform.parent);
		Assert.Equal(Vector3.zero, item.transform.localPosition);
		Assert.False(item.collider.enabled);
		Assert.Equal(new Vector3(4, -3, 0), basket.transform.position);
	}
}
