/*
 * A water collider that works only while the shower is being dragged. Any visible bubble it enters
 * is shrunk away and moved from the step's not-cleared list to its cleared list.
 */
using UnityEngine;

public class BathShowerWaterScript : MonoBehaviour {
	
	private bool triggerEnabled;
	private Game19Step1 step;
	
	private void Start() {
		step = UnityObjectHelper.FindObjectByType<Game19Step1>();
	}
	
	private void OnTriggerEnter(Collider other) {
		if(triggerEnabled) {
			BathBubbleScript bubble = other.transform.GetComponent<BathBubbleScript>();
			if(bubble && bubble.GetComponentInChildren<tk2dSprite>().transform.localScale != Vector3.zero) {
				step.notClearedBubbles.Remove(bubble);
				step.clearedBubbles.Add(bubble);
				bubble.ScaleBubble(Vector3.zero);
			}
		}
	}
	
	/// <summary>
	/// Reached through the shower's ToggleTrigger dispatch.
	/// </summary>
	private void ToggleTrigger(bool enable) {
		triggerEnabled = enable;
	}
}
