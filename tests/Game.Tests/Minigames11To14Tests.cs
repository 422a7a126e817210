using System.Linq;
using UnityEngine;
using Xunit;

// Minigames 11 to 14 (mopping, water the flower and the older lawn maze, clean the window, fix the toys),
// each seen from the front by the main camera at z -10 (orthographic, 5 units up and down), art left blank.
[Collection("Host")]
public class Minigames11To14Tests
{
	// The default clip of the object, played only when asked, with an event at its end.
	static Animation Fade(GameObject target, string function) { return Kit.Clips(target, Kit.Clip("fade", 0.5f, 0.5f, function)); }

	// Touch on from, the finger moved to to over the frames (a slow drag that a heavy body can follow), lifted.
	static void Stroke(Vector3 from, Vector3 to, int frames = 30)
	{
		Host.TouchDown(Kit.Screen(from));
		Host.Step();
		for (int i = 1; i <= frames + 5; i++)
		{
			Host.TouchMove(Kit.Screen(Vector3.Lerp(from, to, Mathf.Min(1, i / (float)frames))));
			Host.Step();
		}
		Host.TouchUp(Kit.Screen(to));
		Host.Step();
	}

	// ---- 11 Mopping: the animal holds the mop; the stain lies ahead of it on the floor, the dirt between.
	static readonly Vector3 MoppingStainAt = new Vector3(2, -2, 10), DirtAt = new Vector3(0, -2, 5);

	static void MoppingScene()
	{
		Game11Step1 step = Kit.FirstStep<Game11Step1>();
		GameObject stain = Kit.Point("Stain", step.transform, MoppingStainAt).gameObject;
		Fade(stain, "DestroyStain");
		stain.AddComponent<MoppingStainScript>();
		Kit.Quad("StainImage", stain.transform, MoppingStainAt, 2, Kit.Filled(16, Color.gray)).AddComponent<Painting3D>().stamp = Kit.Filled(8, Color.white);
		Kit.Sparks(step.transform);
		Kit.Add<MoppingAnimalPoint>("MoppingAnimalPoint", step.transform, new Vector3(-4, -2, 5));
		Kit.Box("TouchPoint", null, Vector3.zero, Vector3.one).AddComponent<UnityInputDetectorBehaviour>();
		MopScript mop = Kit.Add<MopScript>("Mop");
		mop.mopPoint = Kit.Point("MopPoint", mop.transform, Vector3.zero);
		Animation mopAnimation = Kit.Add<Animation>("MopModel", mop.transform);
		foreach (string clip in new[] { "raccoon_idle", "raccoon_right" }) mopAnimation.AddClip(Kit.Clip(clip, 1), clip);
		Kit.Sound("MoppingSound");
		Kit.Add<MeshRenderer>("Shadow", Kit.Point("RacoonShadow", null, new Vector3(-4, -3, 6))).enabled = false;
		// The dirt prefab (an asset: kept under an inactive holder).
		GameObject dirt = Kit.Box("Dirt", Kit.Prefabs(), DirtAt, new Vector3(0.3f, 0.3f, 0.3f));
		dirt.AddComponent<Rigidbody>().useGravity = false;
		Fade(dirt, "DestroyDirt");
		dirt.AddComponent<DirtScript>();
		Kit.Add<tk2dAnimatedSprite>("Sprite", dirt.transform, DirtAt);
		step.dirtPrefab = dirt;
	}

	[Fact]
	public void Mopping_TheMopWipesTheStainAndTheAnimalPushesTheDirtAway_TheFloorIsClean()
	{
		Kit.NewWorld();
		foreach (string clip in new[] { "mop_idle", "mop_rightward", "mop_waving_in" }) Kit.AnimalClips.Add(Kit.Clip(clip, 1));
		Kit.Play(MinigameType.Minigame11Mopping, AnimalType.Raccoon, MoppingScene);
		Host.Run(1);
		Transform animal = UnityObjectHelper.FindObjectByType<HouseAnimal>().transform;
		Animation stainFade = GameObject.Find("Stain").animation;
		// The mop's tip trails behind the animal: moving right it sweeps the row 0.8 left of the animal.
		Stroke(animal.position, new Vector3(-4, 2, 5));   // up, away from the dirt, the mop on bare floor
		Assert.Equal(10, UnityObjectHelper.FindObjectsByTypeAsList<DirtScript>().Count(d => !d.animation.isPlaying));
		Stroke(animal.position, new Vector3(-4, -2.5f, 5));
		Assert.False(stainFade.isPlaying);
		Stroke(animal.position, new Vector3(3.8f, -2.5f, 5), 60);   // through the dirt, the mop along the stain's lower half
		Assert.False(stainFade.isPlaying);
		Stroke(animal.position, new Vector3(3.8f, -1.5f, 5));
		Stroke(animal.position, new Vector3(1.8f, -1.5f, 5));   // back along its upper half
		Assert.Null(GameObject.Find("Stain"));   // under 10 % left it faded out
		Kit.AssertCompleted(MinigameType.Minigame11Mopping);
	}

