using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// RewardManager contains the logic for the coin system and 
/// keeps track of the saved data
/// </summary>
public class RewardManager {

	/// <summary>
	/// Created lazily by GetManager, and kept for as long as the static field lives.
	/// </summary>
	private static RewardManager manager;

	//Containes all the toys that are available in the game
	private Dictionary<ToyScript, bool> allToys = new Dictionary<ToyScript, bool>();

	/*Contains the player's accumulated coins.
	 * Dictionary<ToyScript, bool> used to combine the ToyScript entry with a boolean flag
	 * that specifies if he player already has purchased the toy
	 */

	private int coinAmount;
	//Contains all the toys which the player can possibly afford
	private Dictionary<ToyScript, bool> availableToys = new Dictionary<ToyScript, bool>();
	//Contains all the toys that has been bought by the player
	private Dictionary<ToyScript, bool> ownedToys = new Dictionary<ToyScript, bool>(); 

	public RewardManager() {
		// Order matters: LoadData needs the toys, and prices are checked against the loaded
		// coinAmount.
		InitiateAllToys();
		LoadData();
		availableToys = GetAvailableToys(allToys);
		CheckAvailableToys();
	}

	/// <summary>
	/// Reads presistent data and converts it to a format that the game can use
	/// </summary>
	private void LoadData() {
		string saveFile = PersistentData.GetData().rewardsData;
		if(saveFile == null)
			saveFile = string.Empty;
		// An empty save string gives a balance of 0 and no owned toys.
		ReadFromString(saveFile);
	}

	/// <summary>
	/// Converts member variables to string data and uploads it to 
	/// persistent data
	/// </summary>
	private void SafeData() {
		string rewardsState = SaveToString();
		PersistentData.GetData ().rewardsData = rewardsState; 
		PersistentData.GetData ().Save ();
	}
	/// <summary>
	/// Returns singleton manager instance
	/// </summary>
	/// <returns>The manager.</returns>
	public static RewardManager GetManager() {
		if(manager == null)
			manager = new RewardManager();
		return manager;
	}

	/// <summary>
	/// Gets the toys the player currently owns
	/// </summary>
	/// <returns>The owned toys.</returns>
	public Dictionary<ToyScript, bool> GetOwnedToys() {
		return ownedToys;
	}
			
	/// <summary>
	/// Gets the all toys in the game, currently not used
	/// </summary>
	/// <returns>The all toys.</returns>
	public Dictionary<ToyScript, bool> GetAllToys() {
		return allToys;
	}

	/// <summary>
	/// Returns the player's accumulated coin amount
	/// </summary>
	/// <returns>The coin amount.</returns>
	public int GetCoinAmount() {
		return coinAmount;
	}

	/// <summary>
	/// Sets the coin amount.
	/// </summary>
	/// <param name="amount">Amount.</param>
	public void SetCoinAmount(int amount) {
		coinAmount = amount;
	}

	/// <summary>
	/// Increases the coin amount.
	/// </summary>
	/// <param name="amount">Amount.</param>
	public void IncreaseCoinAmount(int amount) {
		coinAmount += amount;
		SafeData();
	}

	/*Tries to buy a toy based on the type of toy.
	 * Creates a ToyScript with the corresponding properties and checks if the toy is already 
	 * owned by the player, in that case it is marked as new.
	 */
	/// <summary>
	/// Tries to execute a transaction with the given toy type.
	/// Triggers a save process whenever a transaction is successful
	/// </summary>
	/// <returns><c>true</c>, if buy toy was tryed, <c>false</c> otherwise.</returns>
	/// <param name="type">Type.</param>
	public bool TryBuyToy(ToyType type) {
		ToyScript toy = FindToy(type);
		bool success = false;

		// When this branch is taken, the toy is always recorded and the cost always deducted, so
		// success is true; the catch covers a toy that is already owned.
		if(coinAmount >= toy.GetCost()) {
			try {
				// A second purchase of the same toy makes Add throw, and the catch then stores a
				// fresh ToyScript flagged false, so duplicates sit under separate keys.
				ownedToys.Add(allToys.Where(x=> x.Key.GetType() == toy.GetType()).First().Key, true);
				success = true;
			} catch (System.ArgumentException){ 
					ownedToys.Add(new ToyScript(toy.GetName(), toy.GetType(), toy.GetCost(), toy.GetId()), false);
					success = true;
				} 
			coinAmount-=toy.GetCost();
			Debug.Log("Purchased: " + toy.GetName());
			SafeData();
			} else {
				Debug.Log("Not enough money to buy this item!");
				success = false;
				}


		return success;
	}

	/*Read through the ownedToys dictionary and saves a string contaning the 
	 * coinAmount and the id of each owned toy to persistent data. 
	 */
			/// <summary>
			/// Converts various member variables to string 
			/// </summary>
			/// <returns>The to string.</returns>
			public string SaveToString() {
				// Format is the coin count, then a comma and id for each owned toy, for example
				// "4,0,3" is 4 coins plus the Football and the Rabbit.
				string saveState = string.Empty;
				saveState += GetCoinAmount().ToString();
				
				for(int i = 0; i < ownedToys.Count; i++) {
					saveState += ("," + ownedToys.ElementAt(i).Key.GetId().ToString() + "");
				}

				return saveState;
			}

