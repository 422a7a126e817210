/*
 * Watches a layer of flower containers and finishes the watering puzzle once enough of them are
 * shown. Start disables every child BoxCollider and caches the containers. After
 * StartWaterTheFlower, Update counts shown containers each frame until their share exceeds
 * flowerPercentageToFinish, then grows the rest and dispatches OnComplete once. DetectTouch grows
 * the containers under a given world position.
 */
using UnityEngine;

// Handle when puzzle completed
public class WaterTheFlowerLayer : DispatchingMonoBehaviour {
    public float flowerPercentageToFinish;
    public ParticleSystem fingerParticle;
    public AudioSource magicStarSound;
    
    private WaterTheFlowerContainer[] flowerContainers;
    private bool growEnoughFlower;
    private bool startWaterTheFlower;
    
    void Start() {
        ToggleFlowerCollider(false);
        flowerContainers = gameObject.GetComponentsInChildren<WaterTheFlowerContainer>();
        growEnoughFlower = false;
        startWaterTheFlower = false;
    }
    
    void Update() {
        if (startWaterTheFlower && !growEnoughFlower) {
            CheckGrowEnoughFlowers();
        }
    }
    
    /// <summary>
    /// Converts the world position to a screen point and back into a ray from the main camera, then
    /// grows every container hit along the ray, not just the nearest.
    /// </summary>
    public void DetectTouch(Vector3 waterPosition) {
        Ray touchRay = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(waterPosition));
        RaycastHit[] touchHits = Physics.RaycastAll(touchRay, float.MaxValue);
        
        bool detect = false;
        for (int i = 0; i < touchHits.Length; i++) {
         if (touchHits[i].transform.gameObject.GetComponent<WaterTheFlowerContainer>() != null) {
            WaterTheFlowerContainer waterContainer = touchHits[i].transform.gameObject.GetComponent<WaterTheFlowerContainer>();
            waterContainer.OnGrow();
            detect = true;
         }
        }
    }
    
    public void StartWaterTheFlower() {
        startWaterTheFlower = true;
    }
    
    private void UpdateParticlePosition(Vector3 position) {
        position.z = fingerParticle.transform.position.z;
        fingerParticle.transform.position = position;
    }
    
    private void CheckGrowEnoughFlowers() {
        int num = 0;
        for (int i = 0; i < flowerContainers.Length; i++) {
            if (flowerContainers[i].isShow) num++;
        }
        // For example, 3 of 5 shown gives 0.6, which does not finish with a threshold of 0.6
        // because the test is strictly greater. With no containers, the result is NaN and the
        // check never passes.
        float percentage = (float)num / flowerContainers.Length;

        if (percentage > flowerPercentageToFinish) {
            // Set first so that Update stops checking and completion runs only once.
            growEnoughFlower = true;
            TriggerAllLeftFlowers();
            NotifyComplete();
        }
    }
    
    /// <summary>
    /// Covers every BoxCollider under this object, the containers' included; Start passes false.
    /// </summary>
    public void ToggleFlowerCollider(bool enable) {
        BoxCollider[] colliders = gameObject.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < colliders.Length; i++) {
            colliders[i].enabled = enable;
        }
    }
    
    /// <summary>
    /// OnGrow is called only on containers that are not shown yet.
    /// </summary>
    private void TriggerAllLeftFlowers() {
        for (int i = 0; i < flowerContainers.Length; i++) {
            if (!flowerContainers[i].isShow) flowerContainers[i].OnGrow();
        }
    }
    
    private void NotifyComplete() {
        DispatchMessage("OnComplete");
    }
}
