/*
 * A window cloth that follows the raccoon's hand. Every frame it restores its starting rotation
 * and moves to where the camera ray through the hand's screen point meets a plane through
 * clothMovingPlane. While cleaning, it casts a ray from its own screen point so the dirt erases
 * under it. Four seconds after StartClean it fades the dirt and stops its sound. OnDirtyFadeOut
 * then fades the cloth and dispatches OnWindowCleaned.
 */
using UnityEngine;

public class IntroWindowCloth : DispatchingMonoBehaviour
{
    public Transform clothMovingPlane;
    public Transform RaccoonHandPoint;

    private Quaternion originRotation;

    private Vector3 originPosition;

    private Plane dragPlane;
    private IntroWindowDirt windowDirty;

    private bool isCleaning;

    private AudioSource cleaningSound;

    private void Awake()
    {
        originRotation = transform.rotation;
        isCleaning = false;
    }

    void Start()
    {
        // The plane takes clothMovingPlane's forward axis as its normal, so the cloth moves only
        // across that plane's surface.
        dragPlane = new Plane(clothMovingPlane.forward, clothMovingPlane.position);

        windowDirty = UnityObjectHelper.FindObjectByType<IntroWindowDirt>();
        windowDirty.AddEventListener(gameObject);

        cleaningSound = GetComponentInChildren<AudioSource>();
    }

    void Update()
    {
        transform.rotation = originRotation;
        UpdatePosition();
        if (isCleaning)
        {
            OnClean();
        }
    }

    private void UpdatePosition()
    {
        Ray screenRay = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(RaccoonHandPoint.position));
        float distance;
        // If the ray misses the plane, for example when it runs parallel to it, the cloth keeps
        // its last position.
        if (dragPlane.Raycast(screenRay, out distance))
        {
            transform.position = screenRay.GetPoint(distance);
        }
    }

    public void StartClean()
    {
        Show();
    }

    public void Show()
    {
        MeshRenderer meshRender = GetComponentInChildren<MeshRenderer>();
        meshRender.enabled = true;
        isCleaning = true;
        cleaningSound.Play();
        Invoke("OnCleanComplete", 4.0f);
    }
    
    public void hide()
	{
	    MeshRenderer meshRender = GetComponentInChildren<MeshRenderer>();
        meshRender.enabled = false;
        isCleaning = false;
	}

    private void OnClean()
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
        pos.z = Camera.main.transform.position.z;

        Ray ray = Camera.main.ScreenPointToRay(pos);

        windowDirty.CleanDirty(ray);
    }

    private void OnCleanComplete()
    {
        windowDirty.StartFadeOut();
        cleaningSound.Stop();
    }

    private void StartFadeOut()
    {
        MeshRenderer meshRender = GetComponentInChildren<MeshRenderer>();
        iTween.FadeTo(meshRender.gameObject, 0, 0.5f);
    }

    private void OnDirtyFadeOut()
    {
        StartFadeOut();
        DispatchMessage("OnWindowCleaned", null);
    }
}
