/*
 * Runs the sliding closet that hides the clothes. A touch starts a drag that follows the pointer
 * horizontally, clamped between the open and close anchors. On release, a short tap toggles the
 * closet, and a longer drag opens or closes it depending on how far it moved from where it
 * started. Open and close are iTween moves during which the collider is off. Every movement step
 * sends "OnClosetDrag", so listeners can read OffsetToOrigin and move the animal in step. Start
 * first moves the closet and both anchors relative to the camera.
 */
using UnityEngine;

public class DressupCloset : DispatchingMonoBehaviour
{

	/// <summary>
	/// Seconds; a touch released sooner than this counts as a tap.
	/// </summary>
	public float maxTapTimeInterval;
	/// <summary>
	/// World distance from the starting anchor beyond which a drag commits to the opposite state.
	/// </summary>
	public float maxDragDistanceToOpen;
	public Transform closePosition;
	public Transform openPosition;
	public float startXOffset = 0.4f;

	private enum State
	{
		Close = 0,
		Dragging,  //from drag
		Open,
		Opening,   //an animation
		Closing,    //an animation
	}
	
	private State mState;
	/// <summary>
	/// State before the current touch; the release decision treats Open differently from every
	/// other state.
	/// </summary>
	private State lastState;
	
	//drag
	private float startDragTime;
	private Vector3 lastTouchPosition;
	private GameStepInfo stepInfo;
	
	// Use this for initialization
	void Start ()
	{
		stepInfo = UnityObjectHelper.FindObjectByType<GameStepInfo>();
		mState = State.Close;
		AdjustClosePosition();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (mState == State.Dragging)
		{
			OnDrag();
		}
	}

	private void OnTouch(UnityInputDetectorTouch touch)
	{
		DressupClothManager manager = UnityObjectHelper.FindObjectByType<DressupClothManager>();
		// Touches are ignored while a piece of clothing is being dragged, so the two drags never
		// run together.
		if (manager.IsDraggingCloth())
		{
			Debug.Log("dragging");
			return;
		}

		startDragTime = Time.time;
		lastState = mState;
		mState = State.Dragging;
		
		lastTouchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Only x follows the pointer; y and z are pinned to the closet's own values so the drag
		// stays horizontal.
		lastTouchPosition.y = transform.position.y;
		lastTouchPosition.z = transform.position.z;
	}

	private void OnTouchReleaseAnywhere()
	{
		if (mState != State.Dragging)
		{
			return;
		}
		
		// Example: with maxDragDistanceToOpen 1, a drag that started closed and moved 1.5 units
		// away from closePosition opens the closet, and a drag of 0.6 snaps it back closed.
		if (lastState == State.Open)
		{
			//a tap
			if (Time.time - startDragTime < maxTapTimeInterval)
			{
				Close();
			}
			//a drag
			else if (Vector3.Distance(transform.position, openPosition.position) > maxDragDistanceToOpen)
			{
				Close ();
			}
			else
			{	Open ();
			}
		}
		else
		{
			//a tap
			if (Time.time - startDragTime < maxTapTimeInterval)
			{
				Open ();
			}
			//a drag
			else if (Vector3.Distance(transform.position, closePosition.position) > maxDragDistanceToOpen)
			{
				Open();
			}
			else
			{
				Close ();
			}
		}
	}
	
	private void Open()
	{
		mState = State.Opening;
		ToggleCollision(false);
		TranferTo(openPosition.position, 0.5f, "OnOpenEnd");
	}
	
	private void Close()
	{
		mState = State.Closing;
		ToggleCollision(false);
		TranferTo(closePosition.position, 0.5f, "OnCloseEnd");
		// Listeners learn of closing as soon as it begins, whereas opening is reported only in
		// OnOpenEnd, after the tween finishes.
		DispatchMessage("OnClosetClose", this);
	}
	
	private void OnDrag()
	{
		Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		p.y = transform.position.y;
		p.z = transform.position.z;
		
		// The move is applied only if the resulting x stays between the anchors. When it is
		// rejected, lastTouchPosition is kept, so the next frame measures the delta from the last
		// accepted point.
		if (!GoOverPoisition(p - lastTouchPosition + transform.position))
		{
			transform.position += p - lastTouchPosition;
			lastTouchPosition = p;
			TransferNotify();
		}
	}

	private void OnOpenEnd()
	{
		mState = State.Open;
		ToggleCollision(true);
		DispatchMessage("ClosetOpened", this);
	}

	private void OnCloseEnd()
	{
		mState = State.Close;
		ToggleCollision(true);
	}

	/// <summary>
	/// Moves to the target with iTween, calling TransferNotify on every update so the animal
	/// follows, and then calls the named method on this object.
	/// </summary>
	private void TranferTo(Vector3 targetPosition, float time, string onComplete)
	{
		iTweenParams hash = new iTweenParams();
		hash.position = targetPosition;
		hash.time = time;
		
		hash.onComplete = onComplete;
		hash.onCompleteTarget = gameObject;
		hash.onUpdate = "TransferNotify";
		hash.onUpdateTarget = gameObject;
		
		iTween.MoveTo(gameObject, hash.ToHash());
	}

	public void TransferNotify()
	{
		DispatchMessage("OnClosetDrag", this);
	}

	public void ToggleCollision(bool enable)
	{
		gameObject.collider.enabled = enable;
	}

	public float OffsetToOrigin()
	{
		// Fraction of the way from closed (0) to open (1) along x; for example, close 2, open -3
		// and current x -0.5 give 0.5.
		return (transform.position.x - closePosition.position.x) / (openPosition.position.x - closePosition.position.x);
	}

	private bool GoOverPoisition(Vector3 curDragPosition)
	{
		// The open anchor is expected to lie at a smaller x than the close anchor; positions
		// outside that span are refused.
		if (curDragPosition.x < openPosition.position.x)
		{
			return true;
		}
		if (curDragPosition.x > closePosition.position.x)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Puts the closet at the camera-based x and shifts the open anchor by the same amount the
	/// close position moved, which keeps the open-to-close distance. For example, close 5 and new x
	/// 3 give deltaX 2, so an open anchor at -1 moves to -3.
	/// </summary>
	private void AdjustClosePosition()
	{
		Vector3 p = transform.position;
		p.x = CalculateCameraOffset() + startXOffset;
		transform.position = p;
		float deltaX = closePosition.position.x - transform.position.x;
		Debug.Log(deltaX);
		p = openPosition.position;
		p.x -= deltaX;
		openPosition.position = p;
		
		closePosition.position = transform.position;
	}
	
	private float CalculateCameraOffset()
	{
		Camera curCamera = stepInfo.camera;
		
		// Passes the camera's world position in as a screen point and returns the x difference
		// between the camera and the world point that results.
		Vector3 cameraZero = curCamera.ScreenToWorldPoint(curCamera.transform.position);
		return (curCamera.transform.position - cameraZero).x;
	}
}
