using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Minigames 6 (sort groceries), 9 (clean the toilet) and 10 (clean the sink), each loaded through
// HouseLoader with its animal, played with touches and drags to OnStepsCompleted and the saved completion.
[Collection("Host")]
public class Minigames6To10Tests
{
	public Minigames6To10Tests() { Kit.NewWorld(); }

	// The finger goes down at the first point, moves through the others a little each frame, rests a moment
	// (a body dragged by its rigidbody catches up) and lifts.
	static void Stroke(float step, params Vector3[] points)
	{
		Host.TouchDown(Kit.Screen(points[0]));
		Host.Step();
		for (int p = 1; p < points.Length; p++)
			for (int i = 1, n = Mathf.CeilToInt(Vector3.Distance(points[p - 1], points[p]) / step); i <= n; i++)
			{
				Host.TouchMove(Kit.Screen(Vector3.Lerp(points[p - 1], points[p], i / (float)n)));
				Host.Step();
			}
		Host.Run(0.2f);
		Host.TouchUp(Kit.Screen(points[points.Length - 1]));
		Host.Step();
	}

	// ---- 6 Sort groceries

	static readonly CategorizeGroceryCategory[] Shelves = { CategorizeGroceryCategory.FruitVeggies, CategorizeGroceryCategory.Fridge,
		CategorizeGroceryCategory.Cleaning, CategorizeGroceryCategory.Bottles, CategorizeGroceryCategory.Dark };

	// Where a shelf slot of the category takes an item (on the items' plane, the slot behind it).
	static Vector3 Slot(CategorizeGroceryCategory category) { return new Vector3(-5 + 2.5f * Array.IndexOf(Shelves, category), 2.5f, 0); }

	// The category of a grocery id, as the shelf signs read (1-5 fruit, 6-11 fridge, 12-15 cleaning, 16-19 bottles, 20-23 dark).
	static CategorizeGroceryCategory Category(int id) { return Shelves[id <= 5 ? 0 : id <= 11 ? 1 : id <= 15 ? 2 : id <= 19 ? 3 : 4]; }

	// The kitchen from the front: the shelves of five categories up, a fridge door, the references (the
	// shelf signs), the table below; the bag manager puts each bag on the right, its items fall to the floor.
	static void GroceriesScene()
	{
		Camera camera = Kit.MainCamera(new Vector3(0, 0, -10));
		Game6Step1 step = Kit.Step<Game6Step1>("Step1", camera);
		step.mainCamera = camera;
		Kit.Add<CategorizeAnimalPoint>("CategorizeAnimalPoint", step.transform, new Vector3(-5, -3, 4));
		Kit.Sparks(step.transform, "BigAreaSparks");
		foreach (string sound in new[] { "PlaceSound", "PickUpSound", "WrongMoveSound", "OpenFridgeDoorSound",
			"CloseFridgeDoorSound", "OpenNormalDoorSound", "CloseNormalDoorSound" })
			Kit.Sound(sound);
		Kit.Point("InitialPosition", null, new Vector3(3, -2, 0));
		Kit.Box("Floor", null, new Vector3(0, -4.5f, 0), new Vector3(14, 1, 10));

		CategorizeReferencesManager references = Kit.Add<CategorizeReferencesManager>("References");
		for (int id = 1; id <= 23; id++)
		{
			CategorizeReferencesScript reference = Kit.Add<CategorizeReferencesScript>("Reference" + id, references.transform);
			reference.id = id;
			reference.gameObject.AddComponent<MeshRenderer>();
		}
		foreach (CategorizeGroceryCategory category in Shelves)
			Kit.Box(category + "Slot", null, Slot(category) + new Vector3(0, 0, 5), new Vector3(2, 1.5f, 1)).AddComponent<CategorizeSlotScript>().category = category;
		Kit.Box("TableSlot", null, new Vector3(-3, -2, 5), new Vector3(4, 1, 1)).AddComponent<CategorizeSlotScript>().category = CategorizeGroceryCategory.Table;
		Kit.Add<CategorizeDoorScript>("FridgeDoor", null, Slot(CategorizeGroceryCategory.Fridge) + new Vector3(0, 0, 4)).category = CategorizeGroceryCategory.Fridge;

		Transform prefabs = Kit.Prefabs();
		GameObject bag = Kit.Box("Bag", prefabs, new Vector3(4, -3, 0), new Vector3(5, 2, 1));
		CategorizeBagScript bagScript = bag.AddComponent<CategorizeBagScript>();
		bagScript.posItem1 = Kit.Point("PosItem1", bag.transform, new Vector3(2.2f, -3, 0));
		bagScript.posItem2 = Kit.Point("PosItem2", bag.transform, new Vector3(3.4f, -3, 0));
		bagScript.posItem3 = Kit.Point("PosItem3", bag.transform, new Vector3(4.6f, -3, 0));
		bagScript.posItem4 = Kit.Point("PosItem4", bag.transform, new Vector3(5.8f, -3, 0));
		bag.AddComponent<Animation>().clip = Kit.Clip("BagIn", 1, 1f, "OnAnimationEnd");

		GameObject grocery = Kit.Box("Grocery", prefabs, Vector3.zero, Vector3.one);
		grocery.AddComponent<Rigidbody>();
		grocery.AddComponent<PhysicDrag>().enabled = false;
		grocery.AddComponent<CategorizeGroceryScript>();
		Kit.Add<tk2dAnimatedSprite>("Sprite", grocery.transform).clips.Add(new tk2dSpriteAnimationClip("groceries", 23, 1, tk2dSpriteAnimationClip.WrapMode.Once));
		Kit.Sparks(grocery.transform);
		GameObject touchPoint = Kit.Point("TouchPoint", grocery.transform, Vector3.zero).gameObject;
		touchPoint.AddComponent<SphereCollider>().radius = 0.6f;
		touchPoint.AddComponent<UnityInputDetectorBehaviour>();
		Kit.Point("PutPoint", grocery.transform, Vector3.zero);

		CategorizeBagManager manager = Kit.Add<CategorizeBagManager>("BagManager");
		manager.bagPrefab = bag;
		manager.groceryPrefab = grocery;
	}

