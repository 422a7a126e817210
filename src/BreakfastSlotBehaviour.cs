/*
 * Parents items to this slot and lines them up on it. At start it attaches its child food items,
 * the bowl and the muesli box. Each attach method keeps the item's x offset in slot space, zeroes
 * its y and z, and subtracts the item's own base point so the base rests on the slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class BreakfastSlotBehaviour : MonoBehaviour {

    // Use this for initialization
    void Start() {
    	List<BreakfastPutFoodOnSlot> foods = new List<BreakfastPutFoodOnSlot>(GetComponentsInChildren<BreakfastPutFoodOnSlot>());
    	foods.ForEach((food) => {
    		AttachToSlot(food.gameObject);
    	});
    	
    	BreakfastBowlBehaviour bowl = UnityObjectHelper.FindObjectByType<BreakfastBowlBehaviour>();
    	AttachBowlToSlot(bowl.gameObject);
    	
    	BreakfastMuesliBehaviour muesliBox = UnityObjectHelper.FindObjectByType<BreakfastMuesliBehaviour>();
    	AttachMuesliToSlot(muesliBox.gameObject);
    }
    
    // Update is called once per frame
    void Update() {
    }

    public void AttachToSlot(GameObject gameobject) {
        Vector3 distanceInSlot = transform.InverseTransformPoint(gameobject.transform.position);
        gameobject.transform.parent = transform;
        // For a position that maps to slot-local (0.5, 0.3, -1) and a base point of (0, -0.4, 0),
        // the result is (0.5, 0.4, 0); the object must carry a BreakfastPutFoodOnSlot.
        gameobject.transform.localPosition = new Vector3(distanceInSlot.x, 0f, 0f) - gameobject.GetComponent<BreakfastPutFoodOnSlot>().GetBottomPoint();
    }
    
	public void AttachMuesliToSlot(GameObject gameobject)
	{
		Vector3 distanceInSlot = transform.InverseTransformPoint(gameobject.transform.position);
        gameobject.transform.parent = transform;
        gameobject.transform.localPosition = new Vector3(distanceInSlot.x, 0f, 0f) - gameobject.GetComponent<BreakfastMuesliBehaviour>().GetBottomPoint();
	}
	
	public void AttachBowlToSlot(GameObject gameobject)
	{
		Vector3 distanceInSlot = transform.InverseTransformPoint(gameobject.transform.position);
        gameobject.transform.parent = transform;
        gameobject.transform.localPosition = new Vector3(distanceInSlot.x, 0f, 0f) - gameobject.GetComponent<BreakfastBowlBehaviour>().GetBottomPoint();
	}
}
