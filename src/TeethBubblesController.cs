/*
 * Tracks which child bubbles have appeared, and dispatches OnBubbleAmountReached once, the first
 * time at least 70 percent of them have. ShowAllBubbles and ClearAllBubbles then drive the bubbles
 * as a group.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeethBubblesController : DispatchingMonoBehaviour {
	
	private List<TeethBubble> bubbles;
	
	/// <summary>
	/// Bubbles are never removed from this list when they disappear, so ClearAllBubbles reaches
	/// every bubble that has ever appeared.
	/// </summary>
	private List<TeethBubble> bubblesAppeared = new List<TeethBubble>();
	
	private bool bubblesAmountReached;
	
	private float bubblesLimitPercentage = 0.7f;
	
	void Start () {
		bubbles = new List<TeethBubble>(GetComponentsInChildren<TeethBubble>());
		bubbles.ForEach ((TeethBubble bubble) => {
			bubble.AddEventListener(gameObject);
		});
	}
	
	void OnBubbleAppeared(TeethBubble teethBubble)
	{
		if(!bubblesAppeared.Contains(teethBubble))
		{
			bubblesAppeared.Add(teethBubble);
			
			if(AssertEnoughBubblesAppeared() && !bubblesAmountReached)
			{
				bubblesAmountReached = true;
				DispatchMessage("OnBubbleAmountReached", this);
			}
		}
	}
	
	public void ShowAllBubbles()
	{
		bubbles.ForEach((TeethBubble bubble) => {
			bubble.AppearBubble();
		});
	}
	
	public void ClearAllBubbles()
	{
		bubblesAppeared.ForEach((TeethBubble bubble) => {
			bubble.DisappearAndLockBubble();
		});
	}
	
	private bool AssertEnoughBubblesAppeared()
	{
		bool isEnoughAppeared = false;
		
		int bubblesCount = bubbles.Count;
		int bubblesAppearedCount = bubblesAppeared.Count;
		
		
		// For example, 7 of 10 gives 0.7 and meets the limit, while 6 of 10 does not. Casting to
		// float keeps the division from truncating to zero.
		float bubbleAppearedPercentage = (float)bubblesAppearedCount / bubblesCount;
		
		if(bubbleAppearedPercentage >= bubblesLimitPercentage)
		{
		    isEnoughAppeared = true;
		}
		
		return isEnoughAppeared;
	}
}
