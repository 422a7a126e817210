/*
 * Marks a world position for the sun or moon in one time period; isMoonPosition tells which body.
 */
using UnityEngine;

public class HouseDayNightSunMoonPositionType : MonoBehaviour
{
    // types
    public HouseTimePeriod timePeriod;
    public bool isMoonPosition;

	void Start ()
	{
	
	}

    public Vector3 GetPosition()
    {
        return transform.position;
    }
	
}
