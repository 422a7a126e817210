/*
 * Gathers every HouseSkyStar under this object in Awake and sends show, hide or fade commands to
 * each of them in turn.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseSkyStarContainer : MonoBehaviour
{
	private List<HouseSkyStar> stars;

	private void Awake()
	{
		stars = new List<HouseSkyStar>(GetComponentsInChildren<HouseSkyStar>());
	}

	public void ShowStars()
	{
		stars.ForEach((HouseSkyStar star) =>
		              {
			star.ShowStar();
		});
	}

	public void HideStars()
	{
		stars.ForEach((HouseSkyStar star) => 
		              {
			star.HideStar();
		});
	}

	/// <summary>
	/// Each star starts its own tween with the same duration, so they all reach zero alpha
	/// together.
	/// </summary>
	public void FadeOutStars(float fadeOutTime)
	{
		stars.ForEach((HouseSkyStar star) => 
		              {
			star.FadeOutStar(fadeOutTime);
		});
	}
}
