/*
 * Eating state. It turns the rabbit toward one of two random directions and runs particles and
 * audio. It hides the held food part by part, then after three seconds hides it fully and sets
 * isOver. Out always hides the food and stops the effects.
 */
using UnityEngine;

public class FeedRabbitsRabbitStateEating : FeedRabbitsRabbitState<FeedRabbitsRabbit> {
	
	private float accEatingTime;
	private Vector3[] eatingDirs;
	private int curDirectionIndex;
	private float accCarrotDisappearingTime;
	
	public FeedRabbitsRabbitStateEating()
	{
		this.stateType = FeedRabbitsRabbitStateType.Eating;
		this.accEatingTime = 0.0f;
		eatingDirs = new Vector3[2];
		eatingDirs[0] = new Vector3(-1,0,-1);
		eatingDirs[1] = new Vector3(-1,0,1);
		curDirectionIndex = 0;
	}
	
	public override void Enter (FeedRabbitsRabbit rabbit)
	{
		rabbit.TryCrossFadeAnimation("feed");
		// Counts up from -3, so the meal lasts three seconds.
		this.accEatingTime = -3f;
		accCarrotDisappearingTime = 0.0f;
		rabbit.SetKinematic(false);
		rabbit.EnableDragging(false);
		
		// The integer Random.Range excludes its top value, so the index is 0 or 1.
		curDirectionIndex = Random.Range(0,eatingDirs.Length);
		
		rabbit.PlayEatingEffect();
		rabbit.PlayEatAudio(true);
	}
	
	public override void Update (FeedRabbitsRabbit rabbit)
	{
		rabbit.transform.forward = Vector3.Lerp(rabbit.transform.forward,eatingDirs[curDirectionIndex], Time.deltaTime * rabbit.rotateSpeed);
		
		if(accEatingTime<0)
		{
			accEatingTime+=Time.deltaTime;
			if(accEatingTime>=0)
			{
				accEatingTime = 0.0f;
				rabbit.CurrentFood.Hide();
				this.isOver = true;
			}
			
            accCarrotDisappearingTime += Time.deltaTime;
            if (accCarrotDisappearingTime >= 0)
            {
                // Example: with 3 parts the timer drops by 1 each time it reaches 0, so parts hide
                // at about 0, 1 and 2 seconds, at most one per frame.
                accCarrotDisappearingTime += -3f/rabbit.CurrentFood.PartsCount();
                rabbit.CurrentFood.HideNextPart();
            }
		}
	}
	
	public override void Out (FeedRabbitsRabbit rabbit)
	{
		rabbit.CurrentFood.Hide();
		rabbit.EnableDragging(true);
		rabbit.StopEaingEffect();
		rabbit.PlayEatAudio(false);
	}
}
