/*
 * Drives one rabbit in the feeding scene. A state machine built in Awake holds its behaviour, and
 * this component turns eat, drink and sleep requests into state changes while giving the states
 * helpers for animation, physics, dragging, audio and particles. Collision callbacks track contact
 * with the Ground layer and raise a one-shot landing flag, which Update handles after ticking the
 * state machine. A drink or sleep request made while the rabbit is dragged in the air is stored
 * and replayed on the next landing. Otherwise a landing from Dragged drops the rabbit to Waiting.
 */
using UnityEngine;

public class FeedRabbitsRabbit : MonoBehaviour {
	public Animation targetAnimation;
    public Transform foodAttachPoint;
	public ParticleSystem eatingParticle;
    public GameObject shadow;
    private FeedRabbitsRabbitStateMachine stateMachine;
	
	public float movingSpeed =1;
	public float rotateSpeed = 10;

    /// <summary>
    /// Deferred request: set only when a drink or sleep arrives during an airborne drag, and
    /// cleared by ChangeState or when Update replays it.
    /// </summary>
    private bool isWaitingToPlayNextState;
    private FeedRabbitsRabbitStateType nextStateType;
    private Vector3 nextStateTargetPos = Vector3.zero;
    /// <summary>
    /// Kept until ReleaseSleepPoint so the taken hay point goes back to the same slot.
    /// </summary>
    private FeedRabbitsHaySlot haySlot;
    private Transform sleepPoint;
    public AudioSource drinkingAudioSource;
    public AudioSource eatingAudioSource;
    public AudioSource sleepingAudioSource;
    public AudioSource sleepOnHayAudioSource;
	
    public void SetShadowVisible(bool visible)
    {
        shadow.SetActive(visible);
    }

    public void PlayDrinkAudio(bool isToPlay)
    {
        // With no clip assigned the call does nothing, neither starting nor stopping the source;
        // the other audio methods follow the same rule.
        if (null == drinkingAudioSource.clip)
        {
            return;
        }

        if (isToPlay)
            drinkingAudioSource.Play();
        else drinkingAudioSource.Stop();
    }

    public void PlayEatAudio(bool isToPlay)
    {
        if (null == eatingAudioSource.clip)
        {
            return;
        }

        if (isToPlay)
            eatingAudioSource.Play();
        else eatingAudioSource.Stop();
    }

    public void PlaySleepAudio(bool isToPlay)
    {
        if (null == sleepingAudioSource.clip)
        {
            return;
        }

        if (isToPlay)
            sleepingAudioSource.Play();
        else sleepingAudioSource.Stop();
    }

    public void PlaySleepOnHayAudio()
    {
        if (null != sleepOnHayAudioSource.clip)
        {
            sleepOnHayAudioSource.Play();
        }
    }
    

    /// <summary>
    /// One-shot landing flag: OnCollisionEnter sets it only for a Ground contact outside Waiting
    /// and outside a touch drag, and Update reads and clears it.
    /// </summary>
    private bool collided = false;

    private bool isInGround = false;
	
    private FeedRabbitsFood curFood;
    public FeedRabbitsFood CurrentFood{
        get{return curFood;}
    }
	
	// Use this for initialization
	void Awake () {
        // The state machine's constructor enters Waiting at once, so its Enter calls back into
        // this component during Awake.
        stateMachine = new FeedRabbitsRabbitStateMachine(this);
        collided = false;
	}
	
	private bool isDraggedByTouch = false;
	
	public void ChangeState(FeedRabbitsRabbitState<FeedRabbitsRabbit> newState)
	{
        // Any direct state change cancels a drink or sleep still waiting for a landing.
        isWaitingToPlayNextState = false;
		stateMachine.ChangeState(newState);
	}
	
	public void SetUseGravity(bool use)
	{
		// Uses the legacy rigidbody shortcut, so the object is expected to carry a Rigidbody, just
		// as the drag methods expect a PhysicDrag3d.
		gameObject.rigidbody.useGravity = use;
	}
	
	public bool IsKinematic()
	{
		return gameObject.rigidbody.isKinematic;
	}
	
	public void SetKinematic(bool kinematic)
	{
		gameObject.rigidbody.isKinematic = kinematic;
	}
	
	public void EnableDragging(bool canBeDragged)
	{
        gameObject.GetComponent<PhysicDrag3d>().enabled = canBeDragged;
	}
	
	public bool DragEnabled()
	{
		return gameObject.GetComponent<PhysicDrag3d>().enabled;
	}
	
	public FeedRabbitsRabbitStateType GetCurrentStateType()
	{
		return stateMachine.GetCurrentStateType();
	}
	
	
	public void GrabFood(GameObject food)
	{
        // The food must carry FeedRabbitsFood. Its rigidbody and collider are destroyed so physics
        // no longer moves it once it is parented and zeroed at the attach point.
        curFood = food.GetComponent<FeedRabbitsFood>();
        Destroy(curFood.gameObject.rigidbody);
        Destroy(curFood.gameObject.collider);
		food.transform.parent = foodAttachPoint;
		food.transform.localPosition = Vector3.zero;
		food.transform.localRotation = Quaternion.identity;
		
		// Eating starts at once, whether or not the rabbit is being dragged.
		Eat();
	}

    public void GoToSleep(FeedRabbitsHaySlot slot)
    {
        this.haySlot = slot;
        sleepPoint = haySlot.GetHayPoint();
        // Every point of the hay is taken: the rabbit does not go to sleep, and settles as if let
        // go elsewhere.
        if (null == sleepPoint)
        {
            if (isInGround)
            {
                ChangeState(new FeedRabbitsRabbitStateWaiting());
            }
            return;
        }
        // When the rabbit is dragged and airborne, the target is stored and the walk to sleep
        // starts in Update after landing.
        if (stateMachine.GetCurrentStateType() == FeedRabbitsRabbitStateType.Dragged && !isInGround)
        {
            isWaitingToPlayNextState = true;
            nextStateType = FeedRabbitsRabbitStateType.Sleeping;
            nextStateTargetPos = sleepPoint.position;
        }
        else
        {
            stateMachine.GoToSleep(sleepPoint.position);
        }
    }