	// The items still to sort: out of their bag (draggable) and not locked on a shelf.
	static List<CategorizeGroceryScript> Loose()
	{
		return UnityObjectHelper.FindObjectsByTypeAsList<CategorizeGroceryScript>().Where(g => g.collider.enabled && g.GetComponent<PhysicDrag>().enabled).ToList();
	}

	[Fact]
	public void Minigame6SortGroceries_ItemOnAWrongShelfShakesBack_AllTwelveSortedClearTheStage()
	{
		Kit.AnimalClips.AddRange(new[] { Kit.Clip("Idle", 1), Kit.AnimalClip("HappyOnce", 1, 1, "OnHappyOnceCompleted"),
			Kit.AnimalClip("GentleSmile", 1, 1, "OnGentleSmileCompleted"), Kit.Clip("Happy", 1),
			Kit.AnimalClip("ShakeHead", 1, 1, "OnShakeHeadCompleted") });
		Kit.Play(MinigameType.Minigame6SortGroceries, AnimalType.Raccoon, GroceriesScene);
		Host.Run(1);
		HouseAnimal animal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
		Assert.Equal(12, UnityObjectHelper.FindObjectsByTypeAsList<CategorizeReferencesScript>().Count(r => r.renderer.enabled));   // the signs of the twelve picked

		// A wrong shelf: the item shakes, the animal shakes its head, the item goes back.
		CategorizeGroceryScript first = Loose()[0];
		CategorizeGroceryCategory wrong = Shelves.First(c => c != Category(first.id));
		Stroke(0.3f, first.transform.position, Slot(wrong));
		Assert.True(animal.IsPlayingAnimation("ShakeHead"));
		Host.Run(1.5f);
		Assert.Equal(4, Loose().Count);

		for (int bag = 0; bag < 3; bag++)
		{
			for (int item = 0; item < 4; item++)
			{
				CategorizeGroceryScript grocery = Loose()[0];
				Stroke(0.3f, grocery.transform.position, Slot(Category(grocery.id)));
				Assert.False(grocery.collider.enabled);
				Host.Run(1);
			}
			Host.Run(2);
			Assert.Equal(bag < 2 ? 4 : 0, Loose().Count);   // the next bag's items are out
		}
		Kit.AssertCompletedWithoutExceptions(MinigameType.Minigame6SortGroceries);
	}

