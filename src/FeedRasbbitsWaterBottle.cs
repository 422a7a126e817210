/*
 * Water bottle that counts the drinks left and animates its water level. Update watches the
 * assigned rabbit: when it first reports Drinking, Drunk plays the matching step clip and bubbles.
 * When it later leaves Drinking, the rabbit is released and the count drops by one. A step clip's
 * end event stops the bubbles and crossfades to a surface clip. Each frame the water object is
 * placed just behind the bottle as seen from the main camera.
 */
using UnityEngine;

public class FeedRasbbitsWaterBottle : FeedRabbitsStuff {

    /// <summary>
    /// Five drinks map to steps 1 to 5, and zero means empty.
    /// </summary>
    public int drinkTimesLeft = 0;
    public GameObject bottle;
    public Animation targetAnimation;

    public float distanceBetweenWaterAndBottle = 0.1f;

    public FeedRabbitsRabbit curDrinkingRabbit;

    private bool hasDrunk = false;
    private bool drinkTimesSet = false;

    private ParticleSystem bubbles;

    public int DrinkTimesLeft
    {
        // Setter only; it also marks the count as set so Awake keeps it.
        set { this.drinkTimesLeft = value; drinkTimesSet = true; }
    }

    public Transform GetBubblePlane()
    {
        return targetAnimation.gameObject.GetComponent<FeedRabbitsWaterAnimation>().bubbleColliderPlaneAttachPoint;
    }

    public void SetBubble(ParticleSystem bubble)
    {
        this.bubbles = bubble;
    }

    public bool IsEmpty()
    {
        return drinkTimesLeft <= 0;
    }

    public bool CanDrink()
    {
        // A bottle serves one rabbit at a time.
        return !IsEmpty() && null == curDrinkingRabbit;
    }

    public void SetCurrentDrinkingRabbit(FeedRabbitsRabbit rabbit)
    {
        curDrinkingRabbit = rabbit;
        // Resetting hasDrunk lets the next Drinking state trigger a new step.
        hasDrunk = false;
    }

    private void Drunk()
    {
        // Example: 5 left gives step01 and 1 left gives step05, while 0 or more than 5 plays
        // nothing.
        int curStep = 6 - drinkTimesLeft;
        if (curStep <= 0 || curStep >= 6) return;

        TryToCrossFadeAnimation("step0" + curStep);
        if(null != bubbles)
            bubbles.Play();
    }

    private void Awake()
    {
        // Every bottle starts full here, unless its slot's Awake, run first, has set the count.
        if (!drinkTimesSet)
        {
            drinkTimesLeft = 5;
        }
        targetAnimation = gameObject.GetComponentInChildren<Animation>();
        // Registers with the water animation so its step-end messages reach this object.
        targetAnimation.gameObject.GetComponent<FeedRabbitsWaterAnimation>().AddEventListener(gameObject);
    }

    private void Start()
    {
        if (!IsEmpty())
        {
            // A full bottle starts on surface01. An empty one is posed at the last frame of step05
            // by sampling normalized time 1.
            SetShader("obbetor/Light Probes/TransparentProbeIgnoreDepth");
            TryToCrossFadeAnimation("surface01");
        }
        else
        {
            SetShader("obbetor/Light Probes/TransparentProbe");
            TryToCrossFadeAnimation("step05");
            targetAnimation["step05"].normalizedTime = 1;
            targetAnimation.Sample();
        }
        
    }
	
	private void OnStepAnimationComplete()
	{
        if (null != bubbles)
        {
            bubbles.Stop();
        }

		// Uses the same step formula as Drunk, read when the clip ends.
		int curStep = 6 - drinkTimesLeft;
        if (curStep <= 0 || curStep >= 6) return;

        Debug.Log("OnStepAnimationComplete: " + curStep);
        TryToCrossFadeAnimation("surface0" + curStep);
	}

    private void Update()
    {
        if (null != curDrinkingRabbit)
        {
            if (!hasDrunk)
            {
                if (curDrinkingRabbit.GetCurrentStateType() == FeedRabbitsRabbitStateType.Drinking)
                {
                    Drunk();
                    hasDrunk = true;
                }
            }
            else if (curDrinkingRabbit.GetCurrentStateType() != FeedRabbitsRabbitStateType.Drinking)
            {
                curDrinkingRabbit = null;
              
                // A drink is counted only after the rabbit leaves Drinking, so the step played
                // matches the count before the decrement.
                drinkTimesLeft--;
                
            }
        }
        ReorderWaterAndBottle();
    }

    private void ReorderWaterAndBottle()
    {
        Vector3 dir = (bottle.transform.position - Camera.mainCamera.transform.position).normalized;
        // Pushes the water object distanceBetweenWaterAndBottle further along the camera-to-bottle
        // line, then 0.06 toward negative x.
        Vector3 pos = bottle.transform.position + dir * distanceBetweenWaterAndBottle;
        pos.x -= 0.06f;
        targetAnimation.gameObject.transform.position = pos;
    }

    private void TryToCrossFadeAnimation(string name)
    {
        if (null != targetAnimation)
        {
            if (targetAnimation.isPlaying)
            {
                targetAnimation.CrossFade(name);
            }
            else
            {
                targetAnimation.Play(name);
            }
        }
    }

}
