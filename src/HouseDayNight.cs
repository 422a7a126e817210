/*
 * Drives the sky scenery for the house's time periods: sun and moon positions, sky gradient
 * colours, stars and clouds, all found among the children in Awake. ShowDayNightPeriod snaps
 * everything to a period at once. ShowSunrise plays the object's animation from its start and
 * tweens the sky toward Morning over the clip's length. It also fades out stars and recolours
 * clouds over half that time.
 */
using UnityEngine;

public class HouseDayNight : DispatchingMonoBehaviour
{

    private HouseDayNightSunMoonPositions sunMoonPositions;
    private HouseDayNightSkyGradients skyGradients;
    private HouseDayNightSky sky;
    private HouseDayNightCloudController cloudController;
    private HouseSkyStarContainer starContainer;
    public Transform sun;
    public Transform moon;

    void Awake () 
    {
        this.sunMoonPositions = GetComponentInChildren<HouseDayNightSunMoonPositions>();
        this.skyGradients = GetComponentInChildren<HouseDayNightSkyGradients>();
        this.sky = GetComponentInChildren<HouseDayNightSky>();
        this.cloudController = GetComponentInChildren<HouseDayNightCloudController>();
        this.starContainer = GetComponentInChildren<HouseSkyStarContainer>();
    }

    void Start() 
    {
        // trying to fix the "time period transition flow breaks when changing manually with the debug widget"
        // this try (http://answers.unity3d.com/questions/10627/why-does-animation-play-play-backwards-.html) 
        // to initialize the animation to a certain point
        AnimationHelper.SetToPercentage(animation, 0f);
    }

    public void ShowSunrise() 
    {
        // Restarts the clip from 0 even if it was partway through.
        AnimationHelper.SetToPercentageAndPlay(animation, 0f);
        AnimateSkyColor(HouseTimePeriod.Morning);
        AnimateSunriseStarsAndClouds();
    }

    private void AnimateSunriseStarsAndClouds()
    {
        // Stars and clouds finish halfway through the sunrise; for a 4 s clip that is 2 s.
        float cloudAnimationTime = animation.clip.length * 0.5f;
        starContainer.FadeOutStars(cloudAnimationTime);
        cloudController.ShowCloudsColorAnimation(cloudAnimationTime);
    }

    /// <summary>
    /// Called by an animation event on the sunrise clip, and forwarded to listeners.
    /// </summary>
    public void OnSunrise() 
    {
        DispatchMessage("OnSunrise", this);
    }

    public void ShowDayNightPeriod(HouseTimePeriod timePeriod) 
    {
        PositionSunAndMoon (timePeriod);
        AdjustSkyColor (timePeriod);
        ToggleStarsForPeriod (timePeriod);
        StartClouds ();
    }

    void StartClouds ()
    {
        cloudController.StartClouds ();
        // Cloud colours come from HouseManager's current period, not from the period passed to
        // ShowDayNightPeriod.
        cloudController.ResetCloudsColorAnimation ();
    }

    void ToggleStarsForPeriod (HouseTimePeriod timePeriod)
    {
        // Stars show only for Evening; every other period hides them.
        if (timePeriod == HouseTimePeriod.Evening) 
        {
            starContainer.ShowStars ();
        } 
        else 
        {
            starContainer.HideStars ();
        }
    }

    void AdjustSkyColor (HouseTimePeriod timePeriod)
    {
        // Sets the colours directly, where AnimateSkyColor tweens the same colours over the clip
        // length.
        HouseDayNightSkyGradientType gradient = skyGradients.GetSkyGradientByType (timePeriod);
        Color topColor = gradient.GetTopColor ();
        Color bottomColor = gradient.GetBottomColor ();
        
        this.sky.SetTopColor(topColor);
        this.sky.SetBottomColor(bottomColor);
    }

    void AnimateSkyColor (HouseTimePeriod timePeriod)
    {
        HouseDayNightSkyGradientType gradient = skyGradients.GetSkyGradientByType (timePeriod);
        Color topColor = gradient.GetTopColor ();
        Color bottomColor = gradient.GetBottomColor ();
        
        float time = animation.clip.length;
        
        this.sky.TweenTopColor(topColor, time);
        this.sky.TweenBottomColor(bottomColor, time);
    }

    void PositionSunAndMoon (HouseTimePeriod timePeriod)
    {
        Vector3 sunLocalPosition = this.GetSunPosition (timePeriod);
        Vector3 moonLocalPosition = this.GetMoonPosition (timePeriod);
        this.sun.localPosition = sunLocalPosition;
        this.moon.localPosition = moonLocalPosition;
    }

    Vector3 GetMoonPosition (HouseTimePeriod timePeriod)
    {
        return GetSunMoonPosition (timePeriod, true);
    }

    Vector3 GetSunPosition (HouseTimePeriod timePeriod)
    {
        return GetSunMoonPosition (timePeriod, false);
    }

    Vector3 GetSunMoonPosition (HouseTimePeriod timePeriod, bool isMoonPosition)
    {
        // The marker is read in world space and converted into this object's local space. That
        // matches sun and moon localPosition when they are direct children of this object.
        Vector3 sunMoonPosition = this.sunMoonPositions.GetPositionByType(timePeriod, isMoonPosition);
        Vector3 localPosition = this.transform.InverseTransformPoint(sunMoonPosition);
        return localPosition;
    }

    /// <summary>
    /// The sunrise lasts exactly as long as the animation's clip.
    /// </summary>
    public float GetSunRiseDuration()
    {
        return animation.clip.length;
    }
}
