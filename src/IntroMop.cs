/*
 * Pins the mop to parentPoint with zero local offset and rotation, and keeps it hidden until Show
 * turns its renderer on and plays the "right" clip. It also starts or stops its mopping sound when
 * asked.
 */
using UnityEngine;

public class IntroMop : MonoBehaviour
{
    public Transform parentPoint;

    private Renderer render;
    private Animation animation;
    private AudioSource moppingSound;

    private void Start()
    {
        transform.parent = parentPoint;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        render = gameObject.GetComponentInChildren<Renderer>();
        animation = gameObject.GetComponentInChildren<Animation>();
        render.enabled = false;
        moppingSound = GetComponentInChildren<AudioSource>();
    }

    private void Update()
    {

    }

    public void Show()
    {
        render.enabled = true;
        animation.Play("right");
    }

    public void Hide()
    {

    }

    public void StartMoppingSound()
    {
        // Each mopping pass of the pig calls this, so the guard stops the sound from restarting on
        // every pass.
        if (!moppingSound.isPlaying)
        {
            moppingSound.Play();
        }
    }

    public void StopMoppingSound()
    {
        moppingSound.Stop();
    }
}