	// ---- 12 Water the flower: the grass over the flower bed, the mower left of it, the jug out of sight until the hand brings it.
	static readonly Vector3 GrassAt = new Vector3(0, -2, 10);

	// The hand that brings things in: it stops at OnHandIn until what it holds is taken.
	static PandaHand Hand(Transform parent)
	{
		return Kit.Hand<PandaHand>("PandaHand", parent, new Vector3(3, 3, -1), Kit.Clip("fade", 0.5f, 0.5f, "OnHandOver", 0.2f, "OnHandIn"));
	}

	static void WaterTheFlowerScene()
	{
		Game12Step1 step = Kit.FirstStep<Game12Step1>();
		step.areaSparks = Kit.Sparks(step.transform);
		Hand(step.transform);

		WaterTheFlowerLayer layer = Kit.Add<WaterTheFlowerLayer>("FlowerLayer");
		layer.flowerPercentageToFinish = 0.5f;
		layer.fingerParticle = Kit.Add<ParticleSystem>("FingerParticle", layer.transform);
		foreach (float x in new[] { -1f, 0, 1 })
		{
			GameObject container = Kit.Box("Flower", layer.transform, new Vector3(x, -2, 8), new Vector3(0.8f, 0.8f, 0.1f));
			container.AddComponent<WaterTheFlowerContainer>();
			Kit.Add<tk2dSprite>("Sprite", container.transform, container.transform.position);
		}
		WaterTheFlowerGrassCutter cutter = Kit.Add<WaterTheFlowerGrassCutter>("GrassCutter");
		cutter.fadeOutPercentage = 0.9f;
		cutter.fingerPariticle = Kit.Add<ParticleSystem>("FingerParticle", cutter.transform);
		Kit.Quad("Grass", cutter.transform, GrassAt, 2, Kit.Filled(16, Color.green)).AddComponent<Painting3D>().stamp = Kit.Filled(8, Color.white);

		GameObject mower = Kit.Box("Mower", null, new Vector3(-8, -2, -1), Vector3.one);
		WaterTheFlowerMowingMachine machine = mower.AddComponent<WaterTheFlowerMowingMachine>();
		mower.AddComponent<Drag>();
		machine.grassCutter = cutter;
		machine.MoveInPoint = Kit.Point("MoveInPoint", null, new Vector3(-3, -2, -1));
		machine.MoveOutPoint = Kit.Point("MoveOutPoint", null, new Vector3(8, -2, -1));
		machine.MowingPoint = Kit.Point("MowingPoint", mower.transform, mower.transform.position);
		Kit.Add<ParticleSystem>("GrassParticle", mower.transform);
		Kit.Sound("MowingSound", mower.transform);

		GameObject jug = Kit.Box("Jug", null, new Vector3(10, 10, -2), new Vector3(0.5f, 0.5f, 0.5f));
		WaterTheFlowerJug water = jug.AddComponent<WaterTheFlowerJug>();
		jug.AddComponent<Drag>();
		Kit.Add<tk2dSprite>("Sprite", jug.transform, jug.transform.position);
		water.waterCollisionPosition = Kit.Point("WaterPoint", jug.transform, jug.transform.position + new Vector3(0, -0.5f, 0));
		water.MoveOutPoint = Kit.Point("JugOutPoint", null, new Vector3(10, 10, -2));
		water.waterParticle = Kit.Add<ParticleSystem>("Water", jug.transform);
		water.fingerParticle = Kit.Add<ParticleSystem>("Finger", jug.transform);
		water.waterSound = Kit.Sound("WaterSound", jug.transform);
		water.starMagicSound = Kit.Sound("StarSound", jug.transform);
	}

