/*
 * Runs the detergent step. StartDragging slides the drawer out, and on the first run only, the
 * powder boxes bounce into place; the player then drags a box onto the drawer. If the box matches
 * the cloth type, it is carried to the pouring spot and tilted, the pour plays, and the powder
 * grows in the drawer. The box then returns and the drawer closes, which sends the caller's named
 * message. A wrong pick or a wrong drop shakes a box and returns it. Each stage is chained by
 * iTween onComplete or Invoke callbacks named by string, so renaming a callback method breaks the
 * chain.
 */
using UnityEngine;

public class LaundryDraggingPowder : MonoBehaviour 
{
	public BoxCollider drawer;
    public tk2dAnimatedSprite ColorPouringAnimation;
    public tk2dAnimatedSprite ColorPouringLoopAnimation;
    public tk2dAnimatedSprite WhitePouringAnimation;
    public tk2dAnimatedSprite WhitePouringLoopAnimation;
    public GameObject powderParent;
    public Transform drawerMovingFrom;
    public Transform drawerMovingTo;
    public Transform powderTargetPosition;
    public Transform powderBoxPouringPos;
    public float powderBoxRotateAngle;
    public GameObject whitePowderInBox;
    public GameObject colorPowderInBox;
    public AudioClip drawerOutSound;
    public AudioClip drawerInSound;
    public AudioClip pouringPowderSound;
    public AudioSource pickUpAudioSource;
    public AudioSource wrongPickAudioSource;
	
    private ClothType clothType;
    /// <summary>
    /// True while the player is expected to drag a box. It only gates the hint counting in
    /// OnTouchAnywhere; the Drag components are switched separately by EnablePowderDragging.
    /// </summary>
    private bool canStartDragging;
    private Drag selectedPowderDrag;
    /// <summary>
    /// Target and message that iTween receives when the drawer closes, so the caller hears back
    /// only after the whole pouring sequence ends.
    /// </summary>
    private GameObject draggingPowderFinishedCallTarget;
    private string draggingPowderFinishedCallFuncName;
    private bool pouringSucceeded;
    /// <summary>
    /// Set the first time the drawer opens. Later runs skip the drop animation and enable dragging
    /// at once.
    /// </summary>
    private bool hasDroppedIn;
    private tk2dAnimatedSprite pouringAnimation;
    private tk2dAnimatedSprite pouringLoopAnimation;
    /// <summary>
    /// Touches counted while waiting for a drag; any drag start resets it to zero.
    /// </summary>
    private int wrongDraggingTimes;

    public void StartDragging(ClothType curWashingClothType, GameObject finishCallTarget, string callFuncName)
    {
        clothType = curWashingClothType;
        // On the first run this stays false until the boxes land in OnPowderDropped.
        if (hasDroppedIn)
        {
            canStartDragging = true;
        }
        draggingPowderFinishedCallTarget = finishCallTarget;
        draggingPowderFinishedCallFuncName = callFuncName;
        // Both heaps inside the drawer start at zero scale so that PlayPowderAppearAnimation can
        // grow the chosen one from nothing.
        whitePowderInBox.transform.localScale = Vector3.zero;
        colorPowderInBox.transform.localScale = Vector3.zero;
        PlayDrawerOutAnimation();
        // PlayDrawerOutAnimation has just set this to true. Assigning false afterwards leaves it
        // false for the run, which lets OnMovingBackComplete re-enable dragging.
        pouringSucceeded = false;
    }

    private void Start()
    {
        // Registers this object with every Drag under the powder parent, so OnDragStart and
        // OnDragEnd here receive their events.
        foreach (Drag drag in powderParent.GetComponentsInChildren<Drag>())
        {
            drag.AddEventListener(this.gameObject);
        }
        canStartDragging = false;
        selectedPowderDrag = null;
        hasDroppedIn = false;
    }

    /// <summary>
    /// On every second touch while waiting, the box matching the cloth type shakes as a hint,
    /// unless it already has an iTween. Example: two stray taps with White clothes shake the White
    /// box and set the count back to 0.
    /// </summary>
    private void OnTouchAnywhere()
    {
        if (canStartDragging)
        {
            wrongDraggingTimes++;
            if (wrongDraggingTimes >= 2)
            {
                wrongDraggingTimes = 0;
                GameObject shakingTarget = null;
                foreach (LaundryPowderInfo powderInfo in powderParent.GetComponentsInChildren<LaundryPowderInfo>())
                {
                    if ((powderInfo.type == LaundryPowderType.White && clothType == ClothType.White)
                        || (powderInfo.type == LaundryPowderType.Colored && clothType == ClothType.Colored))
                    {
                        shakingTarget = powderInfo.gameObject;
                        break;
                    }
                }
                if (shakingTarget.GetComponent<iTween>() == null)
                {
                    WrongPickingShake(shakingTarget);
                }
            }
        }
    }

