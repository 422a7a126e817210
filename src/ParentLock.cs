using UnityEngine;

/// <summary>
/// Keeps children out of the parents page: a window (child "Window") that lets the way on only
/// after its "LockButton" has been held for holdTime seconds, then sends OnParentLockOpened. A
/// press beside the lock button closes it. Seen through the camera of an object above it.
/// </summary>
public class ParentLock : DispatchingMonoBehaviour
{
	public float holdTime = 2.0f;
	
	private Transform window;
	private Transform lockButton;
	private Camera lockCamera;
	private bool isOnScreen;
	private float heldTime;
	
	void Start()
	{
		window = transform.Find("Window");
		lockButton = window.Find("LockButton");
		lockCamera = GetComponentInParent<Camera>();
		window.gameObject.SetActive(false);
	}
	
	public bool IsOnScreen()
	{
		return isOnScreen;
	}
	
	public void ShowWindow()
	{
		isOnScreen = true;
		heldTime = 0;
		window.gameObject.SetActive(true);
	}
	
	public void HideWindow()
	{
		isOnScreen = false;
		window.gameObject.SetActive(false);
	}
	
	void Update()
	{
		if(!isOnScreen)
		{
			return;
		}
		if(Input.GetMouseButton(0) && IsFingerOnLockButton())
		{
			heldTime += Time.deltaTime;
			if(heldTime >= holdTime)
			{
				HideWindow();
				DispatchMessage("OnParentLockOpened", this);
			}
		}
		else
		{
			heldTime = 0;
			if(Input.GetMouseButtonDown(0))
			{
				HideWindow();
			}
		}
	}
	
	bool IsFingerOnLockButton()
	{
		RaycastHit hit;
		return Physics.Raycast(lockCamera.ScreenPointToRay(Input.mousePosition), out hit) && hit.transform == lockButton;
	}
}
