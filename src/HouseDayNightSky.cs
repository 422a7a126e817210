/*
 * Sets and tweens the two colours of the GradientPlane on the same object. Every bottom colour is
 * also written to both colours of gradientPlaneFiller, so the filler shows a flat colour matching
 * the sky's bottom edge.
 */
using UnityEngine;

public class HouseDayNightSky : MonoBehaviour
{
    // only for filling the complete background
    public GradientPlane gradientPlaneFiller;
    private GradientPlane gradientPlane;

	void Awake()
	{
        this.gradientPlane = GetComponent<GradientPlane>();
	}

    public void SetTopColor(Color topColor)
    {
        this.gradientPlane.topColor = topColor;
    }

    public void SetBottomColor(Color bottomColor)
    {
        this.gradientPlane.bottomColor = bottomColor;
        // also set to fill background
        this.gradientPlaneFiller.bottomColor = bottomColor;
        this.gradientPlaneFiller.topColor = bottomColor;
    }

    public void TweenTopColor(Color topColor, float time)
    {
        TweenSkyGradientColor (topColor, true, time);
    }

    public void TweenBottomColor(Color bottomColor, float time)
    {
        TweenSkyGradientColor (bottomColor, false, time);
    }

    private void TweenSkyGradientColor (Color colorToChange, bool isTopColor, float time)
    {
        iTweenParams tweenParams = new iTweenParams();
        // Starts from the plane's current colour. Each step calls SetTopColor or SetBottomColor by
        // name, so a bottom tween also keeps the filler in step.
        tweenParams.from = isTopColor ? this.gradientPlane.topColor : this.gradientPlane.bottomColor;
        tweenParams.to = colorToChange;
        tweenParams.time = time;
        tweenParams.onUpdate = isTopColor ? "SetTopColor" : "SetBottomColor"; 
        tweenParams.onUpdateTarget = gameObject;
        tweenParams.easeType = iTween.EaseType.linear;
        
        iTween.ValueTo(gameObject, tweenParams.ToHash());
    }
}
