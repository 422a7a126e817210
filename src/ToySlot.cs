/*
 * One toy tile, used both in the shop bar and, once bought, on reward pages. A tap on a bought toy
 * plays its sound and shakes it. A tap on an unbought toy, or dragging it onto the page area,
 * tries to buy it through RewardManager. On success it hands the toy to RewardSystem.AddToy and
 * refreshes the bar. InitiateSlot sets the sprite, toy and bought flag that the other methods
 * read.
 */
using UnityEngine;

public class ToySlot : MonoBehaviour {

	private tk2dAnimatedSprite sprite;
	private ToyScript toy;
	private bool bought = false;
	private SwipeContainer container;
	private PagedSwipeContainer pageContainer;
	private ParticleSystem buySparkle;
	private Vector3 originalPos;
	private Transform contentContainer;
	private PhysicDrag drag;
	private RewardMoneyBalance moneyBalance;
	private bool isDragging;

	/// <summary>
	/// Drag or swipe distances above this count as a scroll, not a tap.
	/// </summary>
	private float swipeSensitivity = 0.01f;
	public MeshRenderer smallShadow;
	public MeshRenderer bigShadow;
	


	// Use this for initialization
	void Start () {

		drag = transform.GetComponentInChildren<PhysicDrag>();
		drag.AddEventListener(gameObject);

		container = UnityObjectHelper.FindObjectByType<SwipeContainer>();

		pageContainer = UnityObjectHelper.FindObjectByType<PagedSwipeContainer>();
		
		container.AddEventListener(gameObject);
		
		contentContainer = container.transform.FindChild("contentcontainer");

		buySparkle = GetComponentInChildren<ParticleSystem>();

		SetDragCamera();

		// Rest position of the draggable child, restored after every drag.
		originalPos = drag.transform.localPosition;

		moneyBalance = UnityObjectHelper.FindObjectByType<RewardMoneyBalance>();
	}


	void OnTouchAndRelease() {
		if(bought == true) {
			// A tap that ended a page swipe neither plays the sound nor shakes the toy.
			if(!IsPageSwipeLong()) {
				toy.PlayToySound();
				ShakeItem();
			}
		}
		else if(!IsSwipeLong() && WantBuyItem(false)) {
			// Vector3.back tells RewardSystem.AddToy there is no drop point, so the toy goes on
			// the last page that has room.
			BuyItem(Vector3.back);
		}
	}

	void ShakeItem() {
		iTween.Stop(gameObject);
		transform.localScale = Vector3.one;
		transform.localEulerAngles = Vector3.zero;
		iTween.PunchRotation(gameObject, new Vector3(0f, 0f, -40f), 0.5f);
		iTween.PunchScale(gameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.5f);


	}
	
	bool IsPageSwipeLong() {
		bool res = false;
		float draggedDistance = pageContainer.GetDraggedDistance();
		
		if(draggedDistance > swipeSensitivity) {
			res = true;
		}

		return res;
	}
	
	bool IsSwipeLong() {
		bool res = false;
		float swipeDelta = container.GetSwipeDelta();
		
		if(swipeDelta > swipeSensitivity) {
			res = true;
		}
		
		return res;
	}
	
	void OnTriggerExit(Collider col) {
		if(col.transform.parent != null) {
			if(col.transform.parent.GetComponent<SwipeContainer>() != null) {
				// When the slot leaves a collider whose parent holds the SwipeContainer, the bar's
				// swipe is stopped.
				container.StopSwiping(false);
			}
		}
	}
	
	void BuyItem(Vector3 pos) {
		// Send information to reward system object where AddToy will create toy
		RewardManager manager = RewardManager.GetManager();

		// Coins, RewardSystem and the bar change only when the manager accepts the purchase.
		if(manager.TryBuyToy(toy.GetType())) {
			moneyBalance.AnimateCoin(toy.GetCost());
			UnityObjectHelper.FindObjectByType<RewardSystem>().AddToy(pos, toy);
			UnityObjectHelper.FindObjectByType<ShopAssortmentBar>().UpdateBar();
		}
	}



	void OnDragStart() {
		isDragging = true;
	}

	void OnDragEnd() {
		isDragging = true;

		if(WantBuyItem(true)) {
			// Passes the world drop point, so the toy lands there on the current page unless that
			// page is full.
			BuyItem(drag.transform.position);
		}

		// The dragged child always snaps back to the shop, whether or not the toy was bought.
		MoveToInit();
	}

	// Check for hit collider
	bool WantBuyItem(bool dragging) {
		// Casts along +z from the draggable child and counts any hit, not only the nearest one.
		RaycastHit[] hits = Physics.RaycastAll(drag.transform.position, Vector3.forward);
		
		bool res = false;
		
		for(int i=0; i<hits.Length; i++) {
			// A drop must land on the page area; a tap must be over the bar itself.
			if(dragging == true) {
				if(hits[i].transform.GetComponent<PagedSwipeContainer>()) {
					res = true;
				}
			}
			else {
				if(hits[i].transform.GetComponent<SwipeContainer>()) {
					res = true;
				}
			}
		}
		
		return res;
	}



	void MoveToInit() {
		drag.transform.localPosition = originalPos;
	}

	public void PlaySparkle() {
		buySparkle = GetComponentInChildren<ParticleSystem>();
		buySparkle.Play();
	}

