/*
 * A marker sprite whose color, read at Awake, is used as the cloud color for its serialized time
 * period. Its renderer is disabled, so it only carries data.
 */
using UnityEngine;

public class HousePanelCloudTimeColor : MonoBehaviour {
	[SerializeField]
	private HouseTimePeriod timePeriod;
	
	private Color cloudColor;

	#region Event Actions
	
	private void Awake(){
		cloudColor = GetComponent<tk2dSprite>().color;
		renderer.enabled = false;
	}
	
	#endregion
	
	public Color GetCloudColor(){
		return cloudColor;
	}
	
	public HouseTimePeriod GetTimePeriod(){
		return timePeriod;
	}
}
