/*
 * Counts items dropped in and sends OnContainerFull to listeners when the count reaches
 * totalItemCount exactly.
 */
using UnityEngine;

public class UnloadContainer : DispatchingMonoBehaviour {

    public int totalItemCount;
    private int curCount;
	
	// Use this for initialization
	void Start () {
        curCount = 0;
	}

    public void OnItemIn()
    {
        curCount++;
        if (curCount == totalItemCount)
        {
            DispatchMessage("OnContainerFull", this);
        }
    }

    public bool IsFull()
    {
        return curCount == totalItemCount;
    }
	
}