	// Call once at start
	void SetDragCamera() {
		Camera cam = UnityObjectHelper.FindObjectByType<RewardScene>().GetCamera();
		
		drag.overrideCamera = cam;
		
		// Start runs after InitiateSlot for a slot that is built and initialized in the same
		// frame, so bought toys are never draggable.
		if(bought == true) {
			drag.enabled = false;
		}
	}

	void SetSprite(int frame) {
		// Play, set frame, then stop leaves the sprite frozen on the frame whose index equals the
		// toy id.
		sprite.Play();
		sprite.SetFrame(frame);
		sprite.Stop();
	}




	// True = Sufficient coins
	void SetText(bool available) {
		tk2dTextMesh[] textMeshes = GetComponentsInChildren<tk2dTextMesh>();
		for(int i=0; i<textMeshes.Length; i++) {
			// Writes the cost on every child text mesh, whatever the coin balance.
			textMeshes[i].text = toy.GetCost().ToString();
			textMeshes[i].Commit();
		}
	}
	
	// True = Sufficient coins
	public void SetAvailability(bool available) {

		// Bought slots keep full opacity and have no price label to update.
		if(bought == false) {
			if(available) {
				SetAlpha(1f);
			}
			else {
				SetAlpha(0.5f);
			}

			SetText(available);
		}
	}
	
	/// <summary>
	/// Blocks and toy cars enable the big shadow, and the other listed types enable the small one;
	/// an unlisted type gets neither.
	/// </summary>
	public void SetShadow() {
		// Big Shadow
		if(toy.GetType().Equals(ToyType.AlphabetsBlock)) {
			bigShadow.enabled = true;
		}
		if(toy.GetType().Equals(ToyType.BasketBall)) {
			smallShadow.enabled = true;
		}
		if(toy.GetType().Equals(ToyType.BuildingBlocks)) {
			bigShadow.enabled = true;
		}
		if(toy.GetType().Equals(ToyType.FootBall)) {
			smallShadow.enabled = true;
		}
		if(toy.GetType().Equals(ToyType.KidsInstrument1)) {
			smallShadow.enabled = true;
		}
		if(toy.GetType().Equals(ToyType.KidsInstrument2)) {
			smallShadow.enabled = true;
		}
		if(toy.GetType().Equals(ToyType.KidsInstrument3)) {
			smallShadow.enabled = true;
		}
		if(toy.GetType().Equals(ToyType.KidsInstrument4)) {
			smallShadow.enabled = true;
		}
		if(toy.GetType().Equals(ToyType.MobilePhone)) {
			smallShadow.enabled = true;
		}
		if(toy.GetType().Equals(ToyType.PinWheel)) {
			smallShadow.enabled = true;
		}
		if(toy.GetType().Equals(ToyType.PlushToy1)) {
			smallShadow.enabled = true;
		}
		if(toy.GetType().Equals(ToyType.PlushToy2)) {
			smallShadow.enabled = true;
		}
		if(toy.GetType().Equals(ToyType.PlushToy3)) {
			smallShadow.enabled = true;
		}
		if(toy.GetType().Equals(ToyType.PlushToy4)) {
			smallShadow.enabled = true;
		}
		if(toy.GetType().Equals(ToyType.Rocket)) {
			smallShadow.enabled = true;
		}
		if(toy.GetType().Equals(ToyType.RubberDuck)) {
			smallShadow.enabled = true;
		}
		if(toy.GetType().Equals(ToyType.ToyCar1)) {
			bigShadow.enabled = true;
		}
		if(toy.GetType().Equals(ToyType.ToyCar2)) {
			bigShadow.enabled = true;
		}
		if(toy.GetType().Equals(ToyType.ToyCar3)) {
			bigShadow.enabled = true;
		}
		if(toy.GetType().Equals(ToyType.ToyCar4)) {
			bigShadow.enabled = true;
		}
	}


	void SetAlpha(float alpha) {
		sprite.color = new Color(1f, 1f, 1f, alpha);
	}
	
	void SetToy(ToyScript toy) {
		this.toy = toy;
	}

	void SetCollider() {
		// Change to child toy
		BoxCollider toyCollider = GetComponentInChildren<BoxCollider>();
		toyCollider.GetComponent<ColliderEventListener>().AddEventListener(gameObject);
		toyCollider.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
		// Fixed hit box for the toy, raised 0.2 above its pivot.
		toyCollider.size = new Vector3(0.5f, 0.5f, 0.2f);
		toyCollider.center = new Vector3(0f, 0.2f, 0f);
	}
	
	public void InitiateSlot(ToyScript toy, bool bought) {
		InitiateToy(toy);
		this.bought = bought;

		// A bought slot gets its shadow and loses the price text and store box, leaving only the
		// toy.
		if(bought == true) {
			SetShadow();
			Destroy(GetComponentInChildren<tk2dTextMesh>().gameObject);
			Destroy(transform.FindChild("StoreBox").gameObject);
		}
	}

	void InitiateToy(ToyScript toy) {
		sprite = GetComponentInChildren<tk2dAnimatedSprite>();
		

		SetCollider();

		SetToy(toy);

		// Toy ids double as frame indices in the sprite's animation.
		SetSprite(toy.GetId());
	}

	public tk2dAnimatedSprite GetSprite() {
		return sprite;
	}

	public ToyScript GetToy() {
		return toy;
	}


}