	// From the tool to the 4 x 4 square of dirt in the middle, then to and fro over it in rows 0.8 apart.
	static Vector3[] Rows(Vector3 tool)
	{
		List<Vector3> points = new List<Vector3> { tool };
		for (int row = 0; row < 5; row++)
		{
			points.Add(new Vector3(row % 2 == 0 ? -1.8f : 1.8f, -1.6f + 0.8f * row, tool.z));
			points.Add(new Vector3(row % 2 == 0 ? 1.8f : -1.8f, -1.6f + 0.8f * row, tool.z));
		}
		return points.ToArray();
	}

	// A square of dirt (4 x 4, uv 0..1) facing the camera, with its own texture and a MeshCollider.
	static GameObject Dirt(string name, Transform parent, Vector3 at, int texels)
	{
		return Kit.Quad(name, parent, at, 4, Kit.Filled(texels, new Color(0.4f, 0.3f, 0.2f, 1)));
	}

	// ---- 9 Clean the toilet

	static readonly Vector3 Nozzle = new Vector3(0.8f, 0.5f, 0);   // the spray's germ detect point, from its middle

	// The bowl seen from above (z goes down into it): the dirt ring in the middle, the water on the right
	// with two germs over it, the panda's hand bottom left bringing the spray then the brush, the flush
	// switch top left.
	static void ToiletScene()
	{
		Game9Step1 step = Kit.FirstStep<Game9Step1>();
		Transform s = step.transform;
		step.areaSparks = Kit.Sparks(s);
		Kit.Add<ToiletGameEventManager>("EventManager");
		Kit.Sound("BacterialEvilLaugh");
		Kit.Sound("BacterialScream");
		for (int i = 1; i <= 3; i++) Kit.Sound("BacterialScream" + i).gameObject.AddComponent<AudioVolumeControl>();
		Vector3 hand = new Vector3(-5, -3, -1);
		// The panda's hand that brings the tools in: it stops at OnHandIn until the tool is taken.
		Kit.Hand<PandaHand>("PandaHand", s, hand, Kit.Clip("HandIn", 2, 1f, "OnHandIn", 2f, "OnHandOver"));

		Vector3 outside = new Vector3(-8, -6, -1);
		GameObject spray = Kit.Box("ToiletSpray", s, hand, new Vector3(1, 1, 0.4f));
		spray.AddComponent<Drag>();
		Kit.Clips(spray, Kit.Clip("toiletspray", 0.3f, 0.3f, "StopParticle"));
		ToiletSpray sprayScript = spray.AddComponent<ToiletSpray>();
		sprayScript.moveOutPosition = Kit.Point("SprayOut", s, outside);
		sprayScript.bacterialDetectPosition = Kit.Point("Nozzle", spray.transform, hand + Nozzle);
		sprayScript.particles = Kit.Add<ParticleSystem>("SprayParticles", spray.transform, hand);
		Kit.Sound("SpraySound", spray.transform);

		GameObject dirt = Dirt("Dirt", null, new Vector3(0, 0, 2), 64);
		dirt.AddComponent<Painting3D>();
		ToiletDirtyCleaner cleaner = Kit.Add<ToiletDirtyCleaner>("DirtyCleaner");
		cleaner.dirtyPart = dirt;
		cleaner.bubbleParticle = Kit.Add<ParticleSystem>("Bubbles", cleaner.transform);
		cleaner.uvRepositionTreshold = 0.3f;
		cleaner.fadeOutPercentage = 80;

		GameObject brush = Kit.Box("ToiletBrush", s, outside, new Vector3(1.2f, 1.2f, 0.2f));
		brush.AddComponent<UnityInputDetectorBehaviour>();
		ToiletBrush brushScript = brush.AddComponent<ToiletBrush>();
		brushScript.brush = Kit.Box("brush", brush.transform, outside, new Vector3(0.3f, 0.3f, 0.3f)).transform;
		brushScript.brush.collider.enabled = false;
		brushScript.headPosition = Kit.Point("Head", brushScript.brush, outside);
		brushScript.rotateCenter = Kit.Point("RotateCenter", s, new Vector3(0, 0, 6));
		brushScript.waterCenter = Kit.Point("WaterCenter", s, new Vector3(0, 0, 2));
		brushScript.dirtyPart = dirt;
		brushScript.moveOutPosition = Kit.Point("BrushOut", s, outside);
		brushScript.CenterAreaRadius = 0.3f;
		brushScript.heightOffset = 0.1f;
		brushScript.centerOffset = 0.3f;
		brushScript.brushMaxScale = 1.5f;
		Kit.Sound("BrushSound", brush.transform);

		GameObject flush = Kit.Box("ToiletSwitch", s, new Vector3(-5, 3, -1), new Vector3(1, 1, 0.2f));
		flush.AddComponent<UnityInputDetectorBehaviour>();
		flush.AddComponent<HingeJoint>().useSpring = true;
		ToiletSwitch switchScript = flush.AddComponent<ToiletSwitch>();
		switchScript.highlightParticle = Kit.Add<ParticleSystem>("Highlight", flush.transform, flush.transform.position);
		switchScript.highlightParticle.gameObject.AddComponent<MeshRenderer>();
		Kit.Sound("SwitchSound", flush.transform);

		// The water: its local y points up out of the bowl (-z), as it sinks along -y.
		GameObject water = Kit.Box("Water", null, new Vector3(4.5f, 0, 3), new Vector3(3, 0.5f, 4));
		water.transform.rotation = Quaternion.Euler(-90, 0, 0);
		ToiletWaterCollider waterScript = water.AddComponent<ToiletWaterCollider>();
		waterScript.targetHeight = 3.5f;
		waterScript.heightOffset = 0.05f;
		waterScript.waterRender = Kit.Add<MeshRenderer>("WaterRender", water.transform, water.transform.position).gameObject;
		Kit.Clips(waterScript.waterRender, Kit.Clip("flush", 1));
		Kit.Sound("FlushSound", water.transform);

		Transform prefabs = Kit.Prefabs();
		GameObject germ = Kit.Point("Germ", prefabs, Vector3.zero).gameObject;
		germ.AddComponent<Rigidbody>();
		germ.AddComponent<SphereCollider>().radius = 0.4f;
		Kit.Clips(germ, Kit.Clip("ToiletBacterialScared", 0.5f), Kit.Clip("ToiletBacterialIdle", 1));
		ToiletBacteria germScript = germ.AddComponent<ToiletBacteria>();
		germScript.maxHeight = 4;
		germScript.minScale = 0.5f;
		ToiletBacteriaManager germs = Kit.Add<ToiletBacteriaManager>("BacteriaManager");
		germs.bacteriaPrefabs = new[] { germ.transform, germ.transform };
		germs.spawnPosition.Add(Kit.Point("Spawn1", germs.transform, new Vector3(4, 1.2f, 0)));
		germs.spawnPosition.Add(Kit.Point("Spawn2", germs.transform, new Vector3(4, -1.2f, 0)));
	}

