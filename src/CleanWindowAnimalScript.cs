/*
 * Plays the window-cleaning animal's ladder climb and bucket placement on the animal and bucket
 * models with matching sounds, and tweens the cloth to a marker. Start caches the cloth, both
 * Animation components and two audio sources found by scene object name, so every other method
 * relies on Start having run first. ClimbLadder has no caller in this class and is the message
 * name the ladder dispatches to this object.
 */
using UnityEngine;

public class CleanWindowAnimalScript : DispatchingMonoBehaviour {
    public GameObject animalModel;
    public GameObject bucketModel;
    public GameObject bucket;
    
    private CleanWindowClothScript cleaningCloth;
    
    private Animation animalAnimation;
    private Animation bucketAnimation;
    
    private AudioSource climbLadderSound;
    private AudioSource placeBucketSound;
    
    void Start() {
        cleaningCloth = UnityObjectHelper.FindObjectByType<CleanWindowClothScript>();
        animalAnimation = animalModel.GetComponentInChildren<Animation>();
        bucketAnimation = bucketModel.GetComponent<Animation>();
        climbLadderSound = GameObject.Find("ClimbLadderSound").audio;
        placeBucketSound = GameObject.Find("PlaceBucketSound").audio;
    }
    
    /// <summary>
    /// Both models start their clip named "all" on the same frame, and the ladder sound starts with
    /// them.
    /// </summary>
    void ClimbLadder() {
        animalAnimation.Play("all");
        bucketAnimation.Play("all");
        PlayLadderSound();
    }
    
    void PlaceBucket() {
        bucketAnimation.Play("place_bucket");
        placeBucketSound.Play();
    }
    
    /// <summary>
    /// Reparents the bucket under the scene object named "BucketModel" with zeroed local position
    /// and rotation, so it sits exactly at that object, then plays the placing clip and sound.
    /// </summary>
    public void DetachBucket() {
        bucketModel.transform.parent = GameObject.Find("BucketModel").transform;
        bucketModel.transform.localPosition = Vector3.zero;
        bucketModel.transform.localEulerAngles = new Vector3(0, 0, 0);
        PlaceBucket();
    }
    
    /// <summary>
    /// The "ClothPosition" world position is read once, so the cloth moves there over 0.5 s and
    /// does not follow the marker if it moves later.
    /// </summary>
    public void GiveCloth() {
        Vector3 positionToGo = GameObject.Find("ClothPosition").transform.position;
        iTweenParams tweenParams = new iTweenParams();
        tweenParams.position = positionToGo;
        tweenParams.time = 0.5f;
        
        iTween.MoveTo(cleaningCloth.gameObject, tweenParams.ToHash());
    }
    
    public void PlayLadderSound() {
        climbLadderSound.Play();
    }
    
    public void StopLadderSound() {
        climbLadderSound.Stop();
    }
}
