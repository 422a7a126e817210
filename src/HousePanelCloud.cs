/*
 * A cloud sprite that iTween moves linearly to a destination while keeping its own local Y and Z.
 * On arrival it reports OnCloudReachedDestination to its listeners. Its color can fade over 1.5
 * seconds or be set at once.
 */
using UnityEngine;

public class HousePanelCloud : DispatchingMonoBehaviour {
	private tk2dSprite cloudSprite;
	
	public float cloudSpeed = 0.03f;
	
	#region Event Actions
	
	private void Start(){
		cloudSprite = GetComponentInChildren<tk2dSprite>();
	}
	
	#endregion
	
	public void StartMovingFromSource( Vector3 destination, Vector3 source ){
		transform.localPosition = GetPositionForCloud( source );
		StartMoving( destination );
	}
	
	public void StartMoving( Vector3 destination ){
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.position = GetPositionForCloud( destination );
		// Because speed is given rather than time, iTween works out the duration from the
		// distance, so farther clouds take longer.
		tweenParams.speed = cloudSpeed;
		tweenParams.isLocal = true;
		tweenParams.easeType = iTween.EaseType.linear;
		// iTween calls OnDestinationReached by name on this object, so renaming that method breaks
		// the loop in the controller.
		tweenParams.onComplete = "OnDestinationReached";
		tweenParams.onCompleteTarget = gameObject;
		
		iTween.MoveTo( gameObject, tweenParams.ToHash() );
	}
	
	private Vector3 GetPositionForCloud( Vector3 normalPosition ){
		float cloudY = transform.localPosition.y;
		float cloudZ = transform.localPosition.z;
		
		// Only the target's remaining components come from the given position. Y and Z stay at the
		// cloud's current local values.
		Vector3 cloudPosition = Vector3Helper.ModifyYZ( normalPosition, cloudY, cloudZ );
		return cloudPosition;
	}
	
	private void OnDestinationReached(){
		DispatchMessage("OnCloudReachedDestination", this );
	}
	
	public void StopMoving(){
		iTween.Stop( gameObject, "move" );
	}
	
	public void AnimateCloudColor( Color newCloudColor ){
		TweenCloudColor( newCloudColor );
	}
	
	public void ResetCloudColor( Color newCloudColor ){
		UpdateCloudColor( newCloudColor );
	}
	
	private void TweenCloudColor( Color newCloudColor ){
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.from = cloudSprite.color;
		tweenParams.to = newCloudColor;
		tweenParams.time = 1.5f;
		// ValueTo interpolates from the current color to the new one and calls UpdateCloudColor by
		// name on each step.
		tweenParams.onUpdate = "UpdateCloudColor";
		tweenParams.onUpdateTarget = gameObject;
		tweenParams.easeType = iTween.EaseType.linear;
		
		iTween.ValueTo( gameObject, tweenParams.ToHash() );
	}
	
	private void UpdateCloudColor( Color newCloudColor ){
		cloudSprite.color = newCloudColor;
	}
}
