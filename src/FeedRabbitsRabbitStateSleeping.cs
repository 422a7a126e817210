/*
 * Puts the rabbit to sleep: it becomes kinematic, plays the sleep animation and calls the hay and
 * sleep audio. Each frame it turns toward -Z. isOver is never set, so the state lasts until
 * replaced. Out re-enables dragging and calls PlaySleepAudio(false).
 */
using UnityEngine;

public class FeedRabbitsRabbitStateSleeping : FeedRabbitsRabbitState<FeedRabbitsRabbit>
{
	private Vector3 sleepDir;

	public FeedRabbitsRabbitStateSleeping()
	{
		stateType = FeedRabbitsRabbitStateType.Sleeping;
		sleepDir = -Vector3.forward;
	}

	public override void Enter(FeedRabbitsRabbit rabbit)
	{
		rabbit.SetKinematic(true);
		rabbit.TryCrossFadeAnimation("sleep");

		rabbit.PlaySleepOnHayAudio();
		rabbit.PlaySleepAudio(true);
	}
	
	public override void Update(FeedRabbitsRabbit rabbit)
	{
		//逐渐旋转
		rabbit.transform.forward =  Vector3.Lerp(rabbit.transform.forward, sleepDir, Time.deltaTime * rabbit.rotateSpeed);
	}

	
	public override void Out(FeedRabbitsRabbit rabbit)
	{
		rabbit.EnableDragging(true);
		rabbit.PlaySleepAudio(false);
	}
}
