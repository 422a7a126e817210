using UnityEngine;
using Xunit;

// Minigames 2 (brush teeth), 4 (dress up) and 5 (find the key), each loaded through HouseLoader with
// its animal, played with touches and drags to OnStepsCompleted and the saved completion.
[Collection("Host")]
public class Minigames2To5Tests
{
	public Minigames2To5Tests() { Kit.NewWorld(); }

	// The finger goes down at from, then rubs to and fro around to for the given time, then lifts.
	static void Rub(Vector3 from, Vector3 to, float width, float seconds)
	{
		Host.TouchDown(Kit.Screen(from));
		Host.Step();
		for (int i = 0; i * (1f / 30f) < seconds; i++)
		{
			Host.TouchMove(Kit.Screen(to + new Vector3(Mathf.Sin(i * 0.5f) * width, 0, 0)));
			Host.Step();
		}
		Host.TouchUp(Kit.Screen(to));
		Host.Step();
	}

	// The bathroom seen from the front: the animal's mouth at the animal point, the panda's hand on
	// the left with the brush, the glass falling onto the sink on the right when it is dropped in.
	static void BrushTeethScene()
	{
		Game2Step1 step = Kit.FirstStep<Game2Step1>();
		Transform s = step.transform;
		Kit.Clips(step.gameObject, Kit.Clip("StepIn", 1, 1f, "OnStepAnimatedIn"));
		Kit.Add<TeethAnimalPoint>("TeethAnimalPoint", s, new Vector3(0, 0, 5));

		Kit.Hand<PandaHand>("PandaHand", s, new Vector3(-5, -2, 0), Kit.Clip("HandIn", 2, 1f, "OnHandIn", 2f, "OnHandOver"));

		GameObject brush = Kit.Box("TeethToothBrush", s, new Vector3(-8, -2, 0), new Vector3(0.3f, 1, 0.3f));
		brush.AddComponent<Rigidbody>().isKinematic = true;
		brush.AddComponent<Drag>();
		brush.AddComponent<TeethToothBrush>();
		Kit.Box("TeethToothBrushPaste", brush.transform, new Vector3(-8, -1.3f, 0), new Vector3(0.3f, 0.4f, 0.3f)).AddComponent<TeethToothBrushPaste>();
		Kit.Point("ToothBrushMoveOutPoint", s, new Vector3(-8, -4, 0));

		GameObject glass = Kit.Point("TeethGlass", s, new Vector3(5, 6, 0)).gameObject;
		glass.AddComponent<Rigidbody>().useGravity = false;
		glass.AddComponent<PhysicDrag>().enabled = false;
		glass.AddComponent<TeethGlass>().glassWaterRenderer = Kit.Add<MeshRenderer>("Water", glass.transform, glass.transform.position);
		Kit.Clips(glass, Kit.Clip("GlassEmpty", 0.5f));
		GameObject touchPoint = Kit.Box("GlassTouchPoint", glass.transform, glass.transform.position, new Vector3(0.6f, 0.8f, 0.6f));
		touchPoint.AddComponent<UnityInputDetectorBehaviour>();
		touchPoint.AddComponent<ColliderEventListener>();
		Kit.Box("Sink", s, new Vector3(0, -3.5f, 0), new Vector3(20, 1, 1));
		Kit.Sparks(s, "FinalSparks");

		// The mouth parts for the raccoon: the brushing area (trigger, deep enough to reach the brush and
		// the glass in front of the animal) with three bubbles, and the mouth water.
		Transform prefabs = Kit.Prefabs();
		TeethBrushingArea area = Kit.Add<TeethBrushingArea>("BrushingArea", prefabs);
		area.animalType = AnimalType.Raccoon;
		BoxCollider areaCollider = area.gameObject.AddComponent<BoxCollider>();
		areaCollider.size = new Vector3(2, 1.5f, 12);
		areaCollider.isTrigger = true;
		Transform bubbles = Kit.Add<TeethBubblesController>("Bubbles", area.transform).transform;
		foreach (float x in new[] { -0.6f, 0, 0.6f })
		{
			GameObject bubble = Kit.Box("Bubble", bubbles, new Vector3(x, 0, 0), new Vector3(0.3f, 0.3f, 12));
			bubble.collider.isTrigger = true;
			bubble.AddComponent<TeethBubble>();
			Kit.Add<tk2dSprite>("Sprite", bubble.transform, bubble.transform.position);
		}
		Kit.Add<ParticleSystem>("FallingBubbles", area.transform);
		Kit.Sound("BrushingSound", area.transform);
		Kit.Sparks(area.transform, "Sparks");
		step.brushingAreaPrefabs.Add(area);
		TeethMouthWater water = Kit.Add<TeethMouthWater>("MouthWater", prefabs);
		water.animalType = AnimalType.Raccoon;
		Kit.Add<ParticleSystem>("Particles", water.transform);
		Kit.Sound("WaterSound", water.transform);
		step.mouthWaterPrefabs.Add(water);
	}

