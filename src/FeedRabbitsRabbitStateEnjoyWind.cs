/*
 * Turns the rabbit toward the wind at triple rotation speed with a randomly phased fan animation,
 * kinematic so physics does not move it. It returns to Waiting after a random 3 to 8 seconds.
 */
using UnityEngine;

public class FeedRabbitsRabbitStateEnjoyWind : FeedRabbitsRabbitState<FeedRabbitsRabbit> {
	
	private Vector3 windDir;
	private float accTimeToEnjoyWind;
	
	public FeedRabbitsRabbitStateEnjoyWind()
	{
		this.stateType = FeedRabbitsRabbitStateType.EnjoyWind;
		// The default direction is not normalized, while SetWindDir normalizes what it receives.
		windDir = new Vector3(1,0,1);
	}
	
	public void SetWindDir(Vector3 dir)
	{
		windDir = dir.normalized;
	}
	
	public override void Enter (FeedRabbitsRabbit rabbit)
	{
		rabbit.TryCrossFadeAnimation("fan");
		rabbit.SetAnimationStartTime("fan", Random.Range(0f, 1f));
		rabbit.SetKinematic(true);
		rabbit.EnableDragging(true);
		// Starts at a random negative time, and the state ends when it counts up past zero.
		accTimeToEnjoyWind = -Random.Range(3f,8f);
	}
	
	public override void Update (FeedRabbitsRabbit rabbit)
	{
		rabbit.transform.forward = Vector3.Lerp(rabbit.transform.forward, windDir, Time.deltaTime * rabbit.rotateSpeed * 3);
		
		if(accTimeToEnjoyWind<0)
		{
			accTimeToEnjoyWind+=Time.deltaTime;
			if(accTimeToEnjoyWind>=0)
			{
				rabbit.ChangeState(new FeedRabbitsRabbitStateWaiting());
			}
		}
	}
	
	public override void Out (FeedRabbitsRabbit rabbit)
	{
		rabbit.EnableDragging(true);
	}
}
