/*
 * Food that starts in hand and is eaten part by part: HideNextPart disables carrotParts in array
 * order. Hitting the collider named HouseColliderDown makes the food kinematic, so it stays where
 * it landed.
 */
using UnityEngine;

/*
 * 食物
 */
public class FeedRabbitsFood : FeedRabbitsStuff
{
	public Transform[] carrotParts;

	private FeedRabbitsFoodState state;
	private int curPartIndex = 0;

	public FeedRabbitsFoodState State
	{
		get{ return state; }
		set{ state = value ; }
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public int PartsCount()
	{
		return carrotParts.Length;
	}

	public void HideNextPart()
	{
		// Once every part is hidden, further calls do nothing; with 3 parts, the 4th call returns
		// here.
		if(curPartIndex >= carrotParts.Length)
		{
			return;
		}

		carrotParts[curPartIndex].gameObject.SetActive(false);
		curPartIndex ++;
	}

	private void Awake()
	{
		state = FeedRabbitsFoodState.InHand;
		curPartIndex = 0;
	}

	private void OnCollisionEnter(Collision col)
	{
		if(col.collider.name == "HouseColliderDown")
		{
			Debug.Log("Food collide with ground!");
			SetKinematic(true);
		}
	}
}
