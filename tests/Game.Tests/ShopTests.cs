using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The toy shop: rewardsystem built from the objects its scripts look up (art left blank), opened as the house
// opens it, with taps, drags and swipes fed through the engine stand-in's Input.
[Collection("Host")]
public class ShopTests
{
	// Stands for the house on main (built whole in the house tests): it hears the piggy bank as
	// House.OnPiggyBankTouched does and opens the shop.
	public class PiggybankListener : MonoBehaviour
	{
		void Start() { UnityObjectHelper.FindObjectByType<HousePiggybank>().AddEventListener(gameObject); }
		void OnPiggyBankTouched(HousePiggybank piggybank) { HouseLoader.LoadRewardSystem(); }
	}

	static readonly string[] Toys = "Football Basketball Spinwheel Rabbit Donkey Cube Lego Bear Drum Penguin Guitar Racecar Violin Pandacar Policecar Sax Rocket Bus Duck Phone".Split(' ');
	// The main camera's width in world units (orthographic size 5 on 1024 x 768).
	static float ViewWidth { get { return 10f * Screen.width / Screen.height; } }

	// A new process on a save holding the shop's string (coins, then the ids of the owned toys); the shop is
	// opened as the house opens it and its loading ends.
	static void Open(string rewardsData)
	{
		Kit.NewWorld();
		PersistentData.GetData().rewardsData = rewardsData;
		PersistentData.GetData().Save();
		Kit.Restart();
		Host.RegisterScene(HouseLevelName.rewardSystem, RewardSystemScene);
		Host.Step();
		HouseLoader.LoadRewardSystem();
		Host.Run(2);
	}

	// The pages (three toy points each, at y 1.5) in the page scroller (y 0.5 to 4.5), the bar in the shop
	// scroller (y -4.5 to -2.5), the balance, the sounds, and the prefabs under an inactive holder (assets, out of
	// the scene's play). The left middle of the screen stays free for the back button.
	static void RewardSystemScene()
	{
		Camera camera = Kit.MainCamera(new Vector3(0, 0, -10));
		Kit.Add<RewardScene>("RewardScene").usedCamera = camera;
		foreach (string sound in Toys.Select(toy => toy + "Sound").Concat(new[] { "ScrollingSound", "BuyingSound" }))
		{
			AudioSource source = Kit.Sound(sound);
			source.playOnAwake = false;
			source.clip = new AudioClip(sound, 1);
		}
		Transform prefabs = Kit.Prefabs();
		GameObject slot = Slot(prefabs);
		RewardPage page = Kit.Add<RewardPage>("Page", prefabs);
		page.toySlotPrefab = slot;
		for (int i = 0; i < 3; i++) Kit.Add<RewardToyPoint>("Point" + i, page.transform, new Vector3(4 * i - 4, 1.5f, -0.5f)).id = i;
		ShopAssortmentBar bar = Kit.Add<ShopAssortmentBar>("Bar", prefabs);
		bar.toySlotPrefab = slot;

		GameObject pages = Kit.Box("PageScroller", null, new Vector3(0, 2.5f, 0), new Vector3(ViewWidth, 4, 0.1f));
		pages.AddComponent<PagedSwipeContainer>();
		Transform pageContent = Kit.Box("contentcontainer", pages.transform, new Vector3(-ViewWidth / 2, 2.5f, 0), new Vector3(1, 4, 0.1f)).transform;
		RewardSystem system = Kit.Add<RewardSystem>("RewardSystem", pageContent);
		system.camera = camera;
		system.pagePrefab = page.gameObject;
		system.barPrefab = bar.gameObject;
		GameObject shop = Kit.Box("ShopScroller", null, new Vector3(0, -3.5f, 0), new Vector3(1, 2, 0.1f));
		shop.AddComponent<SwipeContainer>();
		Kit.Point("contentcontainer", shop.transform, shop.transform.position);

		RewardMoneyBalance balance = Kit.Add<RewardMoneyBalance>("MoneyBalance", null, new Vector3(0, 4.5f, -1));
		Kit.Point("CoinSpawnPosition", balance.transform, new Vector3(0, 4, -1));
		Kit.Add<tk2dTextMesh>("Amount", balance.transform);
		balance.coinPrefab = Kit.Add<MeshRenderer>("Coin", prefabs).gameObject;
	}

