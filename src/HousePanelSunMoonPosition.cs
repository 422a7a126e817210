/*
 * Marks the local position the sun or moon goes to for one time period. HousePanelSunMoon reads
 * these markers once at its Start.
 */
using UnityEngine;

public class HousePanelSunMoonPosition : MonoBehaviour
{
	[SerializeField]
	private HouseTimePeriod positionTimePeriod;

	private void Start()
	{

	}

	public HouseTimePeriod GetTimePeriod()
	{
		return positionTimePeriod;
	}

	public Vector3 GetPosition()
	{
		return transform.localPosition;
	}
}
