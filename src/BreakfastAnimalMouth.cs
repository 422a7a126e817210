using UnityEngine;

/// <summary>
/// Passes food and drink put into the mouth on to the listening animal as OnEat or OnDrink.
/// </summary>
public class BreakfastAnimalMouth : DispatchingMonoBehaviour {
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Eats the items.
	/// </summary>
	public void EatItems(MonoBehaviour script)
	{
		DispatchMessage("OnEat", script);
	}
	
	/// <summary>
	/// Drinks the items.
	/// </summary>
	public void DringItems(MonoBehaviour script)
	{
		DispatchMessage("OnDrink", script);
	}
}
