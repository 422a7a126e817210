/*
 * Snaps to a start point in Start, then tweens to its target over one second when OnMoveIn is
 * called.
 */
using UnityEngine;

public class UnloadMoveInObject : MonoBehaviour {

    public Transform originPosition;
    public Transform moveInPosition;
	
	// Use this for initialization
	void Start () {
        this.transform.position = originPosition.position;
	}
	
    public void OnMoveIn()
    {
        iTween.MoveTo(gameObject, moveInPosition.position, 1f);
    }
}
