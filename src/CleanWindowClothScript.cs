/*
 * Runs the draggable cleaning cloth. Dipping it into the bucket makes it wet for five seconds, and
 * each drag draws a line on the Painting3D stain from a wet or a dry drawing point. Start caches
 * the drag component, scene objects and sounds, and puts the painter at the wet point. IsDipping
 * raycasts forward from both LateUpdate and OnDrag, and wet state, drag power and bucket shaking
 * all run on Invoke timers that SetWet, SetDry and ShakeBucket cancel and restart. After the stain
 * is gone, MoveToBucket and MoveInBucket tween the cloth back into the bucket.
 */
using UnityEngine;

public class CleanWindowClothScript : DispatchingMonoBehaviour {
    public Renderer clothRenderer;
    public Texture dryCloth;
    public Texture wetCloth;
    
    private PhysicDrag drag;
    private Painting3D stainImg;
    private CleanWindowStainScript stain;
    private CleanWindowAnimalScript animal;
    
    private ParticleSystem waterParticles;
    
    private Transform drawpointWet;
    private Transform drawpointDry;
    
    private Vector3 initPos;
    /// <summary>
    /// World position of the CleanWindowWaterDip object, read once in Start; LateUpdate pins the
    /// cloth's x to it and uses its y as a floor while dipping.
    /// </summary>
    private Vector3 waterdippos;
    
    private bool isWet;
    /// <summary>
    /// Set on the first drag so that OnClothTaken and the first scheduled shake happen only once.
    /// </summary>
    private bool taken;
    /// <summary>
    /// Limits the dipping sound to one play per dip; it is cleared on any frame when the cloth is
    /// not over the water.
    /// </summary>
    private bool playedDippingSound;
    
    private AudioSource wipingSound;
    private AudioSource dippingSound;
    
    void Start() {
        drag = GetComponent<PhysicDrag>();
        stain = UnityObjectHelper.FindObjectByType<CleanWindowStainScript>();
        animal = UnityObjectHelper.FindObjectByType<CleanWindowAnimalScript>();
        waterParticles = transform.FindChild("ParticleSystem").GetComponent<ParticleSystem>();
        drawpointWet = transform.Find("DrawWetPoint");
        drawpointDry = transform.Find("DrawDryPoint");
        initPos = transform.localPosition;
        stainImg = UnityObjectHelper.FindObjectByType<Painting3D>();
        // Puts the painter's pen at the wet point before SetCloth's first LineTo.
        stainImg.MoveTo(drawpointWet.position);
        waterdippos = UnityObjectHelper.FindObjectByType<CleanWindowWaterDip>().transform.position;
        isWet = false;

        wipingSound = GameObject.Find("WipingSound").audio;
        dippingSound = GameObject.Find("DippingSound").audio;
        
        InitTouchPoint();
    }
    
    /// <summary>
    /// Registers this object with the input detector on the "TouchPoint" child so it receives that
    /// detector's messages; without such a child, nothing is registered.
    /// </summary>
    private void InitTouchPoint() {
        Transform touchPoint = transform.FindChild("TouchPoint");
        if( touchPoint != null) {
            touchPoint.GetComponent<UnityInputDetectorBehaviour>().addExternalListener( gameObject);
        }
    }
    
    /// <summary>
    /// LateUpdate runs after every Update in the frame, so the dipping clamp overrides any position
    /// set earlier in that frame.
    /// </summary>
    void LateUpdate() {
        if (IsDipping()) {
            Vector3 newPos = transform.position;
            // While dipping, x is pinned to the water and y and z are kept.
            transform.position = new Vector3(waterdippos.x, newPos.y, newPos.z);
            
            // y cannot go below the water's y; for example, with water y 1 and cloth y 0.4, the
            // cloth is set to y 1.
            if (transform.position.y <= waterdippos.y) {
                transform.position = new Vector3(waterdippos.x, waterdippos.y, newPos.z);
            }
            
            // The flag stays true until the cloth leaves the water, so one dip plays the sound
            // only once.
            if (!dippingSound.isPlaying && !playedDippingSound) {
                playedDippingSound = true;
                dippingSound.Play();
            }
        } else {
            playedDippingSound = false;
        }
    }
    
    /// <summary>
    /// Each drag message paints a stroke. The first drag also marks the cloth as taken, schedules
    /// the bucket shake in 3 s and dispatches OnClothTaken.
    /// </summary>
    void OnDrag() {
        if (!taken) {
            taken = true;
            Invoke("ShakeBucket", 3f);
            DispatchMessage("OnClothTaken");
        }
        SetCloth();
        // Called only for its side effects: a bucket hit wets the cloth here. The return value is
        // ignored.
        IsDipping();

        // Physics.Raycast reports only the nearest hit along +z, so the wiping sound starts only
        // when the stain is the first thing behind the cloth. The sound is never stopped here.
        RaycastHit hit;
        bool touchingStain = false;
        if (Physics.Raycast(transform.position, Vector3.forward, out hit)) {
            if (hit.transform.GetComponent<CleanWindowStainScript>()) {
                touchingStain = true;
                if (!wipingSound.isPlaying) {
                    wipingSound.Play();
                }
            }
        }
    }
    
