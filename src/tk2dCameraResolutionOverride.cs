/*
 * Serializable width, height and scale entry. Match is true only when both the width and the
 * height are equal.
 */
using System;
using UnityEngine;

[Serializable]
public class tk2dCameraResolutionOverride
{
	public int width;
	public int height;
	public float scale;

	public bool Match(int pixelWidth, int pixelHeight)
	{
		return pixelWidth == width && pixelHeight == height;
	}
}
