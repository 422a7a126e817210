using UnityEngine;
using System.Collections;

public class RewardMoneyBalance : MonoBehaviour {
		private int decreaseAmount;
		private int amount;
		private GameObject currentCoin;
		private AudioSource buyingSound;
		public GameObject coinPrefab;
		
		private void Start () {
			RewardManager manager = RewardManager.GetManager();
			amount = manager.GetCoinAmount();
			buyingSound = GameObject.Find("BuyingSound").audio;
			SetText();
		}
		
		/// <summary>
		/// Assign current amount of coins to TextMesh
		/// </summary>
		private void SetText() {
			tk2dTextMesh[] textMeshes = GetComponentsInChildren<tk2dTextMesh>();
			for(int i = 0; i < textMeshes.Length; i++){
				textMeshes[i].text = amount.ToString();
				textMeshes[i].Commit();
			}
		}
		
		/// <summary>
		/// Animate decrease of coins as a wave animation, invokes the function until all coins have been
		/// shown
		/// </summary>
		private void AnimateCoinAmmount() {
			// Clears any pending call, so when AnimateCoin is called again during an animation
			// only one chain of calls keeps running.
			CancelInvoke("AnimateCoinAmmount");
			if(decreaseAmount > 0){
				decreaseAmount--;
				// The displayed amount counts down by one every 0.15 s; it is read once in Start
				// and is never read back from the manager.
				amount--;
				SetText();
				SpawnCoin();
				Invoke("AnimateCoinAmmount", 0.15f);
			}
		}
		
		/// <summary>
		/// Creates a new coin from the local coinPrefab
		/// </summary>
		private void SpawnCoin() {
			GameObject coin = (GameObject) Instantiate(coinPrefab);
			coin.transform.parent = this.transform;
			coin.transform.localPosition = transform.FindChild("CoinSpawnPosition").localPosition;
			coin.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
			currentCoin = coin;
			ScaleCoin();
			MoveCoin();
			// The fade is timed to start as the 0.15 s scale up ends, while the 0.3 s drop is
			// still running.
			FadeOutCoin(coin);
		}
		
		/// <summary>
		/// Starts an iTween that moves the coin towards a predefined position
		/// </summary>
		private void MoveCoin() {
			var tweenConfig = new iTweenParams();
			tweenConfig.position = new Vector3(currentCoin.transform.position.x, currentCoin.transform.position.y - 1,
				currentCoin.transform.position.z);
			tweenConfig.time = 0.3f;
			tweenConfig.onComplete = "DestroyCoin";
			tweenConfig.onCompleteTarget = this.gameObject;
			// The coin is passed as a parameter because currentCoin is replaced by the next spawn
			// before this tween ends.
			tweenConfig.onCompleteParams = currentCoin;
			iTween.MoveTo(currentCoin, tweenConfig.ToHash());
		}
		
		/// <summary>
		/// Starts an iTween that scales the coin
		/// </summary>
		private void ScaleCoin() {
			var tweenConfig = new iTweenParams();
			tweenConfig.scale = Vector3.one;
			tweenConfig.time = 0.15f;
			iTween.ScaleTo(currentCoin, tweenConfig.ToHash());
		}
		
		/// <summary>
		/// Starts an iTween that fades out the coin
		/// </summary>
		private void FadeOutCoin(GameObject coin) {
			Hashtable tweenConfig = new Hashtable();
			tweenConfig.Add("alpha", 0f);
			tweenConfig.Add("time", 0.15f);
			tweenConfig.Add("delay", 0.15f);
			iTween.FadeTo(coin, tweenConfig);
		}
		
		/// <summary>
		/// Destroys a coin instance
		/// </summary>
		/// <param name="coin">Coin.</param>
		private void DestroyCoin(GameObject coin) {
			Destroy(coin);
		}
		
		/// <summary>
		/// Plays a sound effect unless it is already playing and increases the decrease amount 
		/// </summary>
		/// <param name="amount">Amount.</param>
		public void AnimateCoin(int amount) {
			if(!buyingSound.isPlaying) {
				buyingSound.Play();
			}
			// Adds to the amount still pending, so buying twice quickly animates the combined
			// total.
			decreaseAmount += amount;
			AnimateCoinAmmount();
		}
	}