	[Fact]
	public void Minigame9CleanToilet_FlushBeforeCleaningDoesNothing_SprayTheGermsScrubTheDirtFlush()
	{
		Kit.Play(MinigameType.Minigame9CleanToilet, AnimalType.Raccoon, ToiletScene);
		Host.Run(1.5f);
		ToiletSpray spray = UnityObjectHelper.FindObjectByType<ToiletSpray>();
		Assert.Equal("Anchor", spray.transform.parent.name);
		HingeJoint flush = UnityObjectHelper.FindObjectByType<HingeJoint>();
		Kit.Tap(flush.gameObject);
		Assert.False(flush.useMotor);   // the switch takes no touch before the bowl is clean

		List<ToiletBacteria> germs = UnityObjectHelper.FindObjectsByTypeAsList<ToiletBacteria>();
		Stroke(0.1f, spray.transform.position, germs[0].transform.position - Nozzle, germs[1].transform.position - Nozzle);
		Assert.All(germs, g => Assert.True(g.IsDropped()));
		Host.Run(3);
		ToiletBrush brush = UnityObjectHelper.FindObjectByType<ToiletBrush>();
		Assert.Equal("Anchor", brush.transform.parent.name);   // the spray went out, the brush came

		Stroke(0.2f, Rows(brush.transform.position));
		Host.Run(1.5f);
		Assert.Equal(GameObject.Find("BrushOut").transform.position, brush.transform.position);   // clean: the brush goes out

		Kit.Tap(flush.gameObject);
		Assert.True(flush.useMotor);
		Kit.AssertCompletedWithoutExceptions(MinigameType.Minigame9CleanToilet);
	}

