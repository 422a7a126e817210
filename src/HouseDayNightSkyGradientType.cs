/*
 * Holds one period's sky colours in a GradientPlane that is hidden at Awake and only read from, so
 * that HouseDayNightSkyGradients can look it up by timePeriod.
 */
using UnityEngine;

public class HouseDayNightSkyGradientType : MonoBehaviour
{
    // Types
    public HouseTimePeriod timePeriod;

    private GradientPlane gradientPlane;

    void Awake () 
    {
        gradientPlane = GetComponent<GradientPlane> ();
        // we don't want to see this
        renderer.enabled = false;
    }

    public Color GetTopColor ()
    {
        return gradientPlane.topColor;
    }

    public Color GetBottomColor ()
    {
        return gradientPlane.bottomColor;
    }

}
