/*
 * Collects the child sun and moon markers once in Awake and returns the world position of the one
 * matching a period and body.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseDayNightSunMoonPositions : MonoBehaviour
{
    private List<HouseDayNightSunMoonPositionType> sunMoonPositions;

	void Awake()
	{
        this.sunMoonPositions = new List<HouseDayNightSunMoonPositionType>(GetComponentsInChildren<HouseDayNightSunMoonPositionType>());
	}

    /// <summary>
    /// Requires a child marker matching both fields; when several match, the first child found
    /// wins.
    /// </summary>
    public Vector3 GetPositionByType(HouseTimePeriod timePeriod, bool isMoonPosition)
    {
        HouseDayNightSunMoonPositionType sunMoonPositionType = this.sunMoonPositions.Find(position => {
            return position.isMoonPosition == isMoonPosition && position.timePeriod == timePeriod;
        });
        return sunMoonPositionType.GetPosition();
    }
	
}
