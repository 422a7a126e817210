/*
 * Drives all child clouds. It listens to each cloud, reads the loop ends from children named
 * CloudsSource and CloudsDestination, and on each arrival restarts that cloud from the source, so
 * the clouds travel endlessly. Cloud colors come from the HousePanelCloudTimeColor children,
 * matched by time period. White is used when no marker matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class HousePanelCloudController : MonoBehaviour{
	private List<HousePanelCloud> clouds;
	private List<HousePanelCloudTimeColor> cloudColors;
	
	private Vector3 cloudsSource;
	private Vector3 cloudsDestination;
	
	#region Event Actions
	
	private void Awake(){
		clouds = new List<HousePanelCloud>( GetComponentsInChildren<HousePanelCloud>() );
		clouds.ForEach( delegate(HousePanelCloud cloud) {
			cloud.AddEventListener( gameObject );
		});
		
		cloudColors = new List<HousePanelCloudTimeColor>( GetComponentsInChildren<HousePanelCloudTimeColor>() );
		
		// Only local positions are kept, which fits the clouds being tweened in local space.
		cloudsSource = transform.FindChild("CloudsSource").localPosition;
		cloudsDestination = transform.FindChild("CloudsDestination").localPosition;
	}
	
	#endregion
	
	/* ************************************
	 * METHODS
	 **************************************/
	
	// Color
	
	public void ShowCloudsColorAnimation(){
		HouseTimePeriod timePeriod = HouseManager.GetManager().GetTimePeriod();
		Color cloudColor = GetCloudColorForTimePeriod( timePeriod );
		clouds.ForEach( delegate(HousePanelCloud cloud) {
			cloud.AnimateCloudColor( cloudColor );
		});
	}
	
	/// <summary>
	/// Sets the previous period's color at once, so that a following ShowCloudsColorAnimation fades
	/// from it to the current period's color.
	/// </summary>
	public void ResetCloudsColorAnimation(){
		HouseTimePeriod timePeriod = HouseManager.GetManager().GetPreviousTimePeriod();
		Color cloudColor = GetCloudColorForTimePeriod( timePeriod );
		clouds.ForEach( delegate(HousePanelCloud cloud) {
			cloud.ResetCloudColor( cloudColor );
		});
	}
	
	private Color GetCloudColorForTimePeriod( HouseTimePeriod timePeriod ){
		Color cloudColor = Color.white;
		// The first marker with that period wins.
		HousePanelCloudTimeColor foundCloudColor = cloudColors.Find( delegate(HousePanelCloudTimeColor timeColor) {
			return timeColor.GetTimePeriod() == timePeriod;
		});
		if( foundCloudColor != null ){
			cloudColor = foundCloudColor.GetCloudColor();
		}
		return cloudColor;
	}
	
	// Moving
	
	public void StartClouds(){
		clouds.ForEach( delegate(HousePanelCloud cloud) {
			cloud.StartMoving( cloudsDestination );
		});
	}
	
	public void StopClouds(){
		clouds.ForEach( delegate(HousePanelCloud cloud) {
			cloud.StopMoving();
		});
	}
	
	private void OnCloudReachedDestination( HousePanelCloud cloud ){
		// The arriving cloud jumps back to the source X and heads for the destination again.
		cloud.StartMovingFromSource( cloudsDestination, cloudsSource );
	}
}