	[Fact]
	public void WaterTheFlower_TheMowerCutsTheGrassThenTheJugFromTheHandWatersTheFlowers()
	{
		Kit.NewWorld();
		Kit.Play(MinigameType.Minigame12WaterTheFlower, AnimalType.Pig, WaterTheFlowerScene);
		Host.Run(2.5f);   // the mower has slid in
		GameObject mower = GameObject.Find("Mower");
		Assert.True(mower.collider.enabled);
		// Row by row over the grass, each stroke a new touch.
		Kit.Drag(mower, new Vector3(-1, -2.5f, -1));
		Kit.Drag(mower, new Vector3(1, -2.5f, -1));
		Kit.Drag(mower, new Vector3(1, -1.5f, -1));
		Assert.True(mower.collider.enabled);   // not cut enough yet
		Kit.Drag(mower, new Vector3(-1, -1.5f, -1));
		Host.Run(2);   // the mower leaves, the hand brings the jug
		GameObject jug = GameObject.Find("Jug");
		Assert.Equal(GameObject.Find("PandaHand/Sprite/Anchor").transform, jug.transform.parent);
		WaterTheFlowerContainer[] flowers = UnityObjectHelper.FindObjectsByType<WaterTheFlowerContainer>();
		Kit.Drag(jug, new Vector3(2.5f, -1, -2));   // water on the bare ground
		Assert.Null(jug.transform.parent);
		Assert.DoesNotContain(flowers, f => f.isShow);
		Kit.Drag(jug, new Vector3(-0.5f, -1.5f, -2));   // over the first two flowers, the water 0.5 below the jug
		Assert.True(flowers.All(f => f.isShow));
		Host.Run(1.5f);   // grown, each flower turned in steps of 45 degrees
		Assert.All(flowers, f => Assert.Equal(0, Mathf.RoundToInt(f.GetComponentInChildren<tk2dSprite>().transform.eulerAngles.z) % 45));
		Kit.AssertCompleted(MinigameType.Minigame12WaterTheFlower);
	}

	// ---- The older step of 12, the lawn maze: 5 x 5 cells of 1 unit from (-2.5, 2.5) but none at (2, 2), the lawn picture
	// behind them, the mower with the animal riding behind it (out of the way of touches), the bee far off.
	static void LawnMazeScene()
	{
		Game12Step1Old step = Kit.FirstStep<Game12Step1Old>();
		step.areaSparks = Kit.Sparks(step.transform);
		GameObject cell = Kit.Box("Cell", Kit.Prefabs(), Vector3.zero, new Vector3(1, 1, 0.1f));
		cell.AddComponent<LawnMazeCell>();
		cell.AddComponent<UnityInputDetectorBehaviour>();
		Kit.Add<MeshRenderer>("Bush", cell.transform);
		LawnMazeManager maze = Kit.Add<LawnMazeManager>("Maze", step.transform);
		maze.gameObject.AddComponent<UnityInputDetectorBehaviour>();
		maze.mazeCellPrefab = cell.transform;
		maze.mazeSize = new Vector2(5, 5);
		maze.startPosition = Kit.Point("MazeStart", maze.transform, new Vector3(-2.5f, 2.5f, 0));
		maze.completePercentage = 1;
		maze.invalidAreas = new[] { new LawnInvalidArea { startCellId = new Vector2(2, 2), endCellId = new Vector2(2, 2) } };
		Kit.Quad("Lawn", maze.transform, new Vector3(0, 0, 5), 5, Kit.Filled(20, Color.green)).AddComponent<Painting3D>().gameObject.AddComponent<LawnTexturePainter>();

		GameObject mower = Kit.Box("Mower", step.transform, new Vector3(-6, 0, 0), new Vector3(0.5f, 0.5f, 0.1f));
		mower.AddComponent<Rigidbody>().useGravity = false;
		LawnMachine machine = mower.AddComponent<LawnMachine>();
		machine.moveSpeed = 10;
		machine.fasterMoveSpeed = 15;
		machine.fasterMoveDuration = 1;
		LawnAnimal rider = Kit.Add<LawnAnimal>("LawnAnimal", mower.transform, mower.transform.position);
		rider.machineConnectPoint = Kit.Point("ConnectPoint", mower.transform, mower.transform.position + new Vector3(0, 0, 3));
		step.AnimationPosition = Kit.Point("AnimationPosition", rider.transform, rider.machineConnectPoint.position);
		machine.animalTransform = rider.transform;
		LawnBee bee = Kit.Add<LawnBee>("Bee", step.transform, new Vector3(6, 4, -1));
		bee.heartBeatTimeRange = new Vector2(600, 600);
		bee.chaseSpeed = 20;
		bee.stunDuration = 1;
		bee.gameObject.AddComponent<BoxCollider>();
		bee.animalTransform = rider.transform;
	}

