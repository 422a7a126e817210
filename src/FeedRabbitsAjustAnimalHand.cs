/*
 * Sets this object's position once in Awake from the screen's width-to-height ratio; for 1920x1080
 * (about 1.78) both checks pass and ajustPos1 wins, being applied last.
 */
using UnityEngine;

public class FeedRabbitsAjustAnimalHand : MonoBehaviour {

    public Transform ajustPos0;
    public Transform ajustPos1;
	// Use this for initialization
	void Awake () 
    {
	    if((float)Screen.width / Screen.height > 1.3433334f)
        {
            transform.position = ajustPos0.position;      
        }

        if ((float)Screen.width / Screen.height > 1.51f)
        {
            transform.position = ajustPos1.position;
        }
    }
}
