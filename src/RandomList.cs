using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Draws random items from a list without repeating one until all have been drawn; then it starts
/// over with the whole list.
/// </summary>
public class RandomList<T>
{
	private List<T> source;
	private List<T> remaining = new List<T>();

	public RandomList(List<T> source)
	{
		this.source = source;
	}

	public T GetAny()
	{
		if (remaining.Count == 0)
		{
			remaining.AddRange(source);
		}
		int index = Random.Range(0, remaining.Count);
		T item = remaining[index];
		remaining.RemoveAt(index);
		return item;
	}

	public List<T> GetSource()
	{
		return source;
	}
}
