/*
 * Abstract base for the parts of a minigame, which receive show, hide and completed-hide messages
 * from their minigame. It collects child AreaSparks at Start so that subclasses can start them all
 * with ShowSparks.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class HouseFloorMinigameElement : DispatchingMonoBehaviour {
	private List<AreaSparks> sparks;
	
	/// <summary>
	/// The sparks list is null until Start runs, so calling this earlier throws. Subclasses that
	/// override Start must call base.Start.
	/// </summary>
	protected void ShowSparks(){
		sparks.ForEach(delegate(AreaSparks spark) {
			spark.StartSparks();
		});
	}
	
	#region Event Actions
	
	public virtual void Start(){
		sparks = new List<AreaSparks>(GetComponentsInChildren<AreaSparks>());
	}
	
	public virtual void Update(){}
	
	public abstract void OnShowMinigame( HouseFloorMinigame minigame );
	
	public abstract void OnHideMinigame( HouseFloorMinigame minigame );
	
	public abstract void OnHideMinigameAsCompleted( HouseFloorMinigame minigame );
	
	#endregion
}