	// The finger held on the cell, moved a little (which aims the mower) until the mower is there.
	static void Steer(LawnMazeCell cell)
	{
		Vector3 at = Kit.Screen(cell.transform.position);
		Host.TouchDown(at);
		Host.Step();
		Host.TouchMove(at + new Vector3(2, 0, 0));
		Host.Run(0.25f);
		Host.TouchUp(at);
		Host.Step();
	}

	[Fact]
	public void LawnMaze_TheMowerSteeredThroughEveryOpenCellOfTheMaze_ABushIsNoWay()
	{
		Kit.NewWorld();
		Kit.AnimalClips.Add(Kit.Clip("LawnPigIdle", 1));
		Kit.AnimalClips.Add(Kit.Clip("LawnPigMovLawn", 1));
		Random.seed = 12;
		Kit.Play(MinigameType.Minigame12WaterTheFlower, AnimalType.Pig, LawnMazeScene);
		Transform mower = UnityObjectHelper.FindObjectByType<LawnMachine>().transform;
		var cells = UnityObjectHelper.FindObjectsByType<LawnMazeCell>().ToDictionary(c => c.ID);
		LawnMazeCell start = cells.Values.OrderBy(c => Vector2.Distance(c.transform.position, mower.position)).First();
		Assert.Equal(1, start.ID.x);   // the mower is set on the entrance, in the first column
		Steer(cells.Values.First(c => c.isShow));   // a bush: the mower stays
		Assert.Equal((Vector2)start.transform.position, (Vector2)mower.position);

		// Depth first over the open cells, one neighbour at a time, and back the way it came.
		Vector2[] sides = { new Vector2(1, 0), new Vector2(-1, 0), new Vector2(0, 1), new Vector2(0, -1) };
		var seen = new System.Collections.Generic.HashSet<Vector2> { start.ID };
		void Visit(LawnMazeCell here)
		{
			foreach (Vector2 d in sides)
				if (cells.TryGetValue(here.ID + d, out LawnMazeCell next) && !next.isShow && seen.Add(next.ID))
				{
					Steer(next);
					Visit(next);
					Steer(here);
				}
		}
		Visit(start);
		Assert.Equal(cells.Values.Count(c => !c.isShow), seen.Count);   // every open cell joined to the entrance
		Kit.AssertCompleted(MinigameType.Minigame12WaterTheFlower);
	}

	[Fact]
	public void LawnMaze_TheBeeStingsTheRiderAndRestsForTheStunAndAWholeBeat()
	{
		Kit.NewWorld();
		Kit.AnimalClips.Add(Kit.Clip("LawnPigIdle", 1));
		Kit.AnimalClips.Add(Kit.Clip("LawnPigMovLawn", 1));
		Kit.Play(MinigameType.Minigame12WaterTheFlower, AnimalType.Pig, () =>
		{
			LawnMazeScene();
			UnityObjectHelper.FindObjectByType<LawnBee>().heartBeatTimeRange = new Vector2(3, 3);
		});
		LawnBee bee = UnityObjectHelper.FindObjectByType<LawnBee>();
		Vector3 at = bee.transform.position;
		for (int i = 0; i < 150 && bee.transform.position == at; i++) Host.Step();   // off at the first beat
		for (int i = 0; i < 150 && bee.transform.position != at; i++) { at = bee.transform.position; Host.Step(); }   // stopped by the sting
		Assert.NotEqual(bee.animalTransform.position, at);
		Host.Run(3);   // the stun (1 s) and the next whole beat (3 s) have not passed
		Assert.Equal(at, bee.transform.position);
	}

	// ---- 13 Clean the window: the stain on the window, the bucket below right, the animal on its ladder at the left.
	static readonly Vector3 WindowStainAt = new Vector3(0, 1, 5), BucketAt = new Vector3(4, -3, 0);

