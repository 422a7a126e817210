/*
 * Collects the child gradient entries once in Awake and looks them up by time period.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseDayNightSkyGradients : MonoBehaviour
{
    private List<HouseDayNightSkyGradientType> skyGradients;

	void Awake()
	{
        this.skyGradients = new List<HouseDayNightSkyGradientType>(GetComponentsInChildren<HouseDayNightSkyGradientType>());
	}

    /// <summary>
    /// Returns the first child whose timePeriod matches, or null when none does.
    /// </summary>
    public HouseDayNightSkyGradientType GetSkyGradientByType(HouseTimePeriod timePeriod)
    {
        HouseDayNightSkyGradientType gradientType = this.skyGradients.Find(gradient => {
            return gradient.timePeriod == timePeriod;
        });
        return gradientType;
    }
}
