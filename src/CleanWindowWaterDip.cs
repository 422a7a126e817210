using UnityEngine;

/// <summary>
/// Marker type; a cloth ray hitting it counts as the water dip.
/// </summary>
public class CleanWindowWaterDip : MonoBehaviour {
}