	static void CleanWindowScene()
	{
		Game13Step1 step = Kit.FirstStep<Game13Step1>();
		Kit.Sparks(step.transform);
		GameObject stain = Kit.Box("Stain", step.transform, WindowStainAt, new Vector3(2, 2, 0.1f));
		Fade(stain, "DestroyStain");
		stain.AddComponent<CleanWindowStainScript>();
		Kit.Quad("StainImage", stain.transform, WindowStainAt + new Vector3(0, 0, 0.5f), 2, Kit.Filled(16, Color.gray)).AddComponent<Painting3D>().stamp = Kit.Filled(8, Color.white);
		Kit.Add<CleanWindowAnimalPoint>("CleanWindowAnimalPoint", step.transform, new Vector3(-4, -2, 5));

		GameObject cloth = Kit.Box("Cloth", null, new Vector3(8, 8, -1), new Vector3(0.6f, 0.6f, 0.1f));
		cloth.collider.enabled = false;
		cloth.AddComponent<PhysicDrag>();
		CleanWindowClothScript clothScript = cloth.AddComponent<CleanWindowClothScript>();
		clothScript.clothRenderer = cloth.AddComponent<MeshRenderer>();
		clothScript.clothRenderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
		clothScript.dryCloth = new Texture2D(1, 1);
		clothScript.wetCloth = new Texture2D(1, 1);
		foreach (string point in new[] { "DrawWetPoint", "DrawDryPoint" }) Kit.Point(point, cloth.transform, cloth.transform.position);
		Kit.Add<ParticleSystem>("ParticleSystem", cloth.transform, cloth.transform.position);
		Kit.Box("TouchPoint", cloth.transform, cloth.transform.position, new Vector3(0.3f, 0.3f, 0.1f)).AddComponent<UnityInputDetectorBehaviour>();

		// The animal climbing the ladder with the bucket: its clip "all" hands the cloth over.
		CleanWindowAnimalScript animal = Kit.Add<CleanWindowAnimalScript>("LadderAnimal", null, new Vector3(-3, 2, 2));
		animal.animalModel = Kit.Add<CleanWindowAnimationHandler>("AnimalModel", animal.transform, animal.transform.position).gameObject;
		animal.animalModel.AddComponent<Animation>().AddClip(Kit.Clip("all", 1.5f, 0.1f, "PlayLadderSound", 0.5f, "DetachBucket", 1f, "HandCloth", 1f, "StopLadderSound"), "all");
		animal.bucketModel = Kit.Add<Animation>("LadderBucket", animal.transform, animal.transform.position).gameObject;
		foreach (string clip in new[] { "all", "place_bucket" }) animal.bucketModel.animation.AddClip(Kit.Clip(clip, 1), clip);
		Kit.Add<CleanWindowLadderScript>("Ladder").gameObject.AddComponent<Animation>().clip = Kit.Clip("ladder", 1, 0.5f, "CallAnimalAnimation");
		Hand(null);
		Kit.Box("Bucket", null, BucketAt, new Vector3(1.5f, 1.5f, 0.5f)).AddComponent<CleanWindowBucketScript>();
		Kit.Box("WaterDip", null, BucketAt + new Vector3(0, 0, 1), new Vector3(1, 1, 0.5f)).AddComponent<CleanWindowWaterDip>();
		Kit.Point("JumpHeight", Kit.Add<CleanWindowBGAnimalScript>("BGAnimal", null, new Vector3(4, 2, 6)).transform, new Vector3(4, 3, 6));
		foreach (string sound in new[] { "WipingSound", "DippingSound", "ClimbLadderSound", "PlaceBucketSound" }) Kit.Sound(sound);
		Kit.Point("BucketModel", null, BucketAt);
		Kit.Point("EndingClothPos", null, BucketAt + new Vector3(0, 1.5f, -1));
		Kit.Point("DippingCollider", null, BucketAt);
	}