    #region Powder Dropping
    /// <summary>
    /// Moves the whole powder parent onto powderTargetPosition in 0.6 s with a bounce, then calls
    /// OnPowderDropped.
    /// </summary>
    private void PlayPowderDroppingAnimation()
    {
        iTweenParams param = new iTweenParams();
        param.position = powderTargetPosition.position;
        param.easeType = iTween.EaseType.easeOutBounce;
        param.time = 0.6f;
        param.onCompleteTarget = this.gameObject;
        param.onComplete = "OnPowderDropped";
        iTween.MoveTo(powderParent, param.ToHash());
        
    }
	
	private void OnPowderDropped()
	{
        canStartDragging = true;
        foreach (LaundryPowderInfo powderInfo in powderParent.GetComponentsInChildren<LaundryPowderInfo>())
        {
            // The landed positions replace the ones LaundryPowderInfo recorded in Awake, so later
            // returns and shakes go back to the boxes' places in the drawer scene.
            powderInfo.originalPos = powderInfo.gameObject.transform.position;
        }
        EnablePowderDragging(true);
	}
    #endregion

    #region Drawer
    /// <summary>
    /// Opens the drawer in 0.5 s and continues in OnDrawerOut.
    /// </summary>
    private void PlayDrawerOutAnimation()
    {
        PlaySound(drawerOutSound);
        iTweenParams param = new iTweenParams();
        param.position = drawerMovingTo.position;
        param.time = 0.5f;
        param.onCompleteTarget = this.gameObject;
        param.onComplete = "OnDrawerOut";
        iTween.MoveTo(drawer.gameObject, param.ToHash());
        pouringSucceeded = true;
    }
	
	private void PlayDrawerInAnimation()
	{
        PlaySound(drawerInSound);
        iTweenParams param = new iTweenParams();
		param.position = drawerMovingFrom.position;
		param.time = 0.5f;
		// The caller's message is sent by iTween itself once the drawer is closed.
		param.onCompleteTarget = draggingPowderFinishedCallTarget;
		param.onComplete = draggingPowderFinishedCallFuncName;
		iTween.MoveTo(drawer.gameObject, param.ToHash());
	}
    #endregion
    #region Drag
    /// <summary>
    /// Lifts the box to z = -10 so it draws in front while held. On a wrong pick, the first box
    /// whose type differs from the held one (the right box) shakes and the wrong sound plays; the
    /// held box stays in hand.
    /// </summary>
    private void OnDragStart(Object sender)
    {
        selectedPowderDrag = sender as Drag;

        Vector3 draggingPos = selectedPowderDrag.transform.position;
        draggingPos.z = -10;
        selectedPowderDrag.gameObject.transform.position = draggingPos;
        LaundryPowderInfo info = selectedPowderDrag.gameObject.GetComponent<LaundryPowderInfo>();
        if (!((info.type == LaundryPowderType.White && clothType == ClothType.White)
            || (info.type == LaundryPowderType.Colored && clothType == ClothType.Colored)))
        {
            GameObject shakingTarget = null;
            foreach (LaundryPowderInfo powderInfo in powderParent.GetComponentsInChildren<LaundryPowderInfo>())
            {
                if (powderInfo.type != info.type)
                {
                    shakingTarget = powderInfo.gameObject;
                    break;
                }
            }
            WrongPickingShake(shakingTarget);
            wrongDraggingTimes = 0;
        }
        else
        {
            wrongDraggingTimes = 0;
            PlayPickUpSound();
        }
    }

    private void PlayAnimation(string name)
    {
        // Finds the HouseAnimal on each call and cross-fades only if that animation isn't already
        // playing, so repeated calls don't restart it.
        HouseAnimal animal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
        if (!animal.IsPlayingAnimation(name))
        {
            animal.CrossFadeAnimation(name);
        }
    }

