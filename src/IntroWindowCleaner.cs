/*
 * Moves the cleaner along the iTween path "CleanerPath" over 4 seconds. On each tween update it
 * casts a camera ray through its screen position so the dirt erases where it passes. It then fades
 * the dirt out and dispatches OnWindowCleaned when the dirt reports OnDirtyFadeOut.
 */
using UnityEngine;
using System.Collections;

public class IntroWindowCleaner : DispatchingMonoBehaviour
{
    private IntroWindowDirt windowDirty;
    public float verticalMoveDistance = 0.8f;

    void Start()
    {
        windowDirty = UnityObjectHelper.FindObjectByType<IntroWindowDirt>();
        // Registering as a listener lets the dirt's OnDirtyFadeOut message reach this object.
        windowDirty.AddEventListener(gameObject);
    }

    public void StartClean()
    {


        Hashtable iTweenHash = new Hashtable();
        iTweenHash.Add("path", iTweenPath.GetPath("CleanerPath"));
        iTweenHash.Add("time", 4f);
        iTweenHash.Add("delay", 0.2f);
        iTweenHash.Add("easeType", iTween.EaseType.easeOutSine);
        iTweenHash.Add("onupdate", "OnClean");
        iTweenHash.Add("oncomplete", "OnCleanComplete");
        iTweenHash.Add("onupdatetarget", gameObject);

        iTween.MoveTo(gameObject, iTweenHash);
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
    }

    private void OnDirtyFadeOut()
    {
        DispatchMessage("OnWindowCleaned", null);
    }
}
