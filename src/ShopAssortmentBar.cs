/*
 * Builds the shop's horizontal row of toy slots from the full toy dictionary and sizes the scroll
 * container to one screen width. InitiateBar runs its setup in order: store the width, size the
 * containers, lay out the slots, then refresh availability. UpdateBar can be called again after a
 * purchase to dim the slots that the coin balance no longer covers.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;

public class ShopAssortmentBar : MonoBehaviour {

	public GameObject toySlotPrefab;

	private int toysPerView = 6;
	private float screenWidth;
	private float currentWidth;

	private ToySlot currentSlot;

	private Dictionary<ToyScript, bool> allToys = new Dictionary<ToyScript, bool>();


	public void InitiateBar(Dictionary<ToyScript, bool> allToys, float screenwidth) {
		this.allToys = allToys;
		SetScreenWidth(screenwidth);
		SetupSwipeContainers();
		SetBar();

		UpdateBar();
	}

	// Use this for initialization
	void Start () {
		RewardManager manager = RewardManager.GetManager();
	}


	
	void CreateShopItem(ToyScript toy) {
		GameObject item = (GameObject)Instantiate(toySlotPrefab);

		item.transform.parent = transform;

		// Create toy slots
		item.GetComponentInChildren<ToySlot>().InitiateSlot(toy, false);
		currentSlot = item.GetComponentInChildren<ToySlot>();
		// Width of the new slot's front sprite. SetBar reads it right after each creation to space
		// the row.
		currentWidth = currentSlot.transform.FindChild("StoreBox").transform.FindChild("FrontSprite").GetComponent<tk2dSprite>().GetBounds().size.x;
	}
	
	
	
	void SetBar() {
		// Display all toys on assortment bar
		// Adjust toy
		for(int i=0; i<allToys.Count; i++) {
			CreateShopItem(allToys.ElementAt(i).Key);

			// Centers slot i in its cell: with a width of 0.4, slot 2 sits at 0.8 + 0.2 = 1.0.
			float delta = i * currentWidth + 0.5f*currentWidth;
			currentSlot.transform.localPosition = new Vector3(delta, 0f, -0.1f);
		}
	}

	void SetScreenWidth(float width) {
		screenWidth = width;
	}
	




	public void UpdateBar() {
		RewardManager manager = RewardManager.GetManager();

		// Scans every ToySlot in the scene, including bought ones, which SetAvailability leaves
		// unchanged.
		List<ToySlot> toySlots = new List<ToySlot>(UnityObjectHelper.FindObjectsByTypeAsList<ToySlot>());
		for(int i=0; i<toySlots.Count; i++) {
			// A cost equal to the balance still counts as affordable.
			if(toySlots[i].GetToy().GetCost() > manager.GetCoinAmount()) {
				toySlots[i].SetAvailability(false);
			}
			else {
				toySlots[i].SetAvailability(true);
			}
		}
	}


	// Shop assortment bar requires container setup
	void SetupSwipeContainers() {
		// Swipe container is the "scroller" object (MAXIMUM scroll limit)
		BoxCollider swipeContainer = UnityObjectHelper.FindObjectByType<SwipeContainer>().GetComponent<BoxCollider>();
		swipeContainer.size = new Vector3(screenWidth, swipeContainer.size.y, swipeContainer.size.z);

		// Content is the actual sprite
		Transform content = UnityObjectHelper.FindObjectByType<SwipeContainer>().transform.FindChild("contentcontainer");
		content.position = new Vector3( -0.5f*screenWidth , content.position.y, content.position.z);
	}
}
