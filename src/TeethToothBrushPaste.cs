using UnityEngine;

/// <summary>
/// Flag that tells bubbles whether the paste may make them appear.
/// </summary>
public class TeethToothBrushPaste : MonoBehaviour {
	
	private bool isActive;

	/// <summary>
	/// Activate this instance.
	/// </summary>
	public void Activate ()
	{
		SetActive(true);
	}
	
	/// <summary>
	/// Deactivate this instance.
	/// </summary>
	public void Deactivate ()
	{
		SetActive(false);
	}
	
	private void SetActive(bool isActive)
	{
		this.isActive = isActive;
	}
	
	/// <summary>
	/// Determines whether this instance is active.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is active; otherwise, <c>false</c>.
	/// </returns>
	public bool IsActive()
	{
		return isActive;
	}
}
