using UnityEngine;

/// <summary>
/// Brush that starts in the panda's hand; the first touch takes it and activates the paste.
/// </summary>
public class TeethToothBrush : DispatchingMonoBehaviour {
	
	private enum ToothBrushState
	{
		InPandaHand,
		Brushing
	}
	
	private ToothBrushState brushState;
	
	private TeethToothBrushPaste paste;
	
	private Drag drag;
	
	private Vector3 lastPosition;
	
	private bool isMoving;

	void Start ()
	{
		paste = GetComponentInChildren<TeethToothBrushPaste>();
		drag = GetComponent<Drag>();	
		lastPosition = transform.position;
	}
	
	void LateUpdate()
	{
		// Runs in LateUpdate so the movement check sees this frame's drag position.
		isMoving = CheckPositionChange();
	}
	
	private bool CheckPositionChange ()
	{
		bool isChanged = false;
		
		Vector3 currentPosition = transform.position;
		
		if(currentPosition != lastPosition)
		{
			isChanged = true;
			// lastPosition is only updated on change, so standing still reads as not moving from
			// the next frame on.
			lastPosition = currentPosition;
		}
		
		return isChanged;
	}
	
	private void OnTouch(UnityInputDetectorTouch touch)
	{
		// Only the first touch sends OnToothBrushTaken; later touches are ignored.
		if(brushState == ToothBrushState.InPandaHand)
		{
			brushState = ToothBrushState.Brushing;
			paste.Activate();
			DispatchMessage("OnToothBrushTaken", this);
		}
	}
	
	/// <summary>
	/// Enables the brush.
	/// </summary>
	public void EnableBrush()
	{
		paste.Activate();
		drag.enabled = true;
	}
	
	/// <summary>
	/// Disables the brush.
	/// </summary>
	public void DisableBrush()
	{
		paste.Deactivate();
		drag.StopDragging();
		drag.enabled = false;
	}
	
	/// <summary>
	/// Gets the paste.
	/// </summary>
	/// <returns>
	/// The paste.
	/// </returns>
	public TeethToothBrushPaste GetPaste()
	{
		// Looked up on demand because another script's Start may ask before this Start has run.
		if(paste == null)
		{
			paste = GetComponentInChildren<TeethToothBrushPaste>();
		}
		
		return paste;
	}
	
	/// <summary>
	/// Determines whether this instance is dragged.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is dragged; otherwise, <c>false</c>.
	/// </returns>
	public bool IsDragged()
	{
		bool isDragged = false;
		
		// Counts as dragged only while held and moving, so a held but still brush does not brush.
		if(isMoving && drag.IsDragging())
		{
			isDragged = true;
		}
		
		return isDragged;
	}
}
