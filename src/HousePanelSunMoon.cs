/*
 * Moves the sun or moon to a spot marked by a child HousePanelSunMoonPosition for each time
 * period. Start builds a period-to-position table from those markers. ShowSunMoon eases the moon
 * into place in the Evening and the sun in any other period, and HideSunMoon snaps both to the
 * None marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class HousePanelSunMoon : MonoBehaviour
{
	public GameObject sun;
	public GameObject moon;

	private Dictionary<HouseTimePeriod, Vector3> sunMoonPositionDict;

	private void Start()
	{
		sunMoonPositionDict = GetSunMoonPositionDict();
	}

	/// <summary>
	/// Positions are local positions read once at Start, so moving a marker later has no effect.
	/// Two markers with the same period make Add throw.
	/// </summary>
	private Dictionary<HouseTimePeriod, Vector3> GetSunMoonPositionDict()
	{
		Dictionary<HouseTimePeriod, Vector3> dictionary = new Dictionary<HouseTimePeriod, Vector3>();
		List<HousePanelSunMoonPosition> allPositions = new List<HousePanelSunMoonPosition>(GetComponentsInChildren<HousePanelSunMoonPosition>());
		foreach(HousePanelSunMoonPosition position in allPositions)
		{
			dictionary.Add(position.GetTimePeriod(), position.GetPosition());
		}

		return dictionary;
	}

	/// <summary>
	/// A period with no marker gives Vector3.zero, the default that TryGetValue writes on failure.
	/// </summary>
	private Vector3 GetPositionForTimePeriod(HouseTimePeriod positionTimePeriod)
	{
		Vector3 positionToGo = Vector3.zero;
		sunMoonPositionDict.TryGetValue(positionTimePeriod, out positionToGo);
		return positionToGo;
	}

	public void ShowSunMoon()
	{
		HouseTimePeriod timePeriod = HouseManager.GetManager().GetTimePeriod();
		// Only Evening selects the moon. The object not chosen is left wherever it was, which is
		// the None spot after a reset.
		GameObject sunOrMoon = timePeriod == HouseTimePeriod.Evening ? moon : sun;
		MoveToPosition(sunOrMoon, timePeriod);
	}

	public void HideSunMoon()
	{
		PutInPosition(sun, HouseTimePeriod.None);
		PutInPosition(moon, HouseTimePeriod.None);
	}

	private void MoveToPosition(GameObject objectToPut, HouseTimePeriod positionTimePeriod)
	{
		Vector3 position = GetPositionForTimePeriod(positionTimePeriod);
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.position = position;
		tweenParams.time = 1.5f;
		// The position is local, matching the marker's localPosition, so the sun, moon and markers
		// should share a parent space.
		tweenParams.isLocal = true;
		tweenParams.easeType = iTween.EaseType.easeOutCubic;

		iTween.MoveTo(objectToPut, tweenParams.ToHash());
	}

	private void PutInPosition(GameObject objectToPut, HouseTimePeriod positionTimePeriod)
	{
		Vector3 position = GetPositionForTimePeriod(positionTimePeriod);
		objectToPut.transform.localPosition = position;
	}
}
