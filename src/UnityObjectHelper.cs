using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Typed forms of the engine's object search; only active objects are found.
/// </summary>
public class UnityObjectHelper
{
	/// <summary>
	/// Gives null when there is no such object.
	/// </summary>
	public static T FindObjectByType<T>() where T : Object
	{
		return Object.FindObjectOfType(typeof(T)) as T;
	}

	public static T[] FindObjectsByType<T>() where T : Object
	{
		Object[] objects = Object.FindObjectsOfType(typeof(T));
		T[] typedObjects = new T[objects.Length];
		for (int i = 0; i < objects.Length; i++)
		{
			typedObjects[i] = (T)objects[i];
		}
		return typedObjects;
	}

	public static List<T> FindObjectsByTypeAsList<T>() where T : Object
	{
		return new List<T>(FindObjectsByType<T>());
	}
}
