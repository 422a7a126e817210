/*
 * A lawn mower that drives in, cuts grass while dragged, and drives out once the grass is cleaned.
 * Start disables its collider and schedules MoveIn in 2 s; the 1.5 s tween's completion turns the
 * collider back on, so touches work only after arrival. A touch starts the cutter and the mowing
 * sound, each drag cuts along a ray through MowingPoint, and drag end stops the sound.
 * OnGrassCleaned disables input and tweens out to MoveOutPoint, and the tween's completion
 * dispatches OnMachineMoveOut.
 */
using UnityEngine;

public class WaterTheFlowerMowingMachine : DispatchingMonoBehaviour {
    public WaterTheFlowerGrassCutter grassCutter;
    public Transform MoveInPoint;
    public Transform MoveOutPoint;
    public Transform MowingPoint;
    
    private ParticleSystem[] grassParticles;
    private AudioSource mowingSound;
    
    void Start() {
        grassParticles = gameObject.GetComponentsInChildren<ParticleSystem>();
        grassCutter.AddEventListener(gameObject);
        mowingSound = gameObject.GetComponentInChildren<AudioSource>();
        collider.enabled = false;
        Invoke("MoveIn", 2f);
    }
    
    /// <summary>
    /// Emits 2 particles from each child ParticleSystem cached in Start.
    /// </summary>
    public void PlayGrassParticle() {
        for (int i = 0; i < grassParticles.Length; i++) {
            grassParticles[i].Emit(2);
        }
    }
    
    void OnTouch(UnityInputDetectorTouch touch) {
        grassCutter.StartPainting();
        mowingSound.Play();
    }
    
    void OnDrag() {
        // The ray runs from the main camera through MowingPoint's screen position, so cutting
        // follows that point on the machine rather than the finger.
        Ray dragRay = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(MowingPoint.position));
        grassCutter.CutGrass(dragRay);
    }
    
    void OnDragEnd() {
        if (mowingSound.isPlaying) {
            mowingSound.Stop();
        }
    }
    
    /// <summary>
    /// Turning off the collider and the Drag component stops further touches and drags before the
    /// exit tween starts.
    /// </summary>
    void OnGrassCleaned() {
        collider.enabled = false;
        DisableDragScript();
        if (mowingSound.isPlaying) {
            mowingSound.Stop();
        }
        MoveOut();
    }
    
    private void MoveOut() {
        iTweenParams tweenParams = new iTweenParams();
        tweenParams.position = MoveOutPoint.position;
        tweenParams.time = 1f;
        tweenParams.onComplete = "OnMoveOut";
        tweenParams.onCompleteTarget = gameObject;
        
        iTween.MoveTo(gameObject, tweenParams.ToHash());
    }
    
    private void OnMoveOut() {
        DispatchMessage("OnMachineMoveOut");
    }

    private void MoveIn() {
        iTweenParams tweenParams = new iTweenParams();
        tweenParams.position = MoveInPoint.position;
        tweenParams.time = 1.5f;
        tweenParams.onComplete = "OnMovedIn";
        tweenParams.onCompleteTarget = gameObject;
        
        iTween.MoveTo(gameObject, tweenParams.ToHash());
    }
    
    void OnMovedIn() {
        collider.enabled = true;
    }
    
    private void DisableDragScript() {
        Drag drag = gameObject.GetComponent<Drag>();
        drag.enabled = false;
    }
}
