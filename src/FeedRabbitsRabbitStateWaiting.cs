/*
 * Idle state with a random idle phase, physics on and dragging on. Update turns dragging back on
 * whenever something has switched it off, such as the end of a touch drag.
 */
using UnityEngine;

public class FeedRabbitsRabbitStateWaiting : FeedRabbitsRabbitState<FeedRabbitsRabbit> {
	
	public FeedRabbitsRabbitStateWaiting()
	{
		this.stateType = FeedRabbitsRabbitStateType.Waiting;
	}
	
	public override void Enter (FeedRabbitsRabbit rabbit)
	{
		rabbit.TryCrossFadeAnimation("idle");
		rabbit.SetAnimationStartTime("idle", Random.Range(0f, 1f));
		rabbit.SetKinematic(false);
		rabbit.EnableDragging(true);
	}
	
	public override void Update (FeedRabbitsRabbit rabbit)
	{
		if(!rabbit.DragEnabled())
		{
			rabbit.EnableDragging(true);
		}
	}
	
	public override void Out (FeedRabbitsRabbit rabbit)
	{
		rabbit.EnableDragging(true);
	}
}
