using UnityEngine;

public class Mathf2
{
	/// <summary>
	/// Unlike the integer Random.Range, the result can also be max.
	/// </summary>
	public static int BetterRandomInt(int min, int max)
	{
		return Random.Range(min, max + 1);
	}
}
