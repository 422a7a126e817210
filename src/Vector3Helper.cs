/*
 * Static helpers that build a new Vector3 with the named components replaced and the others
 * copied; Vector3 is a struct, so the caller's vector stays unchanged.
 */
using UnityEngine;

/// <summary>
/// Copies of a vector with some of its components replaced.
/// </summary>
public class Vector3Helper
{
	/// <summary>
	/// Example: ModifyX((1, 2, 3), 5) gives (5, 2, 3).
	/// </summary>
	public static Vector3 ModifyX(Vector3 vector, float x)
	{
		return new Vector3(x, vector.y, vector.z);
	}

	public static Vector3 ModifyY(Vector3 vector, float y)
	{
		return new Vector3(vector.x, y, vector.z);
	}

	public static Vector3 ModifyZ(Vector3 vector, float z)
	{
		return new Vector3(vector.x, vector.y, z);
	}

	public static Vector3 ModifyXY(Vector3 vector, float x, float y)
	{
		return new Vector3(x, y, vector.z);
	}

	public static Vector3 ModifyYZ(Vector3 vector, float y, float z)
	{
		return new Vector3(vector.x, y, z);
	}
}