	[Fact]
	public void Minigame2BrushTeeth_BrushUntilTheBubblesShow_GlassDroppedBesideTheMouthIsStillFull_GargleCompletes()
	{
		Kit.AnimalClips.AddRange(new[] {
			Kit.Clip("OpenMouth", 0.5f), Kit.Clip("OpenMouthIdle", 1), Kit.Clip("Brushing", 1), Kit.Clip("Idle", 1),
			Kit.AnimalClip("HappyOnce", 1, 1, "OnHappyOnceCompleted"),
			Kit.AnimalClip("Gargle", 2, 2, "OnGargleCompleted") });
		Kit.Play(MinigameType.Minigame2BrushTeeth, AnimalType.Raccoon, BrushTeethScene);
		Host.Run(3);
		TeethToothBrush brush = UnityObjectHelper.FindObjectByType<TeethToothBrush>();
		Assert.Equal("Anchor", brush.transform.parent.name);   // the panda hands the brush in

		Kit.Tap(brush.gameObject);
		Assert.True(brush.GetPaste().IsActive());
		Rub(brush.transform.position, new Vector3(0, -0.7f, 0), 0.9f, 6);
		Host.Run(2);
		Assert.Equal(GameObject.Find("ToothBrushMoveOutPoint").transform.position, brush.transform.position);   // brushed: the brush goes out

		TeethGlass glass = UnityObjectHelper.FindObjectByType<TeethGlass>();
		Kit.Drag(glass.gameObject, new Vector3(3, 0, 0));
		Host.Run(2);
		Assert.True(glass.IsFull());
		Kit.Drag(glass.gameObject, new Vector3(0, 0, 0));
		Assert.False(glass.IsFull());
		Kit.AssertCompletedWithoutExceptions(MinigameType.Minigame2BrushTeeth);
	}

	// The bedroom: the animal in the middle, the closet at the right edge with a shirt and a pair of
	// shoes in each set (the raccoon's, the elephant's); it slides in and moves the animal left.
	static void DressupScene()
	{
		Game4Step1 step = Kit.FirstStep<Game4Step1>();
		step.areaSparks = Kit.Sparks(step.transform, "Sparks");
		Kit.Sound("PickupSound");
		Kit.Sound("PutOnClothSound");

		DressupAnimal animal = Kit.Add<DressupAnimal>("DressupAnimal", null, new Vector3(0, -2, 2));
		animal.originalPosition = Kit.Point("OriginalPosition", null, new Vector3(0, -2, 2));
		animal.tranferPosition = Kit.Point("TransferPosition", null, new Vector3(-3, -2, 2));
		animal.racconAnimation = new[] { Kit.AnimalClips.Find(c => c.name == "DressupCurious") };
		animal.elephantAnimation = new[] { Kit.AnimalClips.Find(c => c.name == "DressupCurious") };
		animal.racconDefaultCloth = new Texture2D(1, 1);
		animal.elephantDefaultCloth = new Texture2D(1, 1);
		animal.RaccoonShadow = Kit.Add<MeshRenderer>("RaccoonShadow", animal.transform, animal.transform.position).transform;
		animal.RaccoonShadow.renderer.enabled = false;
		animal.ElephantShadow = Kit.Add<MeshRenderer>("ElephantShadow", animal.transform, animal.transform.position).transform;
		Transform target = Kit.Box("ClothTarget", animal.transform, new Vector3(0, 0, 2), new Vector3(2, 4, 1)).transform;

		GameObject closet = Kit.Box("Closet", null, new Vector3(7, 0, 3), new Vector3(4, 8, 0.5f));
		closet.AddComponent<UnityInputDetectorBehaviour>();
		DressupCloset door = closet.AddComponent<DressupCloset>();
		door.maxTapTimeInterval = 0.3f;
		door.maxDragDistanceToOpen = 1;
		door.closePosition = Kit.Point("ClosePosition", null, new Vector3(7, 0, 3));
		door.openPosition = Kit.Point("OpenPosition", null, new Vector3(3, 0, 3));
		DressupClothManager clothes = Kit.Add<DressupClothManager>("Clothes", closet.transform, new Vector3(7, 0, 3));
		clothes.maleCloth = Kit.Point("MaleCloth", clothes.transform, new Vector3(7, 0, 3));
		clothes.femaleCloth = Kit.Point("FemaleCloth", clothes.transform, new Vector3(7, 0, 3));
		foreach (Transform set in new[] { clothes.maleCloth, clothes.femaleCloth })
			foreach (DressupDragCloth.DressupClothType type in new[] { DressupDragCloth.DressupClothType.Clothes, DressupDragCloth.DressupClothType.Shoes })
			{
				DressupDragCloth cloth = Kit.Box(type.ToString(), set, new Vector3(6, type == DressupDragCloth.DressupClothType.Clothes ? 1 : -2, 2.5f), new Vector3(1, 1, 0.2f)).AddComponent<DressupDragCloth>();
				cloth.type = type;
				cloth.putOnTexture = new Texture2D(1, 1);
				cloth.targetCollider = target;
			}
	}

