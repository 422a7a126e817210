using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays bought toys out on horizontal pages one screen wide and builds the shop bar. Pages sit at x
/// = index * screen width, so page 2 on a 10-unit-wide screen is at x = 20.
/// </summary>
public class RewardSystem : MonoBehaviour {
	public GameObject pagePrefab;
	public GameObject barPrefab;

	public Camera camera;

	// ID Count
	private int pages = 0;

	/// <summary>
	/// Toys already owned; each becomes one slot when the scene starts. Only the keys are read
	/// here.
	/// </summary>
	private Dictionary<ToyScript, bool> ownedToys;

	private Dictionary<ToyScript, bool> allToys;

	// Keep track of the last page which is not full
	private RewardPage lastPage;

	/// <summary>
	/// Not read in this class; how full a page is comes from RewardPage.IsFull.
	/// </summary>
	private int toysPerPage = 15;

	// Record initial position
	// Use to reset position once needed
	private Vector3 initPagePos;

	private PagedSwipeContainer pageSwiper;

	List<RewardPage> pageList = new List<RewardPage>();


	// Use this for initialization
	void Start () {
		// Should be the only paged swipe container in the scene
		pageSwiper = UnityObjectHelper.FindObjectByType<PagedSwipeContainer>();

		RewardManager manager = RewardManager.GetManager();
		ownedToys = manager.GetOwnedToys();
		allToys = manager.GetAllToys();

		// Pages must exist before the bar is built, and the bar before the balance is moved,
		// because each step sizes itself from the same screen width.
		InitializeSystem();
		CreateAssortmentBar();

		RewardMoneyBalance moneyBalance = UnityObjectHelper.FindObjectByType<RewardMoneyBalance>();
		// Centres the coin balance horizontally: half of the camera's world width.
		moneyBalance.transform.position = new Vector3(0.5f*GetScreenWidth(), moneyBalance.transform.position.y, moneyBalance.transform.position.z);
	}
	
	/// <summary>
	/// Fills pages in dictionary order, opening a new page whenever the last one is full, then
	/// shows the last page. With no owned toys one empty page is still created.
	/// </summary>
	void InitializeSystem() {
		// Actually initial position should equals to worldX = 0
		// But the shopassortmentbar is created before, so let's set it manually
		SetPosition();

		// Create first page
		CreatePage();

		// Create Toys
		foreach(KeyValuePair<ToyScript, bool> pair in ownedToys) {
			// All creation should be called through this function
			// So that we can check occupancy and create new page if needed
			// (We have at least one page here)
			if(!lastPage.IsFull()) {
				// Vector3.back means "no drop position": the page picks its own free point.
				lastPage.AddToySlot(pair.Key, false, Vector3.back);
			}
			// Create new page if needed
			else {
				CreatePage();
				lastPage.AddToySlot(pair.Key, false, Vector3.back);
			}
		}

		// Jumps without animation, so the newest toys are visible on entry.
		MoveToLastPage();
	}