	// ---- 10 Clean the sink

	// The sink from the front: its basin (the rub collider) behind a square of dirt, the plug under the
	// murky water in the middle, the chain hanging on the left, the sponge waiting off the right edge.
	static void SinkScene()
	{
		Game10Step1 step = Kit.FirstStep<Game10Step1>();
		Transform s = step.transform;
		step.areaSparks = Kit.Sparks(s);
		step.cleanDirt = Kit.Add<SinkCleanDirt>("CleanDirt", s);
		step.cleanDirt.rubCollider = Dirt("Basin", s, new Vector3(0, 0, 3), 4).collider as MeshCollider;
		step.cleanDirt.dirtParent = Kit.Point("DirtParent", s, Vector3.zero).gameObject;
		step.sinkCutOutImage = Kit.Add<SinkCutOutImage>("Dirt", step.cleanDirt.dirtParent.transform, new Vector3(0, 0, 2));
		step.sinkCutOutImage.maskTexSizeX = 128;   // wider than the dirt's 64 texels
		step.sinkCutOutImage.maskTexSizeY = 64;
		step.sinkCutOutImage.stampTex = Kit.Filled(16, Color.white);
		step.sinkCutOutImage.gameObject.AddComponent<tk2dSprite>().scale = new Vector3(4, 4, 1);
		step.sinkCutOutImage.renderer.sharedMaterial = new Material(Shader.Find("Diffuse")) { mainTexture = Kit.Filled(64, new Color(0.3f, 0.3f, 0.2f, 1)) };
		Kit.Sound("ScrubSound", step.cleanDirt.transform);
		GameObject sponge = Kit.Box("Sponge", s, new Vector3(8, -3, -1), new Vector3(1, 1, 0.4f));
		sponge.AddComponent<Rigidbody>().isKinematic = true;
		step.cleanDirt.sponge = sponge.AddComponent<PhysicDrag>();
		step.cleanDirt.cleanPoint = Kit.Point("CleanPoint", sponge.transform, sponge.transform.position);
		step.cleanDirt.dirtySponge = Kit.Add<tk2dSprite>("DirtySponge", sponge.transform, sponge.transform.position);
		step.cleanDirt.spongeMovingTarget = Kit.Point("SpongeIn", s, new Vector3(4, -3, -1));
		step.cleanDirt.spongeOriginalPosition = Kit.Point("SpongeOut", s, sponge.transform.position);

		step.water = Kit.Add<SinkWater>("Water", s, new Vector3(0, 0, 1));
		Kit.Clips(step.water.gameObject, Kit.Clip("swirl", 1));
		SkinnedMeshRenderer swirl = Kit.Add<SkinnedMeshRenderer>("ExtraSwirl", step.water.transform, new Vector3(0, 0, 1));
		swirl.sharedMesh = new Mesh();
		swirl.sharedMaterial = new Material(Shader.Find("Diffuse"));
		step.water.extraSwirlFade = swirl.gameObject.AddComponent<SinkFade>();
		step.water.extraSwirl = Kit.Clips(swirl.gameObject, Kit.Clip("swirl-1", 2));
		step.water.waterDownAudioSource = Kit.Sound("WaterDownSound", step.water.transform);

		GameObject plug = Kit.Box("Plug", s, new Vector3(0, -0.5f, 1.5f), new Vector3(0.6f, 0.6f, 0.3f));
		SinkVavle valve = plug.AddComponent<SinkVavle>();
		valve.drag = plug.AddComponent<PhysicDrag3d>();
		valve.movingTarget = Kit.Point("PlugOut", s, new Vector3(1.5f, 1.5f, 1.5f));
		Kit.Sound("UnplugSound", plug.transform);

		GameObject chain = Kit.Point("Chain", s, new Vector3(-2, 1, 1)).gameObject;
		step.chain = chain.AddComponent<SinkChain>();
		step.chain.chainMaterial = new PhysicMaterial("Chain");
		step.chain.gravity = new Vector3(0, -9.8f, 0);
		step.chain.mass = 1;
		step.chain.valve = plug.transform;
		step.chain.draggingDistance = 150;
		GameObject link = Kit.Box("Link", chain.transform, new Vector3(-2, 1, 1), new Vector3(0.3f, 0.6f, 0.3f));
		link.AddComponent<Rigidbody>();
		link.AddComponent<PhysicDrag>();
		Kit.Box("Hook", s, new Vector3(-2, 0.6f, 1), new Vector3(0.6f, 0.2f, 0.6f));   // the chain's rest, for want of joints

		step.findingVavle = Kit.Box("FindingValve", s, new Vector3(0, 0, 2.5f), new Vector3(5, 4, 0.2f)).AddComponent<SinkFindingValve>();
		step.findingVavle.gameObject.AddComponent<UnityInputDetectorBehaviour>();
		step.findingVavle.valve = valve;
		step.findingVavle.sinkChain = step.chain;
		step.findingVavle.dirtyZ = Kit.Point("DirtyZ", s, new Vector3(0, 0, 2));
		step.findingVavle.bubbles = Kit.Add<ParticleSystem>("Bubbles", s);
		step.findingVavle.draggingDistance = 1.5f;
		Kit.Sound("BubbleSound", step.findingVavle.transform);
		step.findingVavle.waterRings = Kit.Add<SinkWaterRings>("WaterRings", s);
		step.findingVavle.waterRings.gameObject.AddComponent<ParticleSystem>();
		step.findingVavle.waterRings.subParticle = Kit.Add<ParticleSystem>("SubRings", step.findingVavle.waterRings.transform);
	}

