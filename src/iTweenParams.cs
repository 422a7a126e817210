using UnityEngine;
using System.Collections;

/// <summary>
/// Typed arguments for an iTween call. ToHash gives the Hashtable that iTween reads, holding only
/// the values that were set, so iTween's own defaults apply to the rest. The vectors are plain
/// fields, so callers can change one component after setting them; until set they hold NaN,
/// but position starts at zero: a move given none goes to the origin (the parent's with isLocal),
/// as FeedRabbitsChangeStuff's move into a slot expects.
/// </summary>
public class iTweenParams
{
	private static readonly Vector3 unset = new Vector3(float.NaN, float.NaN, float.NaN);

	public string name;
	public Vector3 position = Vector3.zero;
	public Vector3 rotation = unset;
	public Vector3 scale = unset;
	public Vector3 amount = unset;
	public float? time;
	public float? speed;
	public float? delay;
	public iTween.EaseType? easeType;
	public bool? isLocal;
	public object from;
	public object to;
	public string onComplete;
	public object onCompleteParams;
	public GameObject onCompleteTarget;
	public string onUpdate;
	public object onUpdateParams;
	public GameObject onUpdateTarget;

	public Hashtable ToHash()
	{
		Hashtable hash = new Hashtable();
		Add(hash, "name", name);
		Add(hash, "position", position);
		Add(hash, "rotation", rotation);
		Add(hash, "scale", scale);
		Add(hash, "amount", amount);
		Add(hash, "time", time);
		Add(hash, "speed", speed);
		Add(hash, "delay", delay);
		Add(hash, "easetype", easeType);
		Add(hash, "islocal", isLocal);
		Add(hash, "from", from);
		Add(hash, "to", to);
		Add(hash, "oncomplete", onComplete);
		Add(hash, "oncompleteparams", onCompleteParams);
		Add(hash, "oncompletetarget", onCompleteTarget);
		Add(hash, "onupdate", onUpdate);
		Add(hash, "onupdateparams", onUpdateParams);
		Add(hash, "onupdatetarget", onUpdateTarget);
		return hash;
	}

	private static void Add(Hashtable hash, string key, object value)
	{
		if (value != null && !(value is Vector3 && float.IsNaN(((Vector3)value).x)))
		{
			hash.Add(key, value);
		}
	}
}
