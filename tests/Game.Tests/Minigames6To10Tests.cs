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

	// OnStepsCompleted reached: main loaded, the completion saved; no script threw on the way.
	static void Completed(MinigameType minigame)
	{
		List<string> log = Kit.Log;
		Kit.AssertCompleted(minigame);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	// Prefabs (inspector fields) are kept under an inactive root: not in play, copied active.
	static Transform Prefabs()
	{
		Transform prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);
		return prefabs;
	}

	static AreaSparks Sparks(string name, Transform parent)
	{
		AreaSparks sparks = Kit.Add<AreaSparks>(name, parent, parent.position);
		Kit.Add<AudioSource>("Sound", sparks.transform);
		Kit.Add<ParticleSystem>("Particles", sparks.transform);
		return sparks;
	}

	static Animation Clips(GameObject owner, params AnimationClip[] clips)
	{
		Animation animation = owner.AddComponent<Animation>();
		animation.playAutomatically = false;
		foreach (AnimationClip clip in clips) animation.AddClip(clip, clip.name);
		return animation;
	}

	// A drag that rests a moment at its end before the finger lifts, as a body dragged by its rigidbody needs.
	static void Carry(Vector3 from, Vector3 to)
	{
		Vector2 a = Kit.Screen(from), b = Kit.Screen(to);
		Host.TouchDown(a);
		Host.Step();
		for (int i = 1; i <= 10; i++)
		{
			Host.TouchMove(Vector2.Lerp(a, b, i / 10f));
			Host.Step();
		}
		Host.Run(0.2f);
		Host.TouchUp(b);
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
		Sparks("BigAreaSparks", step.transform);
		foreach (string sound in new[] { "PlaceSound", "PickUpSound", "WrongMoveSound", "OpenFridgeDoorSound",
			"CloseFridgeDoorSound", "OpenNormalDoorSound", "CloseNormalDoorSound" })
			Kit.Add<AudioSource>(sound);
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

		Transform prefabs = Prefabs();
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
		Sparks("AreaSparks", grocery.transform);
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
		Carry(first.transform.position, Slot(wrong));
		Assert.True(animal.IsPlayingAnimation("ShakeHead"));
		Host.Run(1.5f);
		Assert.Equal(4, Loose().Count);

		for (int bag = 0; bag < 3; bag++)
		{
			for (int item = 0; item < 4; item++)
			{
				CategorizeGroceryScript grocery = Loose()[0];
				Carry(grocery.transform.position, Slot(Category(grocery.id)));
				Assert.False(grocery.collider.enabled);
				Host.Run(1);
			}
			Host.Run(2);
			Assert.Equal(bag < 2 ? 4 : 0, Loose().Count);   // the next bag's items are out
		}
		Completed(MinigameType.Minigame6SortGroceries);
	}
}