	[Fact]
	public void Minigame10CleanSink_PlugPulledTooLittleGoesBack_ChainPulledDrains_SpongeWipesTheDirt()
	{
		Kit.Play(MinigameType.Minigame10CleanSink, AnimalType.Raccoon, SinkScene);
		SinkVavle plug = UnityObjectHelper.FindObjectByType<SinkVavle>();
		Vector3 plugAt = plug.transform.position;
		Kit.Drag(plug.gameObject, plugAt + new Vector3(0.8f, 0, 0));
		Assert.False(plug.drag.enabled);   // not far enough: it goes back into the drain
		Host.Run(0.5f);
		Assert.Equal(plugAt, plug.transform.position);

		GameObject link = GameObject.Find("Link");
		link.transform.rotation = Quaternion.Euler(0, 0, 180);   // a link turned over still hangs down on its hook
		Vector3 linkAt = link.transform.position;
		Host.Run(0.5f);
		Assert.Equal(linkAt, link.transform.position);
		Stroke(0.3f, link.transform.position, link.transform.position + new Vector3(-2, 2, 0));
		Host.Run(2);
		Assert.Equal(GameObject.Find("PlugOut").transform.position, plug.transform.position);
		SinkCleanDirt cleaner = UnityObjectHelper.FindObjectByType<SinkCleanDirt>();
		Assert.True(cleaner.sponge.enabled);   // drained: the sponge came in

		Stroke(0.2f, Rows(cleaner.sponge.transform.position));
		Assert.False(cleaner.sponge.enabled);
		Texture2D mask = (Texture2D)UnityObjectHelper.FindObjectByType<SinkCutOutImage>().renderer.sharedMaterial.GetTexture("_MaskTex");
		Assert.True(mask.GetPixels().Count(p => p.a > 0) <= mask.width * mask.height / 10);   // the wiped dirt is cut out of the mask
		Kit.AssertCompletedWithoutExceptions(MinigameType.Minigame10CleanSink);
	}
}
