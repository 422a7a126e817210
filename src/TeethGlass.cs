/*
 * Manages a draggable glass of water that starts full. The first touch arms it and turns on
 * off-screen prevention. Entering a brushing area's trigger while armed and full plays its
 * animation, hides the water and dispatches OnGlassEmpty. Gravity is off during a drag and back on
 * afterwards.
 */
using UnityEngine;

public class TeethGlass : DispatchingMonoBehaviour {
	
	public Renderer glassWaterRenderer;
	
	private bool isFull = true;
	
	private PhysicDrag drag;
	
	private bool wasTouched;
	
	void Start () {
        drag = GetComponent<PhysicDrag>();
		GetComponentInChildren<ColliderEventListener>().AddEventListener(gameObject);
		Transform inputTransform = transform.FindChild("GlassTouchPoint");
		inputTransform.GetComponent<UnityInputDetectorBehaviour>().addExternalListener( gameObject );
		
		ShowGlassFull();
	}
	
	void OnTriggerEnter (Collider other)
	{
		TeethBrushingArea brushingArea = other.GetComponent<TeethBrushingArea>();
		// All three conditions must hold, so an untouched or already empty glass entering an area
		// does nothing. Emptying clears isFull, which stops the message from repeating.
		if(brushingArea && wasTouched && isFull)
		{
			animation.Play();
			ShowGlassEmpty();
			DispatchMessage("OnGlassEmpty", this);
		}
	}
	
	private void OnTouch(UnityInputDetectorTouch touch)
	{
		if(!wasTouched)
		{
			wasTouched = true;
			drag.offscreenPrevention = true;
		}
	}
	
	void OnDragStart()
	{
		rigidbody.useGravity = false;
	}
	
	void OnDragEnd()
	{
		rigidbody.useGravity = true;
	}
	
	/// <summary>
	/// Disables the glass.
	/// </summary>
	public void DisableGlass()
	{
		ToggleGlass(false);
	}
	
	/// <summary>
	/// Enables the glass.
	/// </summary>
	public void EnableGlass()
	{
		ToggleGlass(true);
	}
	
	/// <summary>
	/// Disabling stops any drag first, then turns off dragging and gravity so the glass stays put.
	/// Enabling turns both back on but does not resume a drag.
	/// </summary>
	private void ToggleGlass (bool isEnabled)
	{
		if(!isEnabled)
		{
			drag.StopDragging();
		}
		
		drag.enabled = isEnabled;
		rigidbody.useGravity = isEnabled;
	}
	
	private void ShowGlassFull()
	{
		ToggleGlassContent(true);
	}
	
	private void ShowGlassEmpty()
	{
		ToggleGlassContent(false);
	}
	
	private void ToggleGlassContent(bool isFull)
	{
		glassWaterRenderer.enabled = isFull;
		this.isFull = isFull;
	}
	
	/// <summary>
	/// Determines whether this instance is full.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is full; otherwise, <c>false</c>.
	/// </returns>
	public bool IsFull()
	{
		return isFull;	
	}
}
