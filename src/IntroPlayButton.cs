/*
 * A play button that starts at zero scale. Half a second after Show it pops to full size with a
 * punch tween and a pop sound. On release it dispatches OnPlayButtonTouched and clicks, but not
 * while the parent lock window is on screen.
 */
using UnityEngine;

public class IntroPlayButton : DispatchingMonoBehaviour
{
    private ButtonSound buttonSound;

    void Awake()
    {
        // Zero scale hides the button until ScaleUp runs.
        transform.localScale = Vector3.zero;
    }

    void Start()
    {
        buttonSound = GetComponentInChildren<ButtonSound>();
    }

    public void OnTouchAndRelease(UnityInputDetectorTouch touch)
    {
        ParentLock parentLock = UnityObjectHelper.FindObjectByType<ParentLock>();
        if (!parentLock.IsOnScreen())
        {
            DispatchMessage("OnPlayButtonTouched", this);
            buttonSound.PlayClick();
        }
    }

    public void Show()
    {
        Invoke("ScaleUp", 0.5f);
    }

    private void ScaleUp()
    {
        transform.localScale = Vector3.one;

        iTweenParams tweenParams = new iTweenParams();
        tweenParams.amount = new Vector3(1.5f, 1.5f, 0.0f);
        tweenParams.time = 1.5f;
        tweenParams.easeType = iTween.EaseType.easeOutBack;
        iTween.PunchScale(gameObject, tweenParams.ToHash());
        buttonSound.PlayPop();
    }
}