    /// <summary>
    /// Only a release over the drawer counts, tested with a ray from the current touch point
    /// through the main camera. Right powder: dragging turns off, the pour starts, the animal
    /// smiles and hint counting stops. Wrong powder: the animal shakes its head, and the box
    /// shakes, returns and then re-enables dragging. Release anywhere else: the box glides back and
    /// dragging stays enabled.
    /// </summary>
    private void OnDragEnd()
    {
        if (selectedPowderDrag != null)
        {
            Ray ray = Camera.mainCamera.ScreenPointToRay(LaundryCommon.GetTouchPosition());
            RaycastHit hitInfo;
            if (drawer.collider.Raycast(ray, out hitInfo, float.PositiveInfinity))
            {
                LaundryPowderInfo info = selectedPowderDrag.gameObject.GetComponent<LaundryPowderInfo>();
                if ((info.type == LaundryPowderType.White && clothType == ClothType.White)
                    || (info.type == LaundryPowderType.Colored  && clothType == ClothType.Colored))
                {
                    SelectedRightPowder(info.type);
                    EnablePowderDragging(false);
                    PlayPouringPowderAnimation();
                    PlayAnimation("GentleSmile");
                    canStartDragging = false;
                }
                else
                {
                    PlayAnimation("ShakeHead");
                    EnablePowderDragging(false);
                    WrongPouringShake();
                }
            }
            else
            {
                MovePowerBack(this.gameObject, "OnMovingBackComplete");
            }
        }
    }

    /// <summary>
    /// Chooses the animation pair that ReadyToPourPowder and PouringAnimationCompleted play, so it
    /// must run before the pour starts.
    /// </summary>
    private void SelectedRightPowder(LaundryPowderType type)
    {
        if (type == LaundryPowderType.White)
        {
            this.pouringAnimation = WhitePouringAnimation;
            this.pouringLoopAnimation = WhitePouringLoopAnimation;
        }
        else if (type == LaundryPowderType.Colored)
        {
            this.pouringAnimation = ColorPouringAnimation;
            this.pouringLoopAnimation = ColorPouringLoopAnimation;
        }
    }

	private void PlayPouringPowderAnimation()
	{
        PlaySound(pouringPowderSound);
        // Snaps the box to the pouring spot, then tilts it.
        selectedPowderDrag.gameObject.transform.position = powderBoxPouringPos.position;
        PlayPowderBoxRotateAnimation(true);
	}

    /// <summary>
    /// Only the z Euler angle changes. Forward tilts to powderBoxRotateAngle in 0.2 s and then
    /// calls ReadyToPourPowder; backward returns z to 0 with no callback.
    /// </summary>
    private void PlayPowderBoxRotateAnimation(bool isForward)
    {
        iTweenParams param = new iTweenParams();
        param.rotation = selectedPowderDrag.gameObject.transform.rotation.eulerAngles;
        param.time = 0.2f;
        if (isForward)
        {
            param.onCompleteTarget = this.gameObject;
            param.onComplete = "ReadyToPourPowder";
            param.rotation.z = powderBoxRotateAngle;
        }
        else
        {
            param.rotation.z = 0;
        }
        iTween.RotateTo(selectedPowderDrag.gameObject, param.ToHash());
    }
	
	/// <summary>
	/// Grows the heap matching the held box from zero to full local scale in 1.1 s, then calls
	/// PowderAppeared.
	/// </summary>
	private void PlayPowderAppearAnimation()
	{
        iTweenParams param = new iTweenParams();
        param.isLocal = true;
        param.easeType = iTween.EaseType.easeOutBack;
        param.scale = Vector3.one;
        param.time = 1.1f;
        param.onCompleteTarget = this.gameObject;
        param.onComplete = "PowderAppeared";
        LaundryPowderInfo info = selectedPowderDrag.gameObject.GetComponent<LaundryPowderInfo>();
        GameObject powderInbox = whitePowderInBox;
        if (info.type == LaundryPowderType.Colored)
        {
            powderInbox = colorPowderInBox;
        }
        iTween.ScaleTo(powderInbox, param.ToHash());
	}
	
	private void ReadyToPourPowder()
	{
		pouringAnimation.gameObject.SetActive(true);
		pouringAnimation.Play();
		// Waits one clip length, frame count over frame rate (24 frames at 12 fps waits 2 s),
		// before switching to the looping pour.
		Invoke("PouringAnimationCompleted", 
			pouringAnimation.CurrentClip.frames.Length / pouringAnimation.CurrentClip.fps);
	}
	
	private void PouringAnimationCompleted()
	{
		pouringLoopAnimation.gameObject.SetActive(true);
		pouringLoopAnimation.Play();
		PlayPowderAppearAnimation();
	}