	[Fact]
	public void CleanWindow_TheClothFromTheHandWipesOnlyWhenWet_TheStainGoesAndTheAnimalSmiles()
	{
		Kit.NewWorld();
		Kit.AnimalOwnClips.Add(Kit.Clip("Idle", 1));
		Kit.AnimalOwnClips.Add(Kit.AnimalClip("GentleSmile", 1, 1, "OnGentleSmileCompleted"));
		Kit.Play(MinigameType.Minigame13CleanWindow, AnimalType.Monkey, CleanWindowScene);
		HouseAnimal animal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
		Host.Run(2);   // up the ladder, the bucket set down, the cloth in the hand
		GameObject cloth = GameObject.Find("Cloth");
		Assert.Equal(GameObject.Find("PandaHand/Sprite/Anchor").transform, cloth.transform.parent);
		Animation stainFade = GameObject.Find("Stain").animation;
		Kit.Drag(cloth, new Vector3(1.5f, 0.5f, -1));
		Assert.Null(cloth.transform.parent);
		Kit.Drag(cloth, new Vector3(-1.5f, 0.5f, -1));   // wiped dry: the lower half does not count yet
		Host.Run(0.5f);
		Assert.False(stainFade.isPlaying);
		Kit.Drag(cloth, BucketAt + new Vector3(0, 0, -1));   // dipped
		Kit.Drag(cloth, new Vector3(1.5f, 1.5f, -1));
		Assert.False(stainFade.isPlaying);
		Kit.Drag(cloth, new Vector3(-1.5f, 1.5f, -1));   // the upper half, wet
		Assert.True(stainFade.isPlaying);
		Host.Run(1.5f);   // faded, the animal behind the window jumps up and smiles
		Assert.True(animal.IsPlayingAnimation("GentleSmile"));
		Kit.AssertCompleted(MinigameType.Minigame13CleanWindow);
	}

	[Fact]
	public void CleanWindow_TheHandHoldsTheClothOverTheWater_TheClothStaysInTheHand()
	{
		Kit.NewWorld();
		Kit.AnimalOwnClips.Add(Kit.Clip("Idle", 1));
		Kit.Play(MinigameType.Minigame13CleanWindow, AnimalType.Monkey, () =>
		{
			CleanWindowScene();
			// The hand brings the cloth in over the water in the bucket.
			GameObject.Find("PandaHand").transform.position = BucketAt + new Vector3(0, 0.3f, -1);
		});
		Host.Run(2);
		Transform cloth = GameObject.Find("Cloth").transform, anchor = GameObject.Find("PandaHand/Sprite/Anchor").transform;
		Assert.Equal(anchor, cloth.parent);
		Assert.Equal(anchor.position, cloth.position);
	}

	// ---- 14 Fix the toys: three toys in a row, each with its four slots (triggers, deep enough to reach the parts
	// brought forward, on the layer that touches pass through) and four parts; the floor below.
	static FixToysBehaviour Toy(FixToysParts.Toys type, Transform parent)
	{
		FixToysBehaviour toy = Kit.Add<FixToysBehaviour>(type.ToString(), parent);
		toy.toysType = type;
		foreach (FixToysParts.Parts kind in System.Enum.GetValues(typeof(FixToysParts.Parts)))
		{
			int i = (int)kind;
			Vector3 slot = new Vector3((i % 2 == 0 ? -1 : 1) * (i < 2 ? 1 : 0.4f), i < 2 ? 0.8f : -0.8f, 0);
			GameObject box = Kit.Box(kind + "Slot", toy.transform, slot, new Vector3(0.6f, 0.6f, 4));
			box.layer = 2;
			box.GetComponent<BoxCollider>().center = new Vector3(0, 0, -1);
			box.collider.isTrigger = true;
			FixToyPartTrigger trigger = box.AddComponent<FixToyPartTrigger>();
			trigger.partTrigger = kind;
			trigger.toysID = type;
			trigger.parentToy = toy;

			Vector3 at = slot - new Vector3(0, 0.2f, 0);
			FixToysParts part = Kit.Point(kind.ToString(), toy.transform, at).gameObject.AddComponent<FixToysParts>();
			part.gameObject.AddComponent<Rigidbody>();
			part.gameObject.AddComponent<PhysicDrag>();
			part.partType = kind;
			part.toysType = type;
			Kit.Box("TouchPoint", part.transform, at + new Vector3(0, 0, -0.3f), new Vector3(0.3f, 0.3f, 0.1f)).AddComponent<UnityInputDetectorBehaviour>();
			Kit.Point("AttachPoint", part.transform, slot);
			Kit.Sparks(part.transform);
			GameObject sprite = Kit.Box("Sprite", part.transform, at, new Vector3(0.4f, 0.6f, 0.1f));
			sprite.AddComponent<tk2dSprite>();
			sprite.AddComponent<FixToyPartsCollider>().toyPart = part;
		}
		return toy;
	}

