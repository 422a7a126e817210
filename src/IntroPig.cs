/*
 * Drives the intro pig. Half a second after StartMoveIn it tweens to moveInPoint, shows the mop,
 * and then mops back and forth between two moppingMovePoint entries. Each 2-second linear pass
 * starts the next one from its completion callback. Happy pauses the active move tween, plays the
 * happy clip, plays the hello sound on the first call only, and calls itself again every 4 to 5
 * seconds. OnWaveToMopCompleted resumes the paused tween and the mopping loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IntroPig : DispatchingMonoBehaviour
{
    private float moveSpeed = -0.5f;
    public Transform moveInPoint;
    public Transform[] moppingMovePoint;
    public Transform shadow;
    public AudioSource helloSound;
    
    
    private HouseAnimal houseAnimal;
    
    private IntroMop mop;

    private Quaternion originRotation;

    private float curMoppingtime;

    private Animation animation;
    /// <summary>
    /// This is the playback speed for the next mop pass. Its sign flips after each pass, so one
    /// pass plays the clip forward and the next plays it backward.
    /// </summary>
    private float animationSpeed;
    private int curMoppingTargetIndex;
    private bool soundPlayed;

    private void Start()
    {
        PrepareAnimal();
        mop = UnityObjectHelper.FindObjectByType<IntroMop>();

        // Index 1 is the first mopping target. UpdateMoppingTarget then toggles it 0, 1, 0, and so
        // on, so the passes alternate between the two points.
        curMoppingTargetIndex = 1;
        soundPlayed = false;
    }


    private void PrepareAnimal()
    {
        houseAnimal = gameObject.GetComponentInChildren<HouseAnimal>();
        houseAnimal.AddEventListener(gameObject);


        houseAnimal.transform.parent = transform;
        houseAnimal.transform.localPosition = Vector3.zero;
        houseAnimal.transform.localRotation = Quaternion.identity;
        houseAnimal.transform.localScale = Vector3.one;

        List<AnimationClip> animationClips = UnityObjectHelper.FindObjectByType<HouseAnimalAnimationsHolder>().GetAnimationsForAnimal(houseAnimal.animalType);
        houseAnimal.AddAnimationClips(animationClips);
        animation = houseAnimal.GetComponentInChildren<Animation>();
        // Saves the clip's authored speed. Mopping applies it and then negates it, so with a speed
        // of 1 the passes play at 1, -1, 1, and so on.
        animationSpeed = animation["mop_rightward"].speed;
        houseAnimal.PlayAnimation("Idle");
    }


    public void StartMoveIn()
    {
        Invoke("MoveIn", 0.5f);
    }

    void MoveIn()
    {
        iTweenParams tweenParams = new iTweenParams();
        tweenParams.position = moveInPoint.position;
        tweenParams.time = 0.8f;
        tweenParams.easeType = iTween.EaseType.easeOutBack;
        tweenParams.onComplete = "OnMoveIn";
        tweenParams.onCompleteTarget = gameObject;
        iTween.MoveTo(gameObject, tweenParams.ToHash());
    }

    private void OnMoveIn()
    {

        transform.rotation = moveInPoint.transform.rotation;
        shadow.localRotation = Quaternion.identity;
        mop.Show();
        Mopping();
    }

    public void Happy()
    {
        // Freezes the current mopping MoveTo so the pig stands still while it celebrates.
        iTween.Pause(gameObject, "MoveTo");

        houseAnimal.CrossFadeAnimation("mop_happy");
        // Once soundPlayed is set, Mopping also stops restarting the mop sound on later passes.
        if (!soundPlayed)
        {
            helloSound.Play();
            mop.StopMoppingSound();
            soundPlayed = true;
        }
        StartCoroutine(PlayHappy());
    }

    private void Mopping()
    {
        animation["mop_rightward"].speed = animationSpeed;
        animationSpeed = -animationSpeed;
        houseAnimal.CrossFadeAnimation("mop_rightward");
        MopMoving();
        if (!soundPlayed)
        {
            mop.StartMoppingSound();
        }
    }

    void MopMoving()
    {
        iTweenParams tweenParams = new iTweenParams();
        tweenParams.position = moppingMovePoint[curMoppingTargetIndex].position;
        tweenParams.time = 2f;
        tweenParams.easeType = iTween.EaseType.linear;
        tweenParams.onComplete = "OnMopMovingEnd";
        tweenParams.onCompleteTarget = gameObject;
        iTween.MoveTo(gameObject, tweenParams.ToHash());
    }

    private void OnMopMovingEnd()
    {
        UpdateMoppingTarget();

        Mopping();
    }

    private void OnMopHappyEnd()
    {
        houseAnimal.CrossFadeAnimation("wave_to_mop");
    }

    private void OnWaveToMopCompleted()
    {
        iTween.Resume(gameObject, "MoveTo");
        // The resumed pass keeps its target, so its animation keeps its direction too.
        animationSpeed = -animationSpeed;
        Mopping();
    }

    private IEnumerator PlayHappy()
    {
        float timeInterval = Random.Range(4.0f, 5.0f);
        yield return new WaitForSeconds(timeInterval);
        Happy();
    }

    private void UpdateMoppingTarget()
    {
        // With a modulus of 2, only entries 0 and 1 of moppingMovePoint are ever used.
        curMoppingTargetIndex = (curMoppingTargetIndex + 1) % 2;
    }
}
