/*
 * Marks breakfast items as resting or airborne as they touch and leave this object's collider. On
 * contact a coffee cup or bowl has isOnAir cleared and a sugar cube gets SphereTriggerOn; on
 * separation a cup or bowl is flagged airborne again.
 */
using UnityEngine;

public class BottomCollider : MonoBehaviour 
{
	
	
	private BreakfastCoffeeCupBehaviour coffeeCup;
	private BreakfastBowlBehaviour bowl;
	private BreakfastCubeSugarBehaviour sugarCube;
	
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnCollisionEnter(Collision collision)   
	{
		
		// Each lookup overwrites its field, so a collider without any of these components leaves
		// all three null and changes nothing.
		coffeeCup = collision.transform.GetComponent<BreakfastCoffeeCupBehaviour>();
		if(coffeeCup)
			coffeeCup.isOnAir = false;
		
		bowl = collision.transform.GetComponent<BreakfastBowlBehaviour>();
		if(bowl)
			bowl.isOnAir = false;
		
		
		sugarCube = collision.transform.GetComponent<BreakfastCubeSugarBehaviour>();
		if(sugarCube)
   		    sugarCube.SphereTriggerOn();
	}
	
	void OnCollisionExit(Collision collision) 
	{
		coffeeCup = collision.transform.GetComponent<BreakfastCoffeeCupBehaviour>();
		
		bowl = collision.transform.GetComponent<BreakfastBowlBehaviour>();
		
		
		if(coffeeCup)
			coffeeCup.isOnAir = true;
		
		if(bowl)
			bowl.isOnAir = true;
	}	
}
