/*
 * Slides the logo to moveInPoint with a 1.5-second bouncing ease and plays its child AudioSource.
 * StartMoveIn needs Start to have cached that source first.
 */
using UnityEngine;

public class IntroLogo : DispatchingMonoBehaviour
{
    public Transform moveInPoint;

    private AudioSource showSound;

    private void Start()
    {
        showSound = GetComponentInChildren<AudioSource>();
    }

    public void StartMoveIn()
    {
        iTweenParams tweenParams = new iTweenParams();
        tweenParams.position = moveInPoint.position;
        tweenParams.time = 1.5f;
        tweenParams.easeType = iTween.EaseType.easeOutBounce;
        iTween.MoveTo(gameObject, tweenParams.ToHash());
        showSound.Play();
    }
}
