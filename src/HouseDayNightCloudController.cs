/*
 * Runs the child clouds as an endless drift from the CloudsSource marker to the CloudsDestination
 * marker, and colours them by time period. The controller registers as listener on each cloud, so
 * each arrival event restarts that cloud at the source. Colours are looked up in cloudColors for
 * HouseManager's current or next period.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseDayNightCloudController : MonoBehaviour
{

    public List<HousePanelCloudTimeColor> cloudColors;
    private List<HouseDayNightCloud> clouds;

    private Vector3 cloudsSource;
    private Vector3 cloudsDestination;

    void Awake()
    {
        this.clouds = new List<HouseDayNightCloud>(GetComponentsInChildren<HouseDayNightCloud>());
        this.clouds.ForEach( cloud =>{
            cloud.AddEventListener(this.gameObject);
        });

        // Both marker children must exist; only their local positions are kept.
        this.cloudsSource = transform.FindChild("CloudsSource").localPosition;
        this.cloudsDestination = transform.FindChild("CloudsDestination").localPosition;
    }

    public void ShowCloudsColorAnimation(float animationTime)
    {
        // Tweens toward the next period's colour, ahead of the period change.
        HouseTimePeriod nextTimePeriod = HouseManager.GetManager().GetNextTimePeriod();
        Color cloudColor = GetCloudColorForTimePeriod(nextTimePeriod);
        clouds.ForEach(cloud => {
            cloud.AnimateCloudColor(cloudColor, animationTime);
        });
    }

    public void ResetCloudsColorAnimation()
    {
        HouseTimePeriod currentTimePeriod = HouseManager.GetManager().GetTimePeriod();
        Color cloudColor = GetCloudColorForTimePeriod(currentTimePeriod);
        clouds.ForEach(cloud => {
            cloud.ResetCloudColor(cloudColor);
        });
    }

    private Color GetCloudColorForTimePeriod(HouseTimePeriod timePeriod)
    {
        // Uses the first entry for the period, or white when cloudColors has none.
        Color cloudColor = Color.white;
        HousePanelCloudTimeColor housePanelCloudTimeColor = this.cloudColors.Find(timeColor => {
            return timeColor.GetTimePeriod() == timePeriod;
        });
        if(null != housePanelCloudTimeColor)
        {
            cloudColor = housePanelCloudTimeColor.GetCloudColor();
        }
        return cloudColor;
    }

    public void StartClouds()
    {
        // Clouds set off from wherever they are; only later laps begin at the source.
        clouds.ForEach( cloud => {
            cloud.StartMoving(cloudsDestination);
        });
    }

    public void StopClouds()
    {
        clouds.ForEach( cloud => {
            cloud.StopMoving();
        });
    }

    private void OnCloudReachedDestination(HouseDayNightCloud cloud)
    {
        cloud.StartMovingFromSource(cloudsDestination, cloudsSource);
    }
}
