using UnityEngine;

/// <summary>
/// A hand that shows one object on its anchor, pauses at the HandIn keyframe, and then hands it
/// over or takes it back.
/// </summary>
public class FeedRabbitsAnimalHand : DispatchingMonoBehaviour 
{
    private GameObject holdedObject;
    private Transform anchor;
    private Transform sprite;
    private bool initialized = false;
    private AudioSource handInSound;
    private AudioSource handOverSound;

    private Transform handedObjectParent;
    private Vector3 handedObjectOriginalLocalPos;
    private Vector3 offset = Vector3.zero;

    private bool moveBack;

    public void Show(GameObject objectToShow)
    {
        Show(objectToShow, Vector3.zero);
    }

    /// <summary>
    /// Shows the given object. Later the object can be obtained using Take.
    /// </summary>
    /// <param name="objectToShow">the GameObject that will be shown as being picked up by the hand</param>
    /// <param name="offset">The offset of the attached object</param>
    public void Show(GameObject objectToShow, Vector3 offset)
    {
        // Any earlier object is put back under its old parent before the new one is taken.
        if (HasObject())
        {
            holdedObject.transform.parent = handedObjectParent;
            holdedObject.transform.localPosition = handedObjectOriginalLocalPos;
        }

        this.offset = offset;
        holdedObject = objectToShow;
        // Before Start the object is only stored; Start then shows it with the stored offset.
        if (initialized)
        {
            SetVisible(true);
            handedObjectParent = holdedObject.transform.parent;
            handedObjectOriginalLocalPos = holdedObject.transform.localPosition;
            holdedObject.transform.parent = anchor;
            holdedObject.transform.localPosition = this.offset;
            PlayHandInSound();
            if (animation.isPlaying)
            {
                animation.Stop();
            }
            AnimationHelper.SetToPercentageAndPlay(animation, 0);
            moveBack = false;
        }
    }

    /// <summary>
    /// Moves the hand back with the handed object to its initial position.
    /// </summary>
    public void MoveHandBack()
    {
        moveBack = true;
        PlayHandOverSound();
        // Resumes the animation paused by OnHandIn; moveBack stops that keyframe from pausing it
        // again.
        AnimationHelper.SetPlaySpeed(this.animation, 1);
    }

    /// <summary>
    /// Takes the object attached to this hand.
    /// Starts hand over animation afterwards and takes the object.
    /// This can be called anytime (even if no object is attached).
    /// </summary>
    /// <returns>the attached object</returns>
    public GameObject Take()
    {
        GameObject taken = holdedObject;
        // The object is unparented only if it still hangs from the anchor; otherwise its parent is
        // kept.
        if (AssertObjectAttached())
        {
            holdedObject.transform.parent = null;
        }
        holdedObject = null;
        PlayHandOverSound();
        AnimationHelper.SetPlaySpeed(this.animation, 1);

        return taken;
    }

    /// <summary>
    /// Returns true if the hand currently has an object attached to show.
    /// </summary>
    /// <returns>true if the hand has an object</returns>
    public bool HasObject()
    {
        bool has = false;
        if (holdedObject != null) has = true;
        return has;
    }

    /// <summary>
    /// return the holded object in the hand now like package, water bottle, hay and so on
    /// </summary>
    public GameObject GetHandInObject()
    {
        return holdedObject;
    }

    void Start()
    {
        sprite = transform.Find("Sprite");
        sprite.GetComponent<tk2dSprite>().MakePixelPerfect();
        anchor = sprite.Find("Anchor");
        handInSound = transform.Find("HandInSound").audio;
        handOverSound = transform.Find("HandOverSound").audio;

        SetVisible(false);
        // Must follow the lookups above, since Show uses anchor and sprite once initialized is
        // true.
        initialized = true;

        if (holdedObject != null)
        {
            // Cleared first: the stored object never left its parent, so Show must not put it back.
            GameObject stored = holdedObject;
            holdedObject = null;
            Show(stored, offset);
        }
    }

    /// <summary>
    /// Method that gets called when the HandIn Keyframe is reached (pickup animation finished).
    /// Sets the animation speed to 0.
    /// </summary>
    private void OnHandIn()
    {
        // With nothing held the animation keeps going, so the hand leaves empty.
        if (holdedObject == null)
        {
            AnimationHelper.SetPlaySpeed(this.animation, 1);
            return;
        }
        else if (moveBack)
        {
            return;
        }

        AnimationHelper.SetPlaySpeed(this.animation, 0);
        DispatchMessage("OnHandedIn", this);
    }

    /// <summary>
    /// Method that gets called when the HandedOver Keyframe is reached (end animation finished).
    /// </summary>
    private void OnHandOver()
    {
        if (holdedObject != null)
        {
            // The held object returns to its earlier parent but keeps its current local position.
            holdedObject.transform.parent = handedObjectParent;
        }

        DispatchMessage("OnHandedOver", this);
    }

    private bool AssertObjectAttached()
    {
        bool attached = false;
        if (holdedObject != null && holdedObject.transform.parent == anchor)
        {
            attached = true;
        }
        return attached;
    }

    private void SetVisible(bool on)
    {
        sprite.renderer.enabled = on;
    }

    private void PlayHandInSound()
    {
        // PlayOneShot lets quick repeats overlap instead of cutting off the last clip.
        handInSound.PlayOneShot(handInSound.clip);
    }

    private void PlayHandOverSound()
    {
        handOverSound.PlayOneShot(handOverSound.clip);
    }
}
