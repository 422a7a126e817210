/*
 * A spider that idles on a random animation clip and blinks at random intervals. Touching it plays
 * the pickup sound, fades its string, brings it forward and turns on gravity. Once it falls to y
 * -1 or lower, its parent object is destroyed. Ending a drag plays the throw sound.
 */
using UnityEngine;

public class CategorizeSpiderScript : DispatchingMonoBehaviour {
	private tk2dAnimatedSprite spiderAnim;
    private CategorizeSpiderStringScript spiderString;
	private Rigidbody body;
    private AudioSource pickupSpiderSound, throwSpiderSound;
    private float eyesBlinkPeriod = 5;

	void Start () {
        spiderAnim = transform.FindChild("SpiderSprite").GetComponent<tk2dAnimatedSprite>();
        spiderString = UnityObjectHelper.FindObjectByType<CategorizeSpiderStringScript>();

        body = GetComponent<Rigidbody>();
        pickupSpiderSound = GameObject.Find("PickUpSound").audio;
        throwSpiderSound = GameObject.Find("DropSpiderSound").audio;

        // After one second, one of clips 0 or 1 is chosen, since the int Range maximum is
        // exclusive.
        Invoke("SetClip", 1);
        // The first blink comes after 2.5 to 5 s; DoBlink reschedules later blinks at 1 to 5 s.
        Invoke("DoBlink", Random.Range(eyesBlinkPeriod / 2, eyesBlinkPeriod));
	}

    void Update() {
        // Destroys the parent, so the whole spider, string included if it shares that parent, goes
        // with it.
        if(transform.position.y <= -1) {
            DestroySpider();
        }
    }

    void OnTouch() {
        if(!pickupSpiderSound.isPlaying) {
            pickupSpiderSound.Play();
        }

        FadeString();
        ToForeGround();

        body.useGravity = true;
    }

    void OnDragEnd()
    {
        if(!throwSpiderSound.isPlaying) {
            throwSpiderSound.Play();
        }
    }

    void SetClip() {
        var clip = Random.Range(0, 2);
        spiderAnim.Stop();
        spiderAnim.clipId = clip;
        spiderAnim.Play();
    }

    void DoBlink() {
        // Cancels pending calls so that repeated scheduling never stacks extra blinks.
        CancelInvoke("DoBlink");
        Blink();
        Invoke("DoBlink", Random.Range(eyesBlinkPeriod / 5, eyesBlinkPeriod));
    }

    void Blink() {
        spiderAnim.Play();
    }

    void ToForeGround() {
        Vector3 position = transform.position;
        // A z of -2 puts the spider in front of the scene while it is held.
        transform.position = new Vector3(position.x, position.y, -2f);
    }

    void FadeString() {
        iTween.FadeTo(spiderString.gameObject, 0f, 0.1f);
    }

    private void DestroySpider() {
        DestroyObject(transform.parent.gameObject);
    }
}
