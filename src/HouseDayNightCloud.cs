/*
 * Moves one cloud sprite with a linear, speed-based iTween and tints its colour. Each target is
 * combined with the cloud's current local y and z through Vector3Helper.ModifyYZ. On arrival the
 * cloud dispatches OnCloudReachedDestination, which the controller uses to send it round again
 * from the source.
 */
using UnityEngine;

public class HouseDayNightCloud : DispatchingMonoBehaviour
{
    public float cloudSpeed = 0.3f;
    private tk2dSprite cloudSprite;

	void Awake()
	{
        this.cloudSprite = GetComponentInChildren<tk2dSprite>();
	}

    public void StartMovingFromSource(Vector3 destination, Vector3 source)
    {
        this.transform.localPosition = GetPositionForCloud(source);
        StartMoving(destination);
    }

    public void StartMoving(Vector3 destination)
    {
        iTweenParams moveParams = new iTweenParams();
        moveParams.position = GetPositionForCloud(destination);
        // speed sets units per second rather than a fixed duration, so travel time grows with the
        // distance left.
        moveParams.speed = cloudSpeed;
        moveParams.isLocal = true;
        moveParams.easeType = iTween.EaseType.linear;
        moveParams.onComplete = "OnDestinationReached";
        moveParams.onCompleteTarget = gameObject;
        
        iTween.MoveTo(gameObject, moveParams.ToHash());
    }

    private Vector3 GetPositionForCloud(Vector3 normalPosition)
    {
        float originalY = this.transform.localPosition.y;
        float originalZ = this.transform.localPosition.z;
        Vector3 cloudPosition = Vector3Helper.ModifyYZ(normalPosition, originalY, originalZ);
        return cloudPosition;
    }

    void OnDestinationReached()
    {
        DispatchMessage("OnCloudReachedDestination", this);
    }

    public void StopMoving()
    {
        // Stops only tweens of type move, leaving any colour tween running.
        iTween.Stop(this.gameObject, "move");
    }

    public void AnimateCloudColor(Color newCloudColor, float animationTime)
    {
        TweenCloudColor(newCloudColor, animationTime);
    }

    public void ResetCloudColor(Color newCloudColor)
    {
        UpdateCloudColor(newCloudColor);
    }

    /// <summary>
    /// ValueTo interpolates from the sprite's current colour and applies each step through
    /// UpdateCloudColor.
    /// </summary>
    private void TweenCloudColor(Color newCloudColor, float animationTime)
    {
        iTweenParams tweenParams = new iTweenParams();
        tweenParams.from = this.cloudSprite.color;
        tweenParams.to = newCloudColor;
        tweenParams.time = animationTime;
        tweenParams.onUpdate = "UpdateCloudColor"; 
        tweenParams.onUpdateTarget = gameObject;
        tweenParams.easeType = iTween.EaseType.linear;
        
        iTween.ValueTo(gameObject, tweenParams.ToHash());
    }

    private void UpdateCloudColor(Color newCloudColor)
    {
        this.cloudSprite.color = newCloudColor;
    }
}
