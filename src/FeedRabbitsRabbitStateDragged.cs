/*
 * While held, the rabbit is left to physics, plays its dragged animation, gives up any sleep point
 * and keeps turning toward -Z. isOver is never set, so the state lasts until replaced, and leaving
 * it re-enables dragging.
 */
using UnityEngine;

public class FeedRabbitsRabbitStateDragged : FeedRabbitsRabbitState<FeedRabbitsRabbit>
{
	private Vector3 draggedDir;

	public FeedRabbitsRabbitStateDragged()
	{
		stateType = FeedRabbitsRabbitStateType.Dragged;
		draggedDir = Vector3.back;
	}

	public override void Enter(FeedRabbitsRabbit rabbit)
	{
		rabbit.SetKinematic(false);
		rabbit.TryCrossFadeAnimation("dragged");
		rabbit.ReleaseSleepPoint();
	}

	public override void Update(FeedRabbitsRabbit rabbit)
	{
		//逐渐旋转
		rabbit.transform.forward =  Vector3.Lerp(rabbit.transform.forward, draggedDir, Time.deltaTime * rabbit.rotateSpeed);
	}

	public override void Out(FeedRabbitsRabbit rabbit)
	{
		rabbit.EnableDragging(true);
	}
}
