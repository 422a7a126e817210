using UnityEngine;

/// <summary>
/// What the swipe containers share: a finger that lands inside this object's BoxCollider (also
/// on an item in front of it) slides the child "contentcontainer" sideways, as far as the
/// content's colliders still cover the box.
/// </summary>
[RequireComponent(typeof(UnityInputDetectorBehaviour))]
public abstract class SwipeBase : DispatchingMonoBehaviour
{
	protected Transform content;
	protected bool swiping;
	
	/// <summary>
	/// How far the finger of the last swipe is, or was when it lifted, from where it landed,
	/// sideways, as a share of the screen width.
	/// </summary>
	protected float swipeDelta;
	
	private int fingerId;
	private Camera swipeCamera;
	private Vector2 startPosition;
	private Vector3 startContentPosition;
	private float startFingerX;
	private float minMove;
	private float maxMove;
	
	
	protected virtual void Awake()
	{
		content = transform.Find("contentcontainer");
	}
	
	
	private void OnTouchAnywhere(UnityInputDetectorTouch touch)
	{
		Camera camera = UnityInputDetector.CameraOver(collider, touch.position);
		if (swiping || camera == null)
		{
			return;
		}
		
		swipeCamera = camera;
		fingerId = touch.fingerId;
		startPosition = touch.position;
		startContentPosition = content.position;
		startFingerX = FingerX(touch.position);
		
		float contentMin = Mathf.Infinity;
		float contentMax = Mathf.NegativeInfinity;
		foreach (Collider contentCollider in content.GetComponentsInChildren<Collider>())
		{
			contentMin = Mathf.Min(contentMin, contentCollider.bounds.min.x);
			contentMax = Mathf.Max(contentMax, contentCollider.bounds.max.x);
		}
		// Content narrower than the box does not move.
		minMove = Mathf.Min(0f, collider.bounds.max.x - contentMax);
		maxMove = Mathf.Max(0f, collider.bounds.min.x - contentMin);
		
		swipeDelta = 0f;
		swiping = true;
		OnSwipeStarted();
	}
	
	
	protected virtual void Update()
	{
		Vector2 position;
		if (swiping && UnityInputDetector.GetHeldPosition(fingerId, out position))
		{
			swipeDelta = Mathf.Abs(position.x - startPosition.x) / Screen.width;
			float move = Mathf.Clamp(FingerX(position) - startFingerX, minMove, maxMove);
			content.position = startContentPosition + new Vector3(move, 0f, 0f);
		}
	}
	
	
	private float FingerX(Vector2 position)
	{
		Plane contentPlane = new Plane(-swipeCamera.transform.forward, content.position);
		return UnityInputDetector.PointOnPlane(swipeCamera, position, contentPlane, content.position).x;
	}
	
	
	/// <summary>
	/// Comes after the release messages of the touched collider, so a button released at the end
	/// of a swipe still sees it as swiping.
	/// </summary>
	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		if (swiping && touch.fingerId == fingerId)
		{
			swipeDelta = Mathf.Abs(touch.position.x - startPosition.x) / Screen.width;
			swiping = false;
			OnSwipeEnded();
		}
	}
	
	
	protected abstract void OnSwipeStarted();
	
	protected abstract void OnSwipeEnded();
}
