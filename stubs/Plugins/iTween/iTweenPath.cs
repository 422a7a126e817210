// Stand-in for iTween's path component: a named list of world-space nodes; GetPath looks the name
// up (case-insensitively) among the active paths of the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	public static Vector3[] GetPath(string requestedName)
	{
		foreach (iTweenPath path in FindObjectsOfType<iTweenPath>()) {
			if (string.Equals(path.pathName, requestedName, StringComparison.OrdinalIgnoreCase)) {
				return path.nodes.ToArray();
			}
		}
		Debug.Log("iTweenPath: no path named " + requestedName);
		return null;
	}
}
