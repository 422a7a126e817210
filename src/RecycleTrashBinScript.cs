/*
 * A trash bin of one category that opens on request and closes itself one second later.
 */
using UnityEngine;


public class RecycleTrashBinScript : DispatchingMonoBehaviour {
	public RecycleTrashCategory category;
	
	Animation binAnimation;

	bool isOpened = false;
	
	AudioSource openSound;
	AudioSource closeSound;
		
	void Start () {
		UnityObjectHelper.FindObjectByType<RecycleTrashBinManager>().AddEventListener(gameObject);
		
		binAnimation = GetComponentInChildren<Animation>();
		
		openSound = GameObject.Find("OpenBinSound").audio;
		closeSound = GameObject.Find("CloseBinSound").audio;
	}

	/// <summary>
	/// Cancelling the pending close first keeps an open bin open across repeated calls, pushing the
	/// close to one second after the last call. The open clip and sound play only when the bin is
	/// closed.
	/// </summary>
	public void OpenBin () {
		
		CancelInvoke("CloseBin");
		
		if (!isOpened) {
			binAnimation.Play("BinOpen");
			isOpened = true;
			openSound.Play();
		}
		Invoke("CloseBin", 1f);
	}
	
	void CloseBin () {
		binAnimation.Play("BinClose");
		
		closeSound.Play();
		isOpened = false;
	}
		
	/// <summary>
	/// Only the bin whose category matches the hint opens.
	/// </summary>
	void GiveHint (RecycleTrashCategory cat) {
		if (category.Equals(cat)) {
			OpenBin();
		}
	}
}