	[Theory]
	[InlineData(AnimalType.Raccoon, "MaleCloth")]
	[InlineData(AnimalType.ElephantFemale, "FemaleCloth")]
	public void Minigame4Dressup_OpenTheCloset_ShirtDroppedBesideTheAnimalGoesBack_ShirtAndShoesOn_CompleteButton(AnimalType type, string set)
	{
		Kit.AnimalClips.AddRange(new[] { Kit.Clip("Idle", 1),
			Kit.AnimalClip("DressupCurious", 1, 1, "OnCuriousCompleted"), Kit.AnimalClip("DressupDelighted", 1, 1, "OnDelightedCompleted") });
		Kit.Play(MinigameType.Minigame4Dressup, type, DressupScene);
		Host.Run(1);
		DressupAnimal animal = UnityObjectHelper.FindObjectByType<DressupAnimal>();
		Material body = UnityObjectHelper.FindObjectByType<HouseAnimalModel>().bodyMaterial;
		Texture defaultCloth = type == AnimalType.Raccoon ? animal.racconDefaultCloth : animal.elephantDefaultCloth;
		Assert.Equal(defaultCloth, body.mainTexture);

		Kit.Tap(new Vector3(5.5f, 0, 3));   // the closet's edge
		Collider closet = UnityObjectHelper.FindObjectByType<DressupCloset>().collider;
		Host.Step();
		Assert.False(closet.enabled);   // not touchable while it slides
		Host.Run(1);
		Assert.Equal(animal.tranferPosition.position.x, animal.transform.position.x, 3);
		DressupDragCloth shirt = GameObject.Find(set + "/Clothes").GetComponent<DressupDragCloth>();
		Vector3 shelf = shirt.transform.position;
		Kit.Drag(shirt.gameObject, new Vector3(1, 3, 0));
		Host.Run(1);
		Assert.Equal(shelf, shirt.transform.position);
		Assert.Equal(defaultCloth, body.mainTexture);

		Kit.Drag(shirt.gameObject, animal.tranferPosition.position + new Vector3(0, 2, 0));
		Assert.Equal(shirt.putOnTexture, body.mainTexture);
		Host.Run(1);
		Kit.Drag(GameObject.Find(set + "/Shoes"), animal.tranferPosition.position + new Vector3(0, 2, 0));
		Host.Run(1);
		Kit.Tap(new Vector3(4.5f, 0, 3));   // the open closet, touchable again after the drops
		Host.Run(1);
		Assert.Equal(animal.originalPosition.position.x, animal.transform.position.x, 3);
		Kit.TapButton<CompleteButton>();
		Kit.AssertCompletedWithoutExceptions(MinigameType.Minigame4Dressup);
	}

