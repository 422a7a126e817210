/*
 * Sets up clips step01 to step05 to report their end. Each clip gets an event at its final time,
 * forwarded to listeners as an OnStepAnimationComplete message.
 */
using UnityEngine;

public class FeedRabbitsWaterAnimation : DispatchingMonoBehaviour
{

    public Transform bubbleColliderPlaneAttachPoint;

    private void Awake()
    {
        for (int i = 1; i < 6; ++i)
        {
            AnimationEvent evnt = new AnimationEvent();
            evnt.time = animation["step0" + i].clip.length;
            evnt.functionName = "OnStepAnimationComplete";
            animation["step0" + i].clip.AddEvent(evnt);

            // Multiplying speed by length over 3 makes each step last 3 seconds. Example: a 1.5 s
            // clip at speed 1 plays at 0.5.
            animation["step0" + i].speed /= 3f/animation["step0" + i].clip.length;
        }
    }

    private void OnStepAnimationComplete()
    {
        this.DispatchMessage("OnStepAnimationComplete", this);
    }
}
