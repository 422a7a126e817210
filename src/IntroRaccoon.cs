/*
 * Drives the intro raccoon. Start sets up its HouseAnimal child with that animal's clips. MoveIn
 * tweens it to moveInPosition over one second, and on arrival it dispatches OnStartClean and plays
 * the brushing clip. Happy plays the greeting clip, plays the hello sound on the first call only,
 * and repeats every 4 to 5 seconds through PlayHappy. OnIntroRaccoonHiEnd returns the animal to
 * Idle in between.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IntroRaccoon : DispatchingMonoBehaviour
{
    public Transform moveInPosition;
    public AudioSource helloSound;
    
    private HouseAnimal houseAnimal;

    private IntroWindowCloth windowCloth;

    private bool soundPlayed;

    private void Start()
    {
        windowCloth = UnityObjectHelper.FindObjectByType<IntroWindowCloth>();
        PrepareAnimal();

        soundPlayed = false;
    }

    private void PrepareAnimal()
    {
        houseAnimal = gameObject.GetComponentInChildren<HouseAnimal>();
        houseAnimal.AddEventListener(gameObject);


        // Reparents the animal under this object and zeroes its local transform, so it moves with
        // the MoveTo tween applied to this GameObject.
        houseAnimal.transform.parent = transform;
        houseAnimal.transform.localPosition = Vector3.zero;
        houseAnimal.transform.localRotation = Quaternion.identity;
        houseAnimal.transform.localScale = Vector3.one;

        List<AnimationClip> animationClips = UnityObjectHelper.FindObjectByType<HouseAnimalAnimationsHolder>().GetAnimationsForAnimal(houseAnimal.animalType);
        houseAnimal.AddAnimationClips(animationClips);
        houseAnimal.PlayAnimation("Idle");
    }

    public void MoveIn()
    {
        iTweenParams tweenParams = new iTweenParams();
        tweenParams.position = moveInPosition.position;
        tweenParams.time = 1.0f;
        tweenParams.easeType = iTween.EaseType.easeOutBack;
        tweenParams.onComplete = "StartClean";
        tweenParams.onCompleteTarget = gameObject;
        iTween.MoveTo(gameObject, tweenParams.ToHash());
    }

    private void StartClean()
    {
        // IntroScript answers OnStartClean by starting the window cloth, and the cloth then
        // follows the raccoon's hand point.
        DispatchMessage("OnStartClean", null);
        houseAnimal.CrossFadeAnimation("introraccoonbrush");
    }

    public void Stand()
    {
        houseAnimal.CrossFadeAnimation("Idle");
    }

    public void Happy()
    {
        houseAnimal.CrossFadeAnimation("introraccoonhi");
        if (!soundPlayed)
        {
            helloSound.Play();
            soundPlayed = true;
        }
        StartCoroutine(PlayHappy());
    }

    private void OnIntroRaccoonHiEnd()
    {
        houseAnimal.CrossFadeAnimation("Idle");
    }

    private IEnumerator PlayHappy()
    {
        float timeInterval = Random.Range(4.0f, 5.0f);
        yield return new WaitForSeconds(timeInterval);
        Happy();
    }
}
