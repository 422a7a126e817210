/*
 * Relays day/night and cloud commands to the cloud, sun/moon and sky components found among this
 * object's children. Show tweens all three toward the current period, and Reset snaps them back,
 * so Start must have cached the children before either is called.
 */
using UnityEngine;

public class HousePanelDayNight : MonoBehaviour
{
	private HousePanelCloudController cloudController;
	private HousePanelSunMoon sunMoon;
	private HousePanelSky sky;

	private void Start()
	{
		cloudController = GetComponentInChildren<HousePanelCloudController>();
		sunMoon = GetComponentInChildren<HousePanelSunMoon>();
		sky = GetComponentInChildren<HousePanelSky>();
	}

	/// <summary>
	/// Each child reads the current time period from HouseManager on its own, so this call passes
	/// nothing along.
	/// </summary>
	public void ShowDayNightChange()
	{
		cloudController.ShowCloudsColorAnimation();
		sunMoon.ShowSunMoon();
		sky.ShowSkyAnimation();
	}

	public void ResetDayNightChange()
	{
		cloudController.ResetCloudsColorAnimation();
		sunMoon.HideSunMoon();
		sky.ResetSkyAnimation();
	}

	public void StartClouds()
	{
		cloudController.StartClouds();
	}

	public void StopClouds()
	{
		cloudController.StopClouds();
	}
}
