using UnityEngine;

/// <summary>
/// Reward scene script is the game control script for the reward scree
/// </summary>
public class RewardScene : MonoBehaviour {

		public Camera usedCamera; 
		private HouseLoader houseLoader;
		private BackButton backButton;
		private SwipeContainer container;
		private bool isSwiping;
		private AudioSource scrollingSound;

		private float swipeSensitivity = 0.15f;
		/// <summary>
		/// Initialises game control and its eventlisteners through the FindAndListenToHouseLoader
		/// </summary>
		void Start () {
			houseLoader = FindAndListenToHouseLoader();
			container = UnityObjectHelper.FindObjectByType<SwipeContainer>();
			container.AddEventListener(this.gameObject);
			scrollingSound = GameObject.Find("ScrollingSound").audio;
		}
		
		/// <summary>
		/// Starts the scrolling sound effect while the user is swiping and
		/// it is not already playing
		/// </summary>
		private void Update() {
			// The delta threshold of 0.1 keeps small finger jitter from starting the sound.
			if(container.IsSwiping() && container.GetSwipeDelta() >= 0.1f && !scrollingSound.isPlaying) {
				scrollingSound.Play();
			}
		}
		
		/// <summary>
		/// Tries to find the house loader in the scene and adds a listener to it
		/// </summary>
		/// <returns>The and listen to house loader.</returns>
		private HouseLoader FindAndListenToHouseLoader() {
			HouseLoader newHouseLoader = UnityObjectHelper.FindObjectByType<HouseLoader>();
			// Unity objects compare as false when missing, so a scene without a HouseLoader gets
			// no listener and houseLoader is null.
			if(newHouseLoader) {
				newHouseLoader.AddEventListener(this.gameObject);
			}
			return newHouseLoader;
		}
		
		/// <summary>
		/// Tries to find the back button in the scene and adds a listener to it
		/// </summary>
		/// <returns>The and listen to back button.</returns>
		private BackButton FindAndListenToBackButton() {
			BackButton backButton = UnityObjectHelper.FindObjectByType<BackButton>();
			if(backButton) {
				backButton.AddEventListener(this.gameObject);
			}
			return backButton;
		}
		
		/// <summary>
		/// Gets the usedCamera
		/// </summary>
		/// <returns>The camera.</returns>
		public Camera GetCamera() {
			return usedCamera;
		}

		//EVENTS
		/// <summary>
		/// Event fired by house loader, finds and assign a listener to the back button
		/// </summary>
		/// <param name="houseLoader">House loader.</param>
		public void OnLoadSequenceComplete(HouseLoader houseLoader) {
			// The back button is searched for only after the house loader has finished loading.
			backButton = FindAndListenToBackButton();
		}
		
		/// <summary>
		/// Checks if the user has been swiping before deciding to close the reward store
		/// </summary>
		private void OnBackButtonPressed() {
			// A back press that ends a swipe longer than swipeSensitivity is ignored, so scrolling
			// over the button does not leave the store.
			if(!IsSwipeLong()) {
				HouseLoader.LoadMain();
			}
		}
		/// <summary>
		/// Sets flag when user has started to swipe
		/// </summary>
		/// <param name="swipeContainer">Swipe container.</param>
		private void SwipeStarted(SwipeContainer swipeContainer) {
			isSwiping = true;
		}
		
		/// <summary>
		/// Sets flag when user has released the grip 
		/// </summary>
		/// <param name="swipeContainer">Swipe container.</param>
		private void SwipeEnded(SwipeContainer swipeContainer) {
			isSwiping = false;
		}
		
		/// <summary>
		/// Checks if swipe delta is greater than the swipe sensitivity and return true if so
		/// </summary>
		/// <returns><c>true</c>, if long enough, <c>false</c> otherwise.</returns>
		private bool IsSwipeLong() {
			bool swipeLongEnough = false;
			float delta = container.GetSwipeDelta();
			
			// A long delta alone does not count; the container must also have reported
			// SwipeStarted without a SwipeEnded since.
			if(isSwiping) {
				if(delta > swipeSensitivity) {
					swipeLongEnough = true;
				}
			}
			return swipeLongEnough;
		}
	}