	// A toy slot: the toy (collider, detector, collider listener, drag, sprite), price, store box, shadows, sparkle.
	static GameObject Slot(Transform prefabs)
	{
		ToySlot slot = Kit.Add<ToySlot>("Slot", prefabs);
		slot.gameObject.AddComponent<ParticleSystem>();
		GameObject toy = Kit.Box("Toy", slot.transform, Vector3.zero, Vector3.one);
		toy.AddComponent<UnityInputDetectorBehaviour>();
		toy.AddComponent<ColliderEventListener>();
		toy.AddComponent<PhysicDrag>();
		toy.AddComponent<tk2dAnimatedSprite>();
		Kit.Add<tk2dTextMesh>("Price", slot.transform);
		Kit.Add<tk2dSprite>("FrontSprite", Kit.Point("StoreBox", slot.transform, Vector3.zero));
		slot.smallShadow = Kit.Add<MeshRenderer>("SmallShadow", slot.transform);
		slot.bigShadow = Kit.Add<MeshRenderer>("BigShadow", slot.transform);
		return slot.gameObject;
	}

	static IEnumerable<ToySlot> Slots(bool onPages)
	{
		return Object.FindObjectsOfType<ToySlot>().Where(slot => (slot.transform.parent.GetComponent<RewardPage>() != null) == onPages);
	}

	static GameObject BarToy(string name) { return Slots(false).Single(slot => slot.GetToy().GetName() == name).transform.Find("Toy").gameObject; }

	static string[] PageToys() { return Slots(true).Select(slot => slot.GetToy().GetName()).ToArray(); }

	static string Balance() { return UnityObjectHelper.FindObjectByType<RewardMoneyBalance>().GetComponentInChildren<tk2dTextMesh>().text; }

	[Fact]
	public void TheShopOpens_FromThePiggyBankOnMain_WithTheBackButton()
	{
		Kit.NewWorld();
		Host.RegisterScene(HouseLevelName.main, () => {
			Kit.MainCamera(new Vector3(0, 0, -10));
			HousePiggybank bank = Kit.Add<HousePiggybank>("Piggybank", null, new Vector3(3, -2, 0));
			bank.gameObject.AddComponent<Animation>();
			Kit.Box("Body", bank.transform, bank.transform.position, Vector3.one).AddComponent<UnityInputDetectorBehaviour>();
			Kit.Add<PiggybankListener>("House");
		});
		Host.RegisterScene(HouseLevelName.rewardSystem, RewardSystemScene);
		Host.Step();
		HouseLoader.LoadMain();
		Host.Run(2);
		Kit.Tap(GameObject.Find("Piggybank"));
		Host.Run(2);
		Assert.Equal(HouseLevelName.rewardSystem, Application.loadedLevelName);
		Assert.NotNull(UnityObjectHelper.FindObjectByType<BackButton>());
		Assert.Equal(20, Slots(false).Count());
	}

