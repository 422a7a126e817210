/*
 * Exposes one public Texture2D field, mainTex, and has no behaviour.
 */
using UnityEngine;
public class SinkDirt : MonoBehaviour {
	public Texture2D mainTex;
}
