/*
 * Empty marker component; the cloth's forward raycasts look for it to detect the bucket.
 */
using UnityEngine;

public class CleanWindowBucketScript : MonoBehaviour {
}