    /// <summary>
    /// Hides both pour animations and starts two tweens together: the move back, whose end closes
    /// the drawer, and the rotation upright.
    /// </summary>
    private void PowderAppeared()
    {
        pouringAnimation.gameObject.SetActive(false);
        pouringLoopAnimation.gameObject.SetActive(false);
        MovePowerBack(this.gameObject, "OnMoveScuceedPouringPowderBack");
        PlayPowderBoxRotateAnimation(false);
    }
	
	/// <summary>
	/// Snaps the target to its recorded position first, so the 0.3 s shake of 0.03 units in x and y
	/// starts from its resting place.
	/// </summary>
	private void WrongPickingShake(GameObject shakingTarget)
	{
        PlayWrongPickSound();
        Vector3 originalPos = shakingTarget.GetComponent<LaundryPowderInfo>().originalPos;
        shakingTarget.transform.position = originalPos;
		iTweenParams param = new iTweenParams();
        param.amount = new Vector3(0.03f, 0.03f, 0f);
		param.time = 0.3f;
		param.easeType = iTween.EaseType.easeInBounce;
        param.onCompleteTarget = this.gameObject;
        param.onComplete = "OnWrongPickingShakingEnd";
        iTween.ShakePosition(shakingTarget, param.ToHash());
	}
	
	/// <summary>
	/// Shakes the held box where it was dropped; OnShakingEnd then sends it home.
	/// </summary>
	private void WrongPouringShake()
	{
        PlayWrongPickSound();
        iTweenParams param = new iTweenParams();
	    param.amount = new Vector3(0.03f, 0.03f, 0f);
		param.time = 0.3f;
		param.easeType = iTween.EaseType.easeInBounce;
        param.onCompleteTarget = this.gameObject;
        param.onComplete = "OnShakingEnd";
        iTween.ShakePosition(selectedPowderDrag.gameObject, param.ToHash());
	}

    /// <summary>
    /// Returns the held box to its originalPos in 0.4 s and sends funcName to callTarget when it
    /// arrives.
    /// </summary>
    private void MovePowerBack(GameObject callTarget, string funcName)
    {
        iTweenParams param = new iTweenParams();
        param.position = selectedPowderDrag.gameObject.GetComponent<LaundryPowderInfo>().originalPos;
        param.time = 0.4f;
        param.onCompleteTarget = callTarget;
        param.onComplete = funcName;
        iTween.MoveTo(selectedPowderDrag.gameObject, param.ToHash());
    }
    #endregion

    #region Call Back
    private void OnMoveScuceedPouringPowderBack()
    {
        PlayDrawerInAnimation();
    }

	private void OnWrongPickingShakingEnd()
	{
	}
	
	private void OnShakingEnd()
	{
        MovePowerBack(this.gameObject, "OnMovingBackComplete");
	}
	
    /// <summary>
    /// Re-enables dragging after a wrong drop or a return from outside the drawer, because
    /// pouringSucceeded is false for runs started by StartDragging.
    /// </summary>
    private void OnMovingBackComplete()
    {
        if (!pouringSucceeded)
        {
            EnablePowderDragging(true);
        }
    }

    /// <summary>
    /// The first opening drops the boxes in; later openings enable dragging directly.
    /// </summary>
    private void OnDrawerOut()
    {
        if (!hasDroppedIn)
        {
            hasDroppedIn = true;
            PlayPowderDroppingAnimation();
        }
        else
        {
            EnablePowderDragging(true);
        }
    }
	#endregion

	private void EnablePowderDragging(bool enable)
    {
        foreach (Drag drag in powderParent.GetComponentsInChildren<Drag>())
        {
            drag.enabled = enable;
        }
    }

    /// <summary>
    /// Plays on the first AudioSource found on this object or its children. PlayOneShot lets clips
    /// overlap.
    /// </summary>
    private void PlaySound(AudioClip clip)
    {
        AudioSource audio = gameObject.GetComponentInChildren<AudioSource>();
        audio.PlayOneShot(clip);
    }

    /// <summary>
    /// Does nothing when no clip is assigned.
    /// </summary>
    private void PlayPickUpSound()
    {
        if (pickUpAudioSource.clip != null)
        {
            pickUpAudioSource.Play();
        }
    }

    private void PlayWrongPickSound()
    {
        if (wrongPickAudioSource.clip != null)
        {
            wrongPickAudioSource.Play();
        }
    }
}
