/*
 * Per-slot data for a reward page: its id, its owning page, and whether the slot is free.
 */
using UnityEngine;

public class RewardToyPoint : MonoBehaviour {

	public bool isFree = true;
	public int id;

	public RewardPage parentPage;

}
