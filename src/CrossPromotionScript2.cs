using UnityEngine;

/// <summary>
/// The maker's cross-promotion script; the game sets its id, which the minigame tracker reports.
/// </summary>
public class CrossPromotionScript2 : MonoBehaviour
{
	public static int gameId;
}
