/*
 * Hangs clothes on the line. StartHanging enables dragging of every cloth. A picked cloth switches
 * to its hung look, and the touch collider starts following the finger and opening clips of the
 * cloth's kind. On release, a cloth held long enough over an enabled clip is handed to the current
 * line part's single or double clips, which close once it has moved in. Otherwise every drag is
 * disabled while the cloth returns, and dragging is switched back on when it arrives if hanging is
 * still active.
 */
using UnityEngine;

public class LaundryHangingClothes : MonoBehaviour
{
    public LaundryClothesLine line;
    public LaundryTouchCollider touchCollider;
    public GameObject whiteClothesParent;
    public GameObject coloredClothesParent;
    public AudioSource pickUpAudioSource;
    public AudioSource clipAudioSource;

    private Drag selectedClothDrag;
    private bool canStartHanging;
    private float accHoldingTime;

    public void StartHanging()
    {
        canStartHanging = true;
        EnableDrag(true);
    }

    public void StopHanging()
    {
        canStartHanging = false;
        EnableDrag(false);
    }

    private void Start()
    {
        foreach (Drag drag in whiteClothesParent.GetComponentsInChildren<Drag>())
        {
            drag.AddEventListener(this.gameObject);
        }
        foreach (Drag drag in coloredClothesParent.GetComponentsInChildren<Drag>())
        {
            drag.AddEventListener(this.gameObject);
        }
        selectedClothDrag = null;
        canStartHanging = false;
    }

    #region Drag
    private void OnDragStart(Object sender)
    {
        // Lifts the cloth to z = -10 to draw in front. StartToWork hands the cloth to the touch
        // collider so that only clips of the matching kind open.
        selectedClothDrag = (sender as Drag);

        Vector3 draggingPos = selectedClothDrag.gameObject.transform.position;
        draggingPos.z = -10;
        selectedClothDrag.gameObject.transform.position = draggingPos;

        LaundryClothInfo info = selectedClothDrag.gameObject.GetComponent<LaundryClothInfo>();
        info.ShowHangedCloth();
        touchCollider.StartToWork(info);

        PlayPickUpSound();
    }
	
	private void OnDragEnd()
	{
        LaundryClothInfo info = selectedClothDrag.gameObject.GetComponent<LaundryClothInfo>();
        // All three tests must pass: the cloth's single or double kind picks the clip group, the
        // staying collider must have dwelt long enough, and the clip collider found by the touch
        // collider must be enabled.
        if (info.isSingle && touchCollider.IsStayingForEnoughTime() &&touchCollider.CurrentClipCollider.enabled)
        {
            selectedClothDrag.gameObject.collider.enabled = false;
            line.CurrentLinePart().singleClips.AddCloth(selectedClothDrag.gameObject, touchCollider.CurrentClipCollider);
            // Closes the clip 0.1 s after the cloth's move-in time, so the clip shuts on the
            // arrived cloth.
            Invoke("CloseClipAfterClothMoveIn", line.CurrentLinePart().singleClips.ClothMovingTime + 0.1f);
        }
        else if (!info.isSingle && touchCollider.IsStayingForEnoughTime() && touchCollider.CurrentClipCollider.enabled)
        {
            selectedClothDrag.gameObject.collider.enabled = false;
            line.CurrentLinePart().doubleClips.AddCloth(selectedClothDrag.gameObject, touchCollider.CurrentClipCollider);
            Invoke("CloseClipAfterClothMoveIn", line.CurrentLinePart().doubleClips.ClothMovingTime + 0.1f);
        }
        else
        {
            EnableDrag(false);
            MoveClothBack();
        }
        // Runs in every branch, so the touch collider stops following the finger after any
        // release.
        touchCollider.StopWork();
	}

    private void CloseClipAfterClothMoveIn()
    {
        // Closes the clip the touch collider last entered, which is the one the cloth was added
        // to.
        line.PlayClipAnimation(touchCollider.GetCurSelectedClip().clipColliderInfo, "close");
        PlayClipCloseSound();
    }

	/// <summary>
	/// Returns the cloth to its originalPos in 0.4 s; OnMoveClothBackComplete follows.
	/// </summary>
	private void MoveClothBack()
	{
        iTweenParams param = new iTweenParams();
        param.position = selectedClothDrag.gameObject.GetComponent<LaundryClothInfo>().originalPos;
        param.time = 0.4f;
        param.onCompleteTarget = this.gameObject;
        param.onComplete = "OnMoveClothBackComplete";
        iTween.MoveTo(selectedClothDrag.gameObject, param.ToHash());
	}
	
	/// <summary>
	/// The cloth gets its unhung look back only once it has arrived, then all clothes can be
	/// dragged again unless hanging was stopped meanwhile.
	/// </summary>
	private void OnMoveClothBackComplete()
	{
        LaundryClothInfo info = selectedClothDrag.gameObject.GetComponent<LaundryClothInfo>();
        info.ShowUnhangedCloth();
        EnableDrag(canStartHanging);
	}
    #endregion

    private void EnableDrag(bool enable)
    {
        foreach (Drag drag in whiteClothesParent.GetComponentsInChildren<Drag>())
        {
            drag.enabled = enable;
        }
        foreach (Drag drag in coloredClothesParent.GetComponentsInChildren<Drag>())
        {
            drag.enabled = enable;
        }
    }

    private void PlayPickUpSound()
    {
        if (pickUpAudioSource.clip != null)
        {
            pickUpAudioSource.Play();
        }
    }

    private void PlayClipCloseSound()
    {
        if (clipAudioSource.clip != null)
        {
            clipAudioSource.Play();
        }
    }
}
