/*
 * Lets the laundry fall into place and drives the house animal's idle and reaction animations.
 * StartPopingOut stores a finish callback, sets the object's depth to 0.5, switches gravity on for
 * every cloth rigidbody under both clothes parents and starts a 0.7 second countdown in
 * wavingTime. Update runs that countdown. When it reaches zero, Update sends the callback,
 * destroys the cloth rigidbodies so the clothes stay where they fell, records those spots as each
 * cloth's original position and plays the drop sound. The animation handlers all go through
 * PlayAnimation, which looks up the HouseAnimal on every call.
 */
using UnityEngine;

public class LaundryAnimalPopOut : MonoBehaviour
{
    public GameObject whiteClothesParent;
    public GameObject coloredClothesParent;
    public GameObject animal;
    public Transform animalMovingToTarget;
    public Vector3 force;
    public Transform shadow;
    public AudioSource clothDropAudioSource;
    
    private GameObject finishedCallTarget;
    private string finishedCallFuncName;

    private bool canStartPopingOut;
    private Vector3 animalOriginalPos;
    /// <summary>
    /// Idle clip that the completion handlers fall back to; the two ChangeAnimationTo methods
    /// switch it between Idle and WorryingIdle.
    /// </summary>
    private string defaultIdleAnimation = "Idle";

    //States
    LaundryAnimalPopingState state;
    /// <summary>
    /// Zero or above means no countdown is running; OnMovedIn sets it to -0.7 and Update adds frame
    /// time until it crosses zero, which fires the finish step once.
    /// </summary>
    float wavingTime;

    public void StartPopingOut(GameObject callTarget, string callFuncName)
    {
        canStartPopingOut = true;
        finishedCallTarget = callTarget;
        finishedCallFuncName = callFuncName;
        state = LaundryAnimalPopingState.MovingIn;
        // The moving-in step completes at once, so the countdown starts within this same call.
        OnMovedIn();
    }
    public void ChangeAnimationToWorryingIdle()
    {
        defaultIdleAnimation = "WorryingIdle";
        PlayAnimation(defaultIdleAnimation);
    }
    public void ChangeAnimationToIdle()
    {
        defaultIdleAnimation = "Idle";
        PlayAnimation(defaultIdleAnimation);
    }
    public void OnGentleSmileCompleted()
    {
        HouseAnimal houseAnimal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
        // Leaves a running ShakeHead alone so the end of one reaction does not cut off the other;
        // OnShakeHeadCompleted does the same for GentleSmile.
        if (houseAnimal.IsPlayingAnimation("ShakeHead"))
        {
            //Do nothing.
        }
        else
        {
            PlayAnimation(defaultIdleAnimation);
        }
    }
    public void OnShakeHeadCompleted()
    {
        HouseAnimal houseAnimal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
        if (houseAnimal.IsPlayingAnimation("GentleSmile"))
        {
            //Do nothing
        }
        else
        {
            PlayAnimation(defaultIdleAnimation);
        }
    }
    public void OnHappyOnceCompleted()
    {
        PlayAnimation(defaultIdleAnimation);
    }

    void PlayAnimation(string name)
    {
        HouseAnimal houseAnimal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
        // Skipping a clip that is already playing keeps the cross-fade from restarting it.
        if (houseAnimal.IsPlayingAnimation(name))
        {
            return;
        }
        houseAnimal.CrossFadeAnimation(name);
    }

    void Awake()
    {
        canStartPopingOut = false;
        state = LaundryAnimalPopingState.MovingIn;
        // The clothes hang without gravity until the pop-out starts.
        SetClothesUseGravity(false);
    }

    void Update()
    {
        if (wavingTime < 0)
        {
            wavingTime += Time.deltaTime;
            // Example: at 60 frames a second each step adds about 0.0167, so -0.7 crosses zero
            // after about 42 frames; afterwards the value stays non-negative and this block does
            // not run again until OnMovedIn resets it.
            if (wavingTime >= 0)
            {
                finishedCallTarget.SendMessage(finishedCallFuncName);
                RemoveRigidbody();
                PlayClothDropSound();
            }
        }
    }
    void MoveAnimalTo(Vector3 pos, GameObject callTarget = null, string callFuncName = null)
    {
        iTweenParams param = new iTweenParams();
        param.position = pos;
        param.time = 2.2f;
        // The completion callback is attached only when both the target and the function name are
        // given.
        if (null != callTarget && callFuncName != null)
        {
            param.onCompleteTarget = callTarget;
            param.onComplete = callFuncName;
        }
        iTween.MoveTo(animal, param.ToHash());
    }
    void AddForce()
    {
        Rigidbody[] rigs = whiteClothesParent.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rig in rigs)
        {
            // Each push adds jitter: x gets an integer from -20 to 19, because the int Range
            // excludes its maximum, and y gets a float between -50 and 50; z is zero.
            rig.AddForce(new Vector3(force.x + UnityEngine.Random.Range(-20, 20), force.y + UnityEngine.Random.Range(-50f, 50f)));
        }
        Rigidbody[] coloredRigs = coloredClothesParent.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rig in coloredRigs)
        {
            rig.AddForce(new Vector3(force.x + UnityEngine.Random.Range(-20, 20), force.y + UnityEngine.Random.Range(-50f, 50f)));
        }
    }
    void SetClothesUseGravity(bool useGravity)
    {
        Rigidbody[] rigs = whiteClothesParent.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rig in rigs)
        {
            rig.useGravity = useGravity;
        }
        Rigidbody[] coloredRigs = coloredClothesParent.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rig in coloredRigs)
        {
            rig.useGravity = useGravity;
        }
    }

    void OnMovedIn()
    {
        Vector3 pos = gameObject.transform.position;
        pos.z = 0.5f;
        gameObject.transform.position = pos;
        SetClothesUseGravity(true);
        wavingTime = -0.7f;
    }

    void RemoveRigidbody()
    {
        Rigidbody[] rigs = whiteClothesParent.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rig in rigs)
        {
            Destroy(rig);
        }
        Rigidbody[] coloredRigs = coloredClothesParent.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rig in coloredRigs)
        {
            Destroy(rig);
        }

        // Runs after the rigidbodies are removed, so the recorded positions are the ones where the
        // clothes came to rest.
        RecordClothesOriginalPosition();
    }

    void PlayClothDropSound()
    {
        if (clothDropAudioSource.clip != null)
        {
            clothDropAudioSource.Play();
        }
    }

    void RecordClothesOriginalPosition()
    {
        LaundryClothInfo[] whiteClothInfos = whiteClothesParent.GetComponentsInChildren<LaundryClothInfo>();
        foreach (LaundryClothInfo info in whiteClothInfos)
        {
            info.originalPos = info.transform.position;
        }
        LaundryClothInfo[] coloredClothInfos = coloredClothesParent.GetComponentsInChildren<LaundryClothInfo>();
        foreach (LaundryClothInfo info in coloredClothInfos)
        {
            info.originalPos = info.transform.position;
        }
    }
}