	/// <summary>
	/// Places a bought toy. With a real drop position it goes on the current page at that spot;
	/// when there is no position, or the current page is full, it goes on the last page with space
	/// and the view jumps there.
	/// </summary>
	public void AddToy(Vector3 pos, ToyScript toy) {

		if(pos != Vector3.back) {
			// Assumes the swiper's page index matches pageList order, which holds because pages
			// are only appended.
			RewardPage currentPage = pageList[pageSwiper.GetCurrentPage()];

			if(currentPage.IsFull()) {
				if(!lastPage.IsFull()) {
					lastPage.AddToySlot(toy, true, Vector3.back);
				}
				else {
					CreatePage();
					lastPage.AddToySlot(toy, true, Vector3.back);
				}
	
				MoveToLastPage();
			}
			else {
				currentPage.AddToySlot(toy, true, pos);
			}
		}
		else {
			if(!lastPage.IsFull()) {
				lastPage.AddToySlot(toy, true, Vector3.back);
			}
			else {
				CreatePage();
				lastPage.AddToySlot(toy, true, Vector3.back);
			}
	
			MoveToLastPage();
		}
		
	}

	
	/// <summary>
	/// Every new page must go through here so pageList, lastPage, the page counter and the swipe
	/// bounds stay in step.
	/// </summary>
	void CreatePage() {
		GameObject pageObject = (GameObject)Instantiate(pagePrefab);
		
		// (Re)Set page transform
		pageObject.transform.parent = transform;
		// Uses the count before incrementing: the first page is at x = 0, the second at one screen
		// width.
		pageObject.transform.localPosition = new Vector3(pages*GetScreenWidth(),0, 0);
		
		// Create toy points and initialize page
		RewardPage page = pageObject.GetComponent<RewardPage>();
		page.Initialize();

		// Add page to list and update pointers and counters
		pageList.Add(page);
		lastPage = page;
		pages++;

		// Swipe bounds grow with the page count, so they are refreshed after every new page.
		SetupSwipeContainers();
	}

	/// <summary>
	/// Index is pages - 1 because page numbers start at zero.
	/// </summary>
	void MoveToLastPage() {
		UnityObjectHelper.FindObjectByType<PagedSwipeContainer>().RollToPage(pages-1, false);
	}

	void CreateAssortmentBar() {
		// Make sure there is only one swipe container in scene
		SwipeContainer swipeContainer = UnityObjectHelper.FindObjectByType<SwipeContainer>();

		GameObject bar = (GameObject)Instantiate(barPrefab);
		// The bar goes under the shop scroller's content so it scrolls with it.
		bar.transform.parent = swipeContainer.transform.FindChild("contentcontainer");
		bar.transform.localPosition = new Vector3(0f, -0.135f, 0f);

		bar.GetComponent<ShopAssortmentBar>().InitiateBar(allToys, GetScreenWidth());
	}

	// Also for shop assortment
	float GetScreenWidth() {
		// Orthographic size is half the view height. Size 5 with aspect 1.6 gives a height of 10
		// and a width of 16 world units.
		float camHeight = 2f*camera.orthographicSize;
		float camWidth = camHeight * camera.aspect;
		return camWidth;
	}

	void SetupSwipeContainers() {
		// This one is the MAXIMUM local swipe limit -> Cannot swipe further right when at pg1
		BoxCollider swipeContainer = UnityObjectHelper.FindObjectByType<PagedSwipeContainer>().GetComponent<BoxCollider>();
		swipeContainer.size = new Vector3(GetScreenWidth(), swipeContainer.size.y, swipeContainer.size.z);

		// This one is the MAXIMUM swipe game limit -> Cannot swipe further left when at last pg
		BoxCollider content = UnityObjectHelper.FindObjectByType<PagedSwipeContainer>().transform.FindChild("contentcontainer").GetComponent<BoxCollider>();
		// Content spans every page plus a 0.1 margin. Three 16-wide pages give 48.1, centred at
		// 24.05 so it starts at the container's origin.
		content.size = new Vector3(GetScreenWidth()*pages+0.1f, content.size.y, content.size.z);
		content.center = new Vector3(content.size.x/2, content.center.y, content.center.z);
	}

	// Align so the same as shop assortment bar
	void SetPosition() {
		Vector3 contentPosition = UnityObjectHelper.FindObjectByType<PagedSwipeContainer>().transform.FindChild("contentcontainer").position;

		// Offsets the pages by half a screen in x and cancels the content's y.
		Vector3 newRewardPosition = Vector3Helper.ModifyXY(contentPosition, 0.5f*GetScreenWidth(), -contentPosition.y);
		transform.localPosition = newRewardPosition;
	}

	// Do it after setposition
	void SetInitPosition() {
		initPagePos = UnityObjectHelper.FindObjectByType<PagedSwipeContainer>().transform.FindChild("contentcontainer").position;
	}




}
