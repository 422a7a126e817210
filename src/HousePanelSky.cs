/*
 * Tints the panel's sky gradient plane to match a time period. The colors come from hidden child
 * HousePanelSkyGradient templates, one per period. ShowSkyAnimation finds the template for the
 * current period from HouseManager and tweens the live plane's top and bottom colors to it over
 * 1.5 seconds. ResetSkyAnimation instead snaps the plane to the previous period's colors. Start
 * must run before either, because it gathers the templates and finds the child named
 * "SkyGradient".
 */
using UnityEngine;
using System.Collections.Generic;

public class HousePanelSky : MonoBehaviour
{
	private List<HousePanelSkyGradient> skyGradientsOptions;
	/// <summary>
	/// The live plane that is drawn, not a template; methods below use local variables of the same
	/// name for templates.
	/// </summary>
	private GradientPlane skyGradient;

	private void Start()
	{
		skyGradientsOptions = new List<HousePanelSkyGradient>(GetComponentsInChildren<HousePanelSkyGradient>());
		skyGradient = transform.FindChild("SkyGradient").GetComponent<GradientPlane>();
	}

	public void ShowSkyAnimation()
	{
		HouseTimePeriod timePeriod = HouseManager.GetManager().GetTimePeriod();
		HousePanelSkyGradient skyGradient = GetSkyGradientForTimePeriod(timePeriod);
		TweenSkyGradient(skyGradient);
	}

	private void TweenSkyGradient(HousePanelSkyGradient skyGradient)
	{
		Color topColor = skyGradient.GetTopColor();
		Color bottomColor = skyGradient.GetBottomColor();
		TweenSkyGradientColor(topColor, true);
		TweenSkyGradientColor(bottomColor, false);
	}

	/// <summary>
	/// One value tween per color, running from the plane's present color. iTween calls the update
	/// method by its string name, so renaming either Update method breaks the tween.
	/// </summary>
	private void TweenSkyGradientColor(Color colorToChange, bool isTopColor)
	{
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.from = isTopColor ? skyGradient.topColor : skyGradient.bottomColor;
		tweenParams.to = colorToChange;
		tweenParams.time = 1.5f;
		tweenParams.onUpdate = isTopColor ? "UpdateGradientColorTop" : "UpdateGradientColorBottom";
		tweenParams.onUpdateTarget = gameObject;
		tweenParams.easeType = iTween.EaseType.linear;
		iTween.ValueTo(gameObject, tweenParams.ToHash());
	}

	private void UpdateGradientColorTop(Color topColor)
	{
		skyGradient.topColor = topColor;
	}

	private void UpdateGradientColorBottom(Color bottomColor)
	{
		skyGradient.bottomColor = bottomColor;
	}

	/// <summary>
	/// Sets the colors directly with no tween, so the change shows in the same frame.
	/// </summary>
	public void ResetSkyAnimation()
	{
		HouseTimePeriod timePeriod = HouseManager.GetManager().GetPreviousTimePeriod();
		HousePanelSkyGradient skyGradient = GetSkyGradientForTimePeriod(timePeriod);
		this.skyGradient.topColor = skyGradient.GetTopColor();
		this.skyGradient.bottomColor = skyGradient.GetBottomColor();
	}

	/// <summary>
	/// When no template matches the period, the first child template is used instead. The options
	/// list therefore needs at least one child template, or the index throws.
	/// </summary>
	private HousePanelSkyGradient GetSkyGradientForTimePeriod(HouseTimePeriod timePeriod)
	{
		HousePanelSkyGradient skyGradient = skyGradientsOptions.Find((HousePanelSkyGradient gradient) =>
		{
			return gradient.GetTimePeriod() == timePeriod;
		});

		if (skyGradient == null)
		{
			skyGradient = skyGradientsOptions[0];
		}

		return skyGradient;
	}
}