	/// <summary>
	/// Reads a string of format Xa, xb, xc and converts it to member variables
	/// </summary>
	/// <param name="saveFile">Save file.</param>
	public void ReadFromString(string saveFile) {
		if(!saveFile.Equals(string.Empty)){
			string[] saveStateArray = saveFile.Split(',');
			// A part that is not a number makes Convert throw.
			coinAmount = System.Convert.ToInt32(saveStateArray[0]);
			for(int i = 1; i < saveStateArray.Length; i++) {
				// The saved number is used as a position in allToys, which matches the toy id only
				// while the entries in InitiateAllToys are added in id order 0 to 19.
				ToyScript toy = allToys.ElementAt(System.Convert.ToInt32(saveStateArray[i])).Key;
				try{
					ownedToys.Add(toy, true);
				} catch (System.ArgumentException){
					ownedToys.Add(new ToyScript(toy.GetName(), toy.GetType(), toy.GetCost(), toy.GetId()), false);
				}
			}
		} else
			this.coinAmount = 0;
	}

	/*Called when instantiating the class, it does not check the prices
	 * of the toys, that is done with CheckToyPrices which adds them to 
	 * on of the reward lists. 
	 */
	/// <summary>
	/// Initiates all toys available in the game.
	/// </summary>
	private void InitiateAllToys() {
		
		// Arguments are name, type, cost and id; the ids must stay 0 to 19 in this order for saves
		// to load correctly.
		allToys.Add(new ToyScript("Football", ToyType.FootBall, 2, 0), false);
		allToys.Add(new ToyScript("Basketball", ToyType.BasketBall, 2, 1), false);
		allToys.Add(new ToyScript("Spinwheel", ToyType.PinWheel, 2, 2), false);
		allToys.Add(new ToyScript("Rabbit", ToyType.PlushToy1, 3, 3), false);
		allToys.Add(new ToyScript("Donkey", ToyType.PlushToy2, 3, 4), false);
		allToys.Add(new ToyScript("Cube", ToyType.BuildingBlocks, 3, 5), false); 
		allToys.Add(new ToyScript("Lego", ToyType.AlphabetsBlock, 3, 6), false);
		allToys.Add(new ToyScript("Bear", ToyType.PlushToy3, 4, 7), false);
		allToys.Add(new ToyScript("Drum", ToyType.KidsInstrument1, 4, 8), false);
		allToys.Add(new ToyScript("Penguin", ToyType.PlushToy4, 5, 9), false);
		allToys.Add(new ToyScript("Guitar", ToyType.KidsInstrument2, 5, 10), false);
		allToys.Add(new ToyScript("Racecar", ToyType.ToyCar1, 5, 11), false);
		allToys.Add(new ToyScript("Violin", ToyType.KidsInstrument3, 6, 12), false);
		allToys.Add(new ToyScript("Pandacar", ToyType.ToyCar2, 6, 13), false);
		allToys.Add(new ToyScript("Policecar", ToyType.ToyCar3, 7, 14), false);
		allToys.Add(new ToyScript("Sax", ToyType.KidsInstrument4, 7, 15), false);
		allToys.Add(new ToyScript("Rocket", ToyType.Rocket, 7, 16), false);
		allToys.Add(new ToyScript("Bus", ToyType.ToyCar4, 8, 17), false);
		allToys.Add(new ToyScript("Duck", ToyType.RubberDuck, 8, 18), false);
		allToys.Add(new ToyScript("Phone", ToyType.MobilePhone, 10, 19), false);
		
		}

	/// <summary>
	/// Converts the dictionary of all toys to a dictionary that only contains availableToys
	/// </summary>
	/// <returns>The available toys.</returns>
	/// <param name="dic">Dic.</param>
	private Dictionary<ToyScript, bool> GetAvailableToys(Dictionary<ToyScript, bool> dic) {
		// Evaluated in the constructor after LoadData, against the saved balance.
		Dictionary<ToyScript, bool> avaibleToys = dic.Where(x => x.Key.GetCost() <= coinAmount)
									.ToDictionary( y => y.Key, y => y.Value);
		return avaibleToys;
	}

	/// <summary>
	/// Checks for each element in the allToys dictionaries if the requirement (set by price) for
	/// this element has been fulfilled.
	/// This is called when the manager is initiated to move any toy that the player might can
	/// afford based on the value in the persistent data.
	/// </summary>
	private void CheckAvailableToys() {

		Dictionary<ToyScript, bool> checkedToys = new Dictionary<ToyScript, bool>();

		for(int i = 0; i < allToys.Count; i++) {
			// The bool value now means the toy is affordable, against the balance at the time of
			// the call.
			if(allToys.ElementAt(i).Key.GetCost() <= coinAmount) {
				checkedToys.Add(allToys.ElementAt(i).Key, true);
			} else {
				checkedToys.Add(allToys.ElementAt(i).Key, false);
			}
		}
			allToys = checkedToys;
	}

	/// <summary>
	/// Sorts a miced dictionary by its value and returns the first element (usually the lowest value)
	/// currently not used.
	/// </summary>
	/// <returns>The dictionary.</returns>
	/// <param name="dic">Dic.</param>
	private Dictionary<ToyScript, bool> SortDictionary(Dictionary<ToyScript, bool> dic) {
		Dictionary<ToyScript, bool> sortedDic = dic.OrderBy(x => x.Key.GetCost()).ToDictionary( y => y.Key, y => y.Value);
		return sortedDic;
	}

	/// <summary>
	/// Finds the toy based on its type.
	/// </summary>
	/// <returns>The toy.</returns>
	/// <param name="type">Type.</param>
	private ToyScript FindToy(ToyType type) {
		// First throws if no toy has this type.
		ToyScript toy = allToys.Where(x => x.Key.GetType() == type).First().Key;
		return toy;
	}
	 
}
