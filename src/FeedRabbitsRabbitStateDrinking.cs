/*
 * Keeps the rabbit kinematic and not draggable while it drinks facing -X for three seconds, then
 * marks the state over; Out restores dragging and stops the drink audio.
 */
using UnityEngine;

public class FeedRabbitsRabbitStateDrinking : FeedRabbitsRabbitState<FeedRabbitsRabbit>
{
	private float accDrinkingTime;
	private Vector3 drinkingDir;

	public FeedRabbitsRabbitStateDrinking()
	{
		stateType = FeedRabbitsRabbitStateType.Drinking;
		accDrinkingTime = 0f;
		drinkingDir = -Vector3.right;
	}

	public override void Enter(FeedRabbitsRabbit rabbit)
	{
		rabbit.TryCrossFadeAnimation("drink");
		// The time counts up from -3 to 0: at 50 frames per second that is 150 frames of 0.02 s
		// before isOver is set.
		accDrinkingTime = -3f;
		rabbit.SetKinematic(true);
		rabbit.EnableDragging(false);

		rabbit.PlayDrinkAudio(true);
	}

	public override void Update(FeedRabbitsRabbit rabbit)
	{
		//逐渐旋转
		rabbit.transform.forward =  Vector3.Lerp(rabbit.transform.forward, drinkingDir, Time.deltaTime * rabbit.rotateSpeed);

		if(accDrinkingTime < 0f)
		{
			accDrinkingTime += Time.deltaTime;

			if(accDrinkingTime >= 0f)
			{
				accDrinkingTime = 0f;
				isOver = true;
			}
		}
	}

	public override void Out(FeedRabbitsRabbit rabbit)
	{
		rabbit.EnableDragging(true);

		rabbit.PlayDrinkAudio(false);
	}
}