	[Fact]
	public void BuyAToy_ByTapOrByDragOntoAPage_PaysAndSaves_ASecondCopyIsAllowed_WhatCannotBePaidIsRefused()
	{
		Open("5");
		Kit.Tap(BarToy("Football"));   // costs 2: to the first free point of the last page
		Host.Run(1);
		Assert.Equal("3,0", PlayerPrefs.GetString("rewardsData"));
		Assert.Equal("3", Balance());
		Assert.Equal(new[] { "Football" }, PageToys());

		GameObject football = BarToy("Football");
		Vector3 home = football.transform.position;
		Kit.Drag(football, new Vector3(3.5f, 1, 0));   // near the page's third point
		Host.Run(1);
		Assert.Equal(home, football.transform.position);
		Assert.Equal("1,0,0", PlayerPrefs.GetString("rewardsData"));
		Assert.Equal("1", Balance());
		Assert.Equal(4, Slots(true).Last().transform.position.x, 3);
		Assert.Equal(0.5f, BarToy("Basketball").GetComponent<tk2dAnimatedSprite>().color.a);

		Kit.Tap(BarToy("Basketball"));   // costs 2
		Kit.Drag(BarToy("Basketball"), new Vector3(0, 1, 0));
		Host.Run(1);
		Assert.Equal(1, RewardManager.GetManager().GetCoinAmount());
		Assert.Equal("1,0,0", PlayerPrefs.GetString("rewardsData"));
		Assert.Equal(new[] { "Football", "Football" }, PageToys());
	}

	[Fact]
	public void TapABoughtToy_PlaysItsSound()
	{
		Open("0,5");
		AudioSource sound = GameObject.Find("CubeSound").audio;
		Assert.False(sound.isPlaying);
		Kit.Tap(Slots(true).Single().transform.Find("Toy").gameObject);
		Assert.True(sound.isPlaying);
	}

	[Fact]
	public void SwipeThePagesBackFromTheLastPage_AndTheBarWithItsScrollingSound()
	{
		Open("0,0,1,2,3");   // four toys on two pages; the shop opens on the last
		PagedSwipeContainer pages = UnityObjectHelper.FindObjectByType<PagedSwipeContainer>();
		Transform pageContent = pages.transform.Find("contentcontainer");
		Assert.Equal(1, pages.GetCurrentPage());
		Assert.Equal(-1.5f * ViewWidth, pageContent.position.x, 3);
		Kit.Drag(new Vector3(-4, 1, 0), new Vector3(4, 1, 0));
		Host.Run(1);
		Assert.Equal(0, pages.GetCurrentPage());
		Assert.Equal(-0.5f * ViewWidth, pageContent.position.x, 3);

		Transform barContent = UnityObjectHelper.FindObjectByType<SwipeContainer>().transform.Find("contentcontainer");
		Kit.Drag(new Vector3(4, -4.3f, 0), new Vector3(-2, -4.3f, 0));
		Assert.Equal(-0.5f * ViewWidth - 6, barContent.position.x, 3);
		Assert.True(GameObject.Find("ScrollingSound").audio.isPlaying);
	}

	[Fact]
	public void Back_ReturnsToMain_ButNotOnAPressThatComesDuringALongSwipe()
	{
		Open("0");
		Transform back = UnityObjectHelper.FindObjectByType<BackButton>().transform;
		Vector3 button = back.Find("ButtonCamera").camera.WorldToScreenPoint(back.Find("Button").position);
		Host.TouchDown(Kit.Screen(new Vector3(4, -4.3f, 0)));   // the bar swiped by a quarter screen...
		Host.Step();
		Host.TouchMove(Kit.Screen(new Vector3(1, -4.3f, 0)));
		Host.Step();
		Host.TouchDown(button, 1);   // ...and back pressed by a second finger
		Host.Step();
		Host.TouchUp(button, 1);
		Host.Run(2);
		Assert.Equal(HouseLevelName.rewardSystem, Application.loadedLevelName);

		Host.TouchUp(Kit.Screen(new Vector3(1, -4.3f, 0)));
		Host.Step();
		Kit.TapButton<BackButton>();
		Host.Run(2);
		Assert.Equal(HouseLevelName.main, Application.loadedLevelName);
	}

	[Fact]
	public void ARestart_ReadsTheCoinsAndTheOwnedToysBack()
	{
		Open("7,0,0,16");
		Assert.Equal(7, RewardManager.GetManager().GetCoinAmount());
		Assert.Equal("7", Balance());
		Assert.Equal(new[] { "Football", "Football", "Rocket" }, PageToys());
	}
}
