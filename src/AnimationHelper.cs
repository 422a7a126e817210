using UnityEngine;

/// <summary>
/// Positions an animation by the fraction of its clip's length. The forms without a name use the
/// default clip.
/// </summary>
public class AnimationHelper
{
	/// <summary>
	/// Poses the clip at the given point and leaves it stopped there: isPlaying is false afterwards,
	/// and a later Play goes on from that point.
	/// </summary>
	public static void SetToPercentage(Animation animation, float percentage)
	{
		SetToPercentage(animation, animation.clip.name, percentage);
	}

	public static void SetToPercentage(Animation animation, string animationName, float percentage)
	{
		AnimationState state = animation[animationName];
		state.enabled = true;
		state.normalizedTime = percentage;
		animation.Sample();
		state.enabled = false;
	}

	public static void SetToPercentageAndPlay(Animation animation, float percentage)
	{
		animation.Play(animation.clip.name);
		animation[animation.clip.name].normalizedTime = percentage;
	}

	/// <summary>
	/// Speed 0 holds the current pose while the animation still counts as playing; 1 resumes it.
	/// </summary>
	public static void SetPlaySpeed(Animation animation, float speed)
	{
		foreach (AnimationState state in animation)
		{
			state.speed = speed;
		}
	}
}
