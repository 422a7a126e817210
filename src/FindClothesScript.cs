/*
 * A clothing item the player drags into the basket. On drag start it sends MoveTo and FoundItem to
 * the basket's object and moves one unit lower on z. On drag end it is parented to the basket,
 * tweened to the basket's origin, and its collider is turned off. When that tween completes, the
 * basket is told to run MoveFrom.
 */
using UnityEngine;

public class FindClothesScript : DispatchingMonoBehaviour {
	FindBasketScript basket;
	
	tk2dAnimatedSprite sprite;

	public int id;

	// Use this for initialization
	void Start () {
		basket = UnityObjectHelper.FindObjectByType<FindBasketScript>();
		AddEventListener(basket.gameObject);
		
		sprite = GetComponentInChildren<tk2dAnimatedSprite>();
		
		SetFrame(id);
		SetCollider();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDragStart() {
		DispatchMessage("MoveTo", null);
		DispatchMessage("FoundItem", null);
		ToForeGround();
	}

	void OnDragEnd() {
		ToBasket();
	}
	
	public void SetFrame(int frame) {
		sprite.Play();
		sprite.SetFrame(frame);
		sprite.Stop();
	}

	private void SetCollider() {
		BoxCollider coll = (BoxCollider) collider;
		tk2dSprite spr = transform.GetComponentInChildren<tk2dSprite>();
		
		Vector3 spriteSize = spr.GetBounds().size;
		coll.size = new Vector3(spriteSize.x, spriteSize.y, collider.bounds.size.z);
	}
	
	private void ToForeGround() {
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 1);
	}
	
	void ToBasket() {
		transform.parent = basket.transform;
		MoveToBasket();
		LockItem();
	}
	
	void LockItem() {
		collider.enabled = false;
	}

	/// <summary>
	/// Local zero is the basket's own position, since the item has just been reparented.
	/// </summary>
	void MoveToBasket() {	
		Vector3 pos = new Vector3(0, 0, 0); 
		iTweenParams p = new iTweenParams();
		p.position = pos;
		p.speed = 2;
		p.isLocal = true;
		p.onComplete = "MoveFrom";
		p.onCompleteTarget = basket.gameObject;
		iTween.MoveTo(gameObject, p.ToHash());
	}
}
