using UnityEngine;

/// <summary>
/// Keeps spawnAmount random clothes and destroys the rest. This assumes the scene holds exactly
/// clothesAmount of them.
/// </summary>
public class FindClothesManager : MonoBehaviour {
	public static int clothesAmount = 10;
	int spawnAmount = 5;
	RandomList<FindClothesScript> clothes;
	// Use this for initialization
	void Start () {
		clothes = new RandomList<FindClothesScript>(UnityObjectHelper.FindObjectsByTypeAsList<FindClothesScript>());
		SelectRandom();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void SelectRandom() {
		for (int i = 0; i < clothesAmount - spawnAmount; i++) {
			Destroy(clothes.GetAny().gameObject);
		}
	}
}