    public void GoToDrink(Vector3 pos)
    {
        if (stateMachine.GetCurrentStateType() == FeedRabbitsRabbitStateType.Dragged && !isInGround)
        {
            isWaitingToPlayNextState = true;
            nextStateType = FeedRabbitsRabbitStateType.Drinking;
            nextStateTargetPos = pos;
        }
        else
        {
            // The walk back after drinking ends at the drag plane's position, read at this moment.
            stateMachine.GoToDrink(pos, gameObject.GetComponent<PhysicDrag3d>().planeTransform.position);
        }
    }
	
	private void Eat()
	{
		stateMachine.Eat();
	}
	
	
	public void TryCrossFadeAnimation(string animName)
	{
		// Play snaps straight to the clip when nothing is running, and CrossFade blends when
		// another clip is playing.
		if(!targetAnimation.isPlaying)
		{
			targetAnimation.Play(animName);
		}
		else
		{
			targetAnimation.CrossFade(animName);
		}
			
	}

    public void SetAnimationStartTime(string animName,float normalizedTime)
    {
        // Sample applies the new phase to the pose immediately. Waiting and EnjoyWind pass a
        // random value so several rabbits do not loop in step.
        targetAnimation[animName].normalizedTime = normalizedTime;
        targetAnimation.Sample();
    }
	
	public void SetAnimationSpeed(string name,float speed)
	{
		targetAnimation[name].speed = speed;
	}

    public void ReleaseSleepPoint()
    {
        // Clearing sleepPoint makes a second call a no-op, so a point is not released twice from
        // here.
        if (null != haySlot && null != sleepPoint)
        {
            haySlot.ReleasePoint(sleepPoint);
            sleepPoint = null;
        }
    }

    public bool IsInGround()
    {
        return isInGround;
    }

    public void PlayEatingEffect()
    {
        eatingParticle.Play();
    }

    public void StopEaingEffect()
    {
        eatingParticle.Stop();
    }
	
	// Update is called once per frame
	void Update () {
        // States update before the landing flag is handled, so a state change made this frame is
        // already visible below.
        stateMachine.Update();
        if (collided)
        {
            collided = false;
            // A stored drink or sleep takes priority over a plain landing. Only Drinking and
            // Sleeping are ever stored, so the default branch never acts.
            if (isWaitingToPlayNextState)
            {
                isWaitingToPlayNextState = false;
                switch (nextStateType)
                {
                    case FeedRabbitsRabbitStateType.Drinking:
                        // The back position is read at landing time, not when the request was
                        // made.
                        stateMachine.GoToDrink(nextStateTargetPos, gameObject.GetComponent<PhysicDrag3d>().planeTransform.position);
                        break;
                    case FeedRabbitsRabbitStateType.Sleeping:
                        stateMachine.GoToSleep(nextStateTargetPos);
                        break;
                    default:
                        break;
                }
            }
            else if (stateMachine.GetCurrentStateType() == FeedRabbitsRabbitStateType.Dragged)
            {
                // A landing from a drag with nothing queued settles the rabbit into Waiting.
                stateMachine.ChangeState(new FeedRabbitsRabbitStateWaiting());
            }
        }
        
	}

    void OnCollisionEnter(Collision col)
    {
        // Any collision makes the rabbit draggable again, undoing OnDragEnd.
        EnableDragging(true);
        if (col.collider.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            isInGround = true;
        }

        // A touch drag, a second hit before Update clears the flag, or a waiting rabbit raises no
        // landing.
        if (isDraggedByTouch || this.collided || stateMachine.GetCurrentStateType() == FeedRabbitsRabbitStateType.Waiting)
        {
            return;
        }
        if (col.collider.gameObject.layer == LayerMask.NameToLayer("Ground") )
        {
            this.collided = true;
            
        }
        AjustPosition();
    }

    private void AjustPosition()
    {
        // Ground snapping applies only while the state is Dragged and a touch drag is active.
        if (stateMachine.GetCurrentStateType() != FeedRabbitsRabbitStateType.Dragged || !isDraggedByTouch)
        {
            return;
        }
        AjustPositionByGround();
    }

    private void AjustPositionByGround()
    {
        RaycastHit hit;
        // The ray starts 100 units above the rabbit and hits only the Ground layer. If nothing is
        // hit, the position stays as it is.
        Ray ray = new Ray(Vector3.up * 100 + this.transform.position, Vector3.down);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Ground")))
        {
            // Example: a ground hit at y = 1.5 puts the rabbit at y = 1.7.
            Vector3 result = hit.point + Vector3.up * 0.2f;
            this.transform.position = result;
        }
    }

    void OnCollisionStay(Collision col)
    {
        if (col.collider.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            // Sets the flag again on every physics step while ground contact lasts.
            isInGround = true;
            AjustPosition();
        }
    }

    void OnCollisionExit(Collision col)
    {
        if (col.collider.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            // Leaving a Ground collider clears the flag.
            isInGround = false;
            AjustPosition();
        }
    }

    private void OnDragStart()
    {
        isDraggedByTouch = true;
        AjustPositionByGround();
    }

    private void OnDragEnd()
    {
        isDraggedByTouch = false;
        // Dragging stays off until the next collision or Waiting's Update turns it back on.
        EnableDragging(false);
    }
}
