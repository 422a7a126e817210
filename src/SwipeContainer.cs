using UnityEngine;

/// <summary>
/// A sideways scroller (see SwipeBase). Listeners get SwipeStarted and SwipeEnded with it.
/// </summary>
public class SwipeContainer : SwipeBase
{
	public bool IsSwiping()
	{
		return swiping;
	}
	
	
	public float GetSwipeDelta()
	{
		return swipeDelta;
	}
	
	
	/// <summary>
	/// Lets go of the content until the next touch; listeners hear SwipeEnded only when notify
	/// is set.
	/// </summary>
	public void StopSwiping(bool notify)
	{
		if (swiping)
		{
			swiping = false;
			if (notify)
			{
				OnSwipeEnded();
			}
		}
	}
	
	
	protected override void OnSwipeStarted()
	{
		DispatchMessage("SwipeStarted", this);
	}
	
	
	protected override void OnSwipeEnded()
	{
		DispatchMessage("SwipeEnded", this);
	}
}
