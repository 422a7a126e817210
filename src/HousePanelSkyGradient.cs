/*
 * Holds the top and bottom colors for one time period on a GradientPlane. HousePanelSky reads
 * these colors; the template's own renderer is switched off in Awake so it is never drawn.
 */
using UnityEngine;

public class HousePanelSkyGradient : MonoBehaviour
{
	[SerializeField]
	private HouseTimePeriod timePeriod;

	private GradientPlane gradientPlane;

	private void Awake()
	{
		gradientPlane = GetComponent<GradientPlane>();
		// Only the colors are used; the plane itself must stay invisible behind the live sky
		// gradient.
		renderer.enabled = false;
	}

	public HouseTimePeriod GetTimePeriod()
	{
		return timePeriod;
	}

	public Color GetTopColor()
	{
		return gradientPlane.topColor;
	}

	public Color GetBottomColor()
	{
		return gradientPlane.bottomColor;
	}
}
