/*
 * Once the switch is pushed, GoDown starts the flush animation and sound, then Update lowers the
 * water each frame until its z reaches targetHeight, hides it and reports OnWaterSinked.
 */
using UnityEngine;

public class ToiletWaterCollider : MonoBehaviour {

    public float targetHeight; 
    public float heightOffset;
    private bool isSinking;
    public GameObject waterRender;
    private AudioSource flushSound;

    private void Start () {
        ToiletGameEventManager.SwitchPushed += new ToiletGameEventManager.GameEvent(GoDown);
        isSinking = false;
        flushSound = gameObject.GetComponentInChildren<AudioSource>();
    }

    private void OnDestroy() {
        // A new delegate for the same method and object compares equal, so this removes the
        // handler added in Start.
        ToiletGameEventManager.SwitchPushed -= new ToiletGameEventManager.GameEvent(GoDown);
    }

    void Update () {
        if (isSinking)
            Sinking();
    }

    private void GoDown() {
        isSinking = true;
        Invoke("PlayFlushAnimation", 0.1f);
        flushSound.PlayDelayed(0.2f);
    }

    /// <summary>
    /// Steps heightOffset along local y per frame; sinking stops and the event fires once.
    /// </summary>
    private void Sinking() {
        if (transform.position.z < targetHeight) {
            gameObject.transform.Translate(0.0f, -heightOffset, 0.0f);
        } else {
            isSinking = false;
            Renderer renderer = waterRender.GetComponentInChildren<Renderer>();
            renderer.enabled = false;

            ToiletGameEventManager.OnWaterSinked();
        }
    }

    private void PlayFlushAnimation() {
        waterRender.gameObject.animation.Play("flush");
    }
}
