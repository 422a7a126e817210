// Stand-in for the maker's cross-promotion ad (PromotionScene): a window sliding in over the intro to
// advertise the maker's other games. Here it only keeps whether it is on screen.
using UnityEngine;

public class PromotionScene : MonoBehaviour {
	bool onScreen;
	public bool IsOnScreen() { return onScreen; }
	public void SlideIn() { onScreen = true; Debug.Log("Promotion shown"); }
	public void SlideOut() { onScreen = false; Debug.Log("Promotion hidden"); }
}