	static void FixToysScene()
	{
		Game14Step1 step = Kit.FirstStep<Game14Step1>();
		Kit.Sparks(step.transform);
		string[] points = { "FirstPoint", "SecondPoint", "ThirdPoint" };
		for (int i = 0; i < 3; i++) Kit.Point(points[i], step.transform, new Vector3(4 * i - 4, 1, 0));
		Kit.Point("PointBringPartsForward", step.transform, new Vector3(0, 0, -0.5f));
		Kit.Point("AttachPoint", step.transform, Vector3.zero);
		Kit.Box("FrontCollider", null, new Vector3(0, 0, -5), new Vector3(14, 10, 0.1f));
		foreach (string sound in new[] { "TearPartsSound", "ConnectPartsSound", "WrongPartSound", "PartPickUpSound" }) Kit.Sound(sound);
		Kit.Box("Floor", null, new Vector3(0, -4, 0), new Vector3(14, 1, 10));
		// The toy prefabs (assets: kept under an inactive holder).
		Transform prefabs = Kit.Prefabs();
		foreach (FixToysParts.Toys type in new[] { FixToysParts.Toys.Barbie, FixToysParts.Toys.Panda, FixToysParts.Toys.Robot })
			step.toysPrefabs.Add(Toy(type, prefabs));
	}

	// Touches the part and lets it go with its attach point over the point.
	static void DragPart(FixToysParts part, Vector3 attachAt)
	{
		Transform touch = part.transform.Find("TouchPoint"), attach = part.transform.Find("AttachPoint");
		Kit.Drag(touch.position, attachAt - attach.position + touch.position);
		Host.Run(0.5f);
	}

	[Fact]
	public void FixToys_EveryPartPutBackOnItsOwnToy_APartOnAnotherToyIsShakenOff()
	{
		Kit.NewWorld();
		Random.seed = 14;
		Kit.Play(MinigameType.Minigame14FixToys, AnimalType.Elephant, FixToysScene);
		Host.Run(2);   // the toys come with their parts, and some parts drop to the floor
		FixToysBehaviour[] toys = UnityObjectHelper.FindObjectsByType<FixToysBehaviour>();
		FixToysParts[] parts = UnityObjectHelper.FindObjectsByType<FixToysParts>();
		FixToyPartTrigger[] slots = UnityObjectHelper.FindObjectsByType<FixToyPartTrigger>();
		Assert.Equal(3, toys.Length);
		Assert.Contains(toys, t => t.count < 4);

		// A fallen part put on the free slot of its kind on another toy: it shakes and falls, the slot stays free.
		var wrong = (from p in parts where !p.IsAttached() from t in slots
			where t.partTrigger == p.partType && t.toysID != p.toysType && !t.isOccupied select new { part = p, slot = t }).First();
		int count = wrong.slot.parentToy.count;
		DragPart(wrong.part, wrong.slot.transform.position);
		Host.Run(1);
		Assert.False(wrong.part.IsCorrectPart());
		Assert.False(wrong.slot.isOccupied);
		Assert.Equal(count, wrong.slot.parentToy.count);
		Assert.True(wrong.part.transform.position.y < -2);
		// Its own part then takes that slot; picking the fallen stranger up later leaves the slot held.
		DragPart(parts.First(p => p.toysType == wrong.slot.toysID && p.partType == wrong.slot.partTrigger), wrong.slot.transform.position);
		Assert.True(wrong.slot.isOccupied);
		DragPart(wrong.part, new Vector3(wrong.part.transform.position.x, -2.5f, 0));
		Assert.True(wrong.slot.isOccupied);

		// Each part that is not on its own toy goes onto its slot there, a stranger on that slot first moved aside.
		for (int i = 0; i < 24 && toys.Any(t => t.count != 4); i++)
		{
			FixToysParts part = parts.First(p => !(p.IsAttached() && p.IsCorrectPart()));
			FixToyPartTrigger home = slots.First(t => t.toysID == part.toysType && t.partTrigger == part.partType);
			FixToysParts stranger = parts.FirstOrDefault(p => p != part && p.IsAttached() && p.attachedToTrigger == home);
			if (stranger != null) DragPart(stranger, new Vector3(stranger.transform.position.x, -2.5f, 0));
			DragPart(part, home.transform.position);
		}
		Assert.All(toys, t => Assert.Equal(4, t.count));
		Kit.AssertCompleted(MinigameType.Minigame14FixToys);
	}
}