    void SetCloth() {
        if (stainImg != null) {
            if (isWet) {
                // A wet cloth paints with a cutout threshold of 0 at the wet point and a dry one
                // with 110 at the dry point.
                stainImg.cutoutTreshold = 0;
                stainImg.LineTo(drawpointWet.position);
            } else {
                stainImg.cutoutTreshold = 110;
                stainImg.LineTo(drawpointDry.position);
            }
        }
    }
    
    /// <summary>
    /// Every bucket hit wets the cloth, drops drag maxPower to 2 and restarts a 0.3 s timer that
    /// sets it back to 5. Power therefore stays low while over the bucket and recovers 0.3 s after
    /// leaving it.
    /// </summary>
    private bool IsDipping() {
        bool dipping = false;
        
        RaycastHit[] hits = Physics.RaycastAll(transform.position, Vector3.forward);
        foreach (RaycastHit hit in hits) {
            if (hit.transform != null && hit.transform.GetComponent<CleanWindowBucketScript>()) {
                CancelInvoke("SetDryDrag");
                drag.maxPower = 2f;
                SetWet();
                Invoke("SetDryDrag", 0.3f);
            }
            // dipping is overwritten on each hit, so only the last element of the RaycastAll array
            // decides the result. RaycastAll does not sort its hits.
            if (hit.transform != null && hit.transform.GetComponent<CleanWindowWaterDip>()) {
                dipping = true;
            } else {
                dipping = false;
            }
        }
        
        return dipping;
    }
    
    /// <summary>
    /// The animation handler switches this on once the cloth has been taken.
    /// </summary>
    public void OffscreenPrevention(bool enabled) {
        drag.offscreenPrevention = enabled;
    }

    /// <summary>
    /// Reached 5 s after the most recent SetWet. It clears wet on the stain, which stops its pixel
    /// counting, restores the dry texture, stops the drips and schedules the shake in 2 s.
    /// </summary>
    void SetDry() {
        Invoke("ShakeBucket", 2f);
        stain.wet = false;
        isWet = false;
        // sharedMaterial is the material asset itself, so every renderer that uses it shows the
        // new texture.
        clothRenderer.sharedMaterial.mainTexture = dryCloth;
        waterParticles.Stop();
    }

    /// <summary>
    /// Each call cancels the pending dry and shake timers and restarts the 5 s dry timer, so
    /// dipping again extends the wet time.
    /// </summary>
    void SetWet() {
        CancelInvoke("SetDry");
        CancelInvoke("ShakeBucket");
        stain.wet = true;
        isWet = true;
        clothRenderer.sharedMaterial.mainTexture = wetCloth;
        waterParticles.Play();
        Invoke("SetDry", 5f);
    }

    void SetDryDrag() {
        drag.maxPower = 5f;
    }
    
    /// <summary>
    /// Dragging is disabled first so input cannot move the cloth during the tween. When the tween
    /// reaches EndingClothPos, MoveInBucket runs.
    /// </summary>
    void MoveToBucket() {
        drag.enabled = false;
        iTweenParams tweenParams = new iTweenParams();
        Vector3 finalPoint = GameObject.Find("EndingClothPos").transform.position;
        tweenParams.position = finalPoint;
        tweenParams.speed = 2f; // Do not set time, because use speed
        tweenParams.onComplete = "MoveInBucket";
        tweenParams.onCompleteTarget = gameObject;

        iTween.MoveTo(gameObject, tweenParams.ToHash());
    }

    /// <summary>
    /// Moves to the DippingCollider's x and y while keeping the cloth's own z.
    /// </summary>
    void MoveInBucket() {
        iTweenParams tweenParams = new iTweenParams();
        tweenParams.position = new Vector3(GameObject.Find("DippingCollider").transform.position.x, 
                                           GameObject.Find("DippingCollider").transform.position.y, 
                                           transform.position.z);
        tweenParams.speed = 2f; // Do not set time, because use speed

        iTween.MoveTo(gameObject, tweenParams.ToHash());
    }

    /// <summary>
    /// Cancelling first leaves only one pending shake. It then shakes the bucket 15 degrees about z
    /// for 0.3 s and repeats every second until SetWet cancels it.
    /// </summary>
    void ShakeBucket() {
        CancelInvoke("ShakeBucket");
        CleanWindowBucketScript bucket = UnityObjectHelper.FindObjectByType<CleanWindowBucketScript>();
        iTween.ShakeRotation(bucket.gameObject, new Vector3(0f, 0f, 15f), 0.3f);
        Invoke("ShakeBucket", 1f);
    }
}
