using UnityEngine;


/// <summary>
/// Base for buttons pinned to a screen edge; the button child is placed from the camera's visible
/// half-width, so placement holds across resolutions.
/// </summary>
public abstract class PositionedButton : DispatchingMonoBehaviour
{
	public bool toRight;
	public float horizontalOffset = 1.1f;
	
	protected Transform buttonTransform;
	
	private Collider buttonCollider;
	private Camera buttonCamera;
	public Camera overrideCamera;
	
	private bool isLocked;
	
	private ButtonSound buttonSound;
	
	protected abstract void ButtonAction();
	
	
	protected virtual void Awake()
	{
		// Requires a child named "Button" with a collider; its bounds width drives the offset
		// math.
		buttonTransform = transform.Find("Button");
		buttonCollider = buttonTransform.collider;
		
		buttonCamera = GetButtonCamera();
		
		buttonSound = GetComponentInChildren<ButtonSound>();
		
		// Runs in Awake so the button is already placed before any Start reads its position.
		SelfPositionButtonHorizontally();
	}
	
	
	protected virtual void Start()
	{
		GetComponentInChildren<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
	}
	
	
	private Camera GetButtonCamera()
	{
		bool isOverrideCamera = overrideCamera != null;
		// An assigned overrideCamera wins; otherwise a child named "ButtonCamera" must exist.
		return isOverrideCamera ? overrideCamera : transform.Find("ButtonCamera").camera;
	}
	
	
	private void SelfPositionButtonHorizontally()
	{
		PositionButtonHorizontally(horizontalOffset);
	}
	
	
	public void ForcePositionButtonHorizontally(float offset)
	{
		PositionButtonHorizontally(offset);
	}
	
	
	/* given the offset in X, this scripts moves the button object so
	it is the same distance from the outer point of the screen.
	
	for example, 0 will line up the button at the point of the screen,
	1 will move it half a button object's width towards the center, and 2 will do twice. */
	private void PositionButtonHorizontally(float offset)
	{
		// Offset is in half-widths: with extents.x 0.5, offset 1.1 gives 0.55 world units in from
		// the edge.
		float actualDistance = offset * buttonCollider.bounds.extents.x;
		float xPositionChange = CalculateButtonCameraOffset() - actualDistance;
		
		if (toRight)
		{
			// Mirrored for the right edge so the same offset pulls the button inward from that
			// side.
			xPositionChange = actualDistance - CalculateButtonCameraOffset();
		}
		
		// Negated because the change was computed as distance from the center outward.
		Vector3 newPosition = Vector3Helper.ModifyX(buttonTransform.localPosition, -xPositionChange);
		buttonTransform.localPosition = newPosition;
	}
	
	
	// calculate the distance between the left outer point of the camera and its center.
	// this way we don't have to hard code it depending on the camera resolution.
	private float CalculateButtonCameraOffset()
	{
		Vector3 cameraLeftOuterPoint = buttonCamera.ViewportToWorldPoint(new Vector3(0, 0, buttonCamera.transform.position.z));
		Vector3 distanceBetweenCenterAndLeftPoint = buttonCamera.transform.position - cameraLeftOuterPoint;
		return distanceBetweenCenterAndLeftPoint.x;
	}
	
	
	private void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
		OnButtonPressed();
	}
	
	
	public void OnButtonPressed()
	{
		// Presses are ignored while the button is locked or a level is loading; the click sound
		// plays only when the action runs.
		if (!isLocked && !Loader.IsLoading())
		{
			ButtonAction();
			buttonSound.PlayClick();
		}
	}
	
	
	public virtual void ShowButton()
	{
		AnimateShowHideButton(true, false);
		// Unlocks right away, so the button can be pressed while it is still scaling up.
		UnlockButton();
		buttonSound.PlayPop();
	}
	
	
	public virtual void HideButton()
	{
		AnimateShowHideButton(false, false);
		LockButton();
	}
	
	
	public virtual void HideButtonImmediately()
	{
		AnimateShowHideButton(false, true);
		LockButton();
	}
	
	
	private void AnimateShowHideButton(bool isShowingAnimation, bool isImmediately)
	{
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.scale = isShowingAnimation ? Vector3.one : Vector3.zero;
		// Zero time lets iTween finish the scale at once, so an immediate hide leaves the button
		// at zero scale.
		tweenParams.time = isImmediately ? 0 : 0.5f;
		tweenParams.isLocal = true;
		tweenParams.easeType = isShowingAnimation ? iTween.EaseType.easeOutBack : iTween.EaseType.easeInBack;
		
		iTween.ScaleTo(buttonTransform.gameObject, tweenParams.ToHash());
	}
	
	
	public void LockButton()
	{
		isLocked = true;
	}
	
	
	public void UnlockButton()
	{
		isLocked = false;
	}
}