	// Seen through one orthographic camera, nearest first: the animal room (the animal at the lower
	// left), the dark cover with its touch area and the light circle, the room with two key spots.
	static void FindKeyScene()
	{
		Camera camera = Kit.MainCamera(new Vector3(0, 0, -10));
		Game5Step1 step = Kit.Step<Game5Step1>("Step1", camera);
		Transform s = step.transform;
		Transform prefabs = Kit.Prefabs();
		step.thinkingCloudPrefab = Kit.Add<FindKeyThinkingCloud>("ThinkingCloud", prefabs);
		Kit.Add<tk2dSprite>("Cloud", Kit.Point("Sprites", step.thinkingCloudPrefab.transform, Vector3.zero));

		FindKeyRoomAnimal roomAnimal = Kit.Add<FindKeyRoomAnimal>("RoomAnimal", s);
		roomAnimal.roomAnimalCamera = camera;
		Kit.Clips(roomAnimal.gameObject, Kit.Clip("ShowAnimal", 0.5f, 0.5f, "OnAnimalShown"));
		Kit.Point("RoomKeyPoint", roomAnimal.transform, new Vector3(0, 0, 1));
		Kit.Add<HouseAnimalPoint>("HouseAnimalPoint", roomAnimal.transform, new Vector3(-4, -2, 2));

		FindKeyRoomCover cover = Kit.Add<FindKeyRoomCover>("Cover", s, new Vector3(0, 0, 5));
		Kit.Clips(cover.gameObject, Kit.Clip("Cover", 1, 0.5f, "OnCoverShown", 1f, "OnCoverHidden"));
		Kit.Point("CoverSprite", cover.transform, cover.transform.position);
		Kit.Box("CoverArea", cover.transform, cover.transform.position, new Vector3(14, 10, 0.1f)).AddComponent<UnityInputDetectorBehaviour>();
		GameObject circle = Kit.Box("LightCircle", cover.transform, new Vector3(2, 0, 4.5f), new Vector3(2, 2, 0.1f));
		circle.AddComponent<Drag>();
		circle.AddComponent<FindKeyLightCircle>().animalCamera = camera;
		Kit.Add<tk2dSprite>("Halo", circle.transform, circle.transform.position);
		Transform sounds = Kit.Add<FindKeySounds>("Sounds", circle.transform).transform;
		foreach (string sound in new[] { "PowerSwitchSound", "KeyShakeSound", "PickupSound" }) Kit.Sound(sound, sounds);

		Transform room = Kit.Add<FindKeyRoom>("Room", s, new Vector3(0, 0, 8)).transform;
		Kit.Point("RoomKeyPoint", room, room.position);
		GameObject key = Kit.Box("Key", room, room.position, new Vector3(0.6f, 0.6f, 0.2f));
		key.AddComponent<Drag>();
		key.AddComponent<FindKeyTarget>();
		Kit.Add<tk2dSprite>("KeySprite", key.transform, key.transform.position);
		Kit.Add<FindKeyRoomSpot>("Shelf", room, new Vector3(4, 3, 8));
		Kit.Add<FindKeyRoomSpot>("Drawer", room, new Vector3(5, -3, 8));
		Kit.Sparks(s, "Sparks");
	}

	[Fact]
	public void Minigame5FindKey_CircleKeptOffTheAnimal_TapOverTheKeyFindsIt_KeyDroppedOnTheAnimal()
	{
		Kit.AnimalOwnClips.AddRange(new[] { Kit.AnimalClip("Worrying", 10, 10, "OnWorryingCompleted"), Kit.Clip("WorryingIdle", 1),
			Kit.AnimalClip("HappyOnce", 1, 1, "OnHappyOnceCompleted"), Kit.Clip("Idle", 1) });
		Kit.Play(MinigameType.Minigame5FindKey, AnimalType.Raccoon, FindKeyScene);
		Host.Run(3);
		FindKeyLightCircle circle = UnityObjectHelper.FindObjectByType<FindKeyLightCircle>();
		HouseAnimal animal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
		Assert.True(circle.collider.enabled);   // shown and unlocked

		Kit.Drag(circle.gameObject, animal.transform.position);
		Assert.False(circle.AssertOverAnimal());
		Assert.True(circle.transform.position.x > -3);
		FindKeyTarget key = UnityObjectHelper.FindObjectByType<FindKeyTarget>();
		Kit.Tap(key.transform.position);   // on the cover: the circle goes there
		Host.Run(3);
		Assert.Equal("RoomAnimal", key.transform.parent.name);   // found: handed over to the animal room

		Assert.True(animal.IsPlayingAnimation("Worrying"));
		Kit.Drag(key.gameObject, animal.transform.position);   // given while Worrying still plays
		Assert.True(animal.IsPlayingAnimation("HappyOnce"));
		// In the engine the faded-out Worrying still ends and sends its event, as the stand-in sends clip events.
		animal.animalModel.gameObject.SendMessage("Dispatch", "OnWorryingCompleted");
		Assert.True(animal.IsPlayingAnimation("HappyOnce"));   // the happy reaction is not cut off
		Kit.AssertCompletedWithoutExceptions(MinigameType.Minigame5FindKey);
	}
}
