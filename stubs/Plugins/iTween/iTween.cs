// Stand-in for the iTween plugin: each running tween is an iTween component on the tweened object,
// advanced in Update by Time.deltaTime. Hashtable keys are read case-insensitively: position, path,
// rotation, scale, amount, color, alpha, from, to, time (default 1 s), speed (overrides time for
// moves and rotations), delay, easetype (default easeOutExpo), islocal, oncomplete /
// onupdate (+ "target", default the tweened object, + "params"), sent by SendMessage. A ValueTo's
// onupdate gets the current value. Time 0 completes at its first Update, the next frame. A new tween
// of the same type (move, rotate, scale, color; punch and shake per method) on an object replaces
// the running one, except that one identical to a running tween (same method and arguments) is dropped
// and the running one goes on; value tweens run side by side. Punch and shake end where they started.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// This enum holds fewer curves than iTween's. A name it lacks, such as "easeInQuart", makes
	/// Enum.Parse in Launch throw an ArgumentException in this stub, while iTween accepts it.
	/// </summary>
	public enum EaseType
	{
		linear, spring, easeInQuad, easeOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInSine, easeOutSine, easeInOutSine, easeOutExpo, easeInBack, easeOutBack, easeInOutBack,
		easeInBounce, easeOutBounce, easeOutElastic
	}

	private string type, method;
	private Dictionary<string, object> args;
	private float time, delay, elapsed;
	private EaseType easeType;
	private bool started, paused, done;
	private Action<float> apply;   // takes the eased progress (0 at the start, 1 at the end)
	private object value;          // a ValueTo's current value

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", "to", args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveBy(GameObject target, Vector3 amount, float time) { Launch(target, "move", "by", Hash("amount", amount, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", "to", args); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
	/// <summary>Amount in whole turns (1 = 360 degrees), about the object's own axes.</summary>
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, "rotate", "by", args); }
	public static void RotateBy(GameObject target, Vector3 amount, float time) { RotateBy(target, Hash("amount", amount, "time", time)); }
	/// <summary>Amount in degrees, about the object's own axes.</summary>
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, "rotate", "add", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", "to", args); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, "scale", "from", args); }
	/// <summary>Colour tweens change the material colour of every renderer (with a material) on the object and below it.</summary>
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "color", "to", args); }
	public static void ColorTo(GameObject target, Color color, float time) { ColorTo(target, Hash("color", color, "time", time)); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "color", "fade", args); }
	public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", "to", args); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, "punch", "scale", args); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { PunchScale(target, Hash("amount", amount, "time", time)); }
	public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, "punch", "rotation", args); }
	public static void PunchRotation(GameObject target, Vector3 amount, float time) { PunchRotation(target, Hash("amount", amount, "time", time)); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "shake", "position", args); }
	public static void ShakeRotation(GameObject target, Vector3 amount, float time) { Launch(target, "shake", "rotation", Hash("amount", amount, "time", time)); }

	/// <summary>Stops every tween of the scene, without oncomplete.</summary>
	public static void Stop()
	{
		foreach (iTween tween in FindObjectsOfType<iTween>()) {
			tween.Kill();
		}
	}

	public static void Stop(GameObject target) { ForEach(target, null, t => t.Kill()); }
	/// <summary>Stops the tweens whose type+method starts with the given text, e.g. "move", "MoveTo", "PunchScale".</summary>
	public static void Stop(GameObject target, string type) { ForEach(target, type, t => t.Kill()); }
	public static void Pause(GameObject target, string type) { ForEach(target, type, t => t.paused = true); }
	public static void Resume(GameObject target, string type) { ForEach(target, type, t => t.paused = false); }

	private static void ForEach(GameObject target, string type, Action<iTween> action)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) {
			if (!tween.done && (type == null || (tween.type + tween.method).StartsWith(type, StringComparison.OrdinalIgnoreCase))) {
				action(tween);
			}
		}
	}

	private static void Launch(GameObject target, string type, string method, Hashtable hash)
	{
		if (type != "value") {
			foreach (iTween running in target.GetComponents<iTween>()) {
				if (!running.done && running.type == type && (type != "punch" && type != "shake" || running.method == method)) {
					if (running.started && running.method == method && SameArgs(running.args, hash)) {
						return;
					}
					running.Kill();
				}
			}
		}
		// Any key not read below is stored but has no effect in this stub. iTween acts on keys
		// such as looptype, ignoretimescale and orienttopath. Here every tween plays once, on
		// scaled Time.deltaTime.
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.method = method;
		tween.args = new Dictionary<string, object>();
		foreach (DictionaryEntry entry in hash) {
			tween.args[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
		}
		tween.time = tween.Float("time", 1f);
		tween.delay = tween.Float("delay", 0f);
		object ease = tween.Arg("easetype");
		tween.easeType = ease is EaseType ? (EaseType)ease
			: ease != null ? (EaseType)Enum.Parse(typeof(EaseType), ease.ToString(), true) : EaseType.easeOutExpo;
		if (tween.delay <= 0f) {
			tween.Begin();
		}
	}

	private void Update()
	{
		if (done || paused) {
			return;
		}
		elapsed += Time.deltaTime;
		if (!started) {
			if (elapsed < delay) {
				return;
			}
			elapsed -= delay;
			Begin();
		}
		bool end = elapsed >= time;
		apply(end ? 1f : type == "punch" || type == "shake" ? elapsed / time : Ease(easeType, elapsed / time));
		Call("onupdate", type == "value" ? value : Arg("onupdateparams"));
		if (end) {
			Kill();
			Call("oncomplete", Arg("oncompleteparams"));
		}
	}

	private void Kill()
	{
		done = true;
		Destroy(this);
	}

	private void Call(string key, object parameter)
	{
		string message = Arg(key) as string;
		GameObject receiver = Arg(key + "target") as GameObject ?? gameObject;
		if (!string.IsNullOrEmpty(message) && receiver != null) {
			receiver.SendMessage(message, parameter, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Captures the start values and sets up apply (also works out the time from speed).</summary>
	private void Begin()
	{
		started = true;
		Transform tr = transform;
		bool local = Arg("islocal") != null && Convert.ToBoolean(Arg("islocal"));
		Action<Vector3> setPosition = v => { if (local) tr.localPosition = v; else tr.position = v; };
		Action<Vector3> setEuler = v => { if (local) tr.localEulerAngles = v; else tr.eulerAngles = v; };
		switch (type + method) {
		case "moveto":
		case "moveby": {
			Vector3 start = local ? tr.localPosition : tr.position;
			// In this stub, only a Vector3[] path is taken. iTween also accepts a Transform[]
			// path, but here that gives null. The move then goes to "position", or stays where it
			// is when "position" is absent.
			Vector3[] nodes = Arg("path") as Vector3[];
			Vector3[] points;
			if (nodes != null && nodes.Length > 0) {
				points = new Vector3[nodes.Length + 1];
				points[0] = start;
				nodes.CopyTo(points, 1);
			} else {
				points = new[] { start, method == "by" ? start + tr.rotation * Vec("amount", Vector3.zero) : Vec("position", start) };
			}
			float length = 0f;
			for (int i = 0; i + 1 < points.Length; i++) {
				length += Vector3.Distance(points[i], points[i + 1]);
			}
			UseSpeed(length);
			apply = f => setPosition(f == 1f ? points[points.Length - 1] : PointOnPath(points, f));
			break;
		}
		case "rotateto": {
			Vector3 start = local ? tr.localEulerAngles : tr.eulerAngles;
			Vector3 end = Vec("rotation", start);
			Vector3 delta = new Vector3(Turn(end.x - start.x), Turn(end.y - start.y), Turn(end.z - start.z));
			UseSpeed(delta.magnitude);
			apply = f => setEuler(f == 1f ? end : start + delta * f);
			break;
		}
		case "rotateby":
		case "rotateadd": {
			Quaternion start = tr.localRotation;
			Vector3 amount = Vec("amount", Vector3.zero) * (method == "by" ? 360f : 1f);
			UseSpeed(amount.magnitude);
			apply = f => tr.localRotation = start * Quaternion.Euler(amount * f);
			break;
		}
		case "scaleto":
		case "scalefrom": {
			Vector3 start = tr.localScale, end = Vec("scale", start);
			if (method == "from") {
				Vector3 swap = start; start = end; end = swap;
				tr.localScale = start;
			}
			apply = f => tr.localScale = f == 1f ? end : start + (end - start) * f;
			break;
		}
		case "colorto":
		case "colorfade": {
			// Renderers below the object are always tinted in this stub, since the
			// "includechildren" key is ignored. iTween honours includechildren set to false and
			// leaves the children alone.
			Renderer[] renderers = Array.FindAll(GetComponentsInChildren<Renderer>(), r => r.sharedMaterial != null);
			Color[] starts = new Color[renderers.Length], ends = new Color[renderers.Length];
			for (int i = 0; i < renderers.Length; i++) {
				starts[i] = ends[i] = renderers[i].material.color;
				if (method == "to") {
					ends[i] = (Color)Arg("color");
				} else {
					ends[i].a = Float("alpha", 0f);
				}
			}
			apply = f => {
				for (int i = 0; i < renderers.Length; i++) {
					renderers[i].material.color = LerpColor(starts[i], ends[i], f);
				}
			};
			break;
		}
		case "valueto": {
			object from = Arg("from"), to = Arg("to");
			if (from is Color || to is Color) {
				Color a = (Color)from, b = (Color)to;
				apply = f => value = LerpColor(a, b, f);
			} else if (from is Vector3 || to is Vector3) {
				Vector3 a = (Vector3)from, b = (Vector3)to;
				apply = f => value = f == 1f ? b : a + (b - a) * f;
			} else {
				// In this stub, a ValueTo between Vector2 or Rect values falls through to here.
				// Convert.ToSingle then throws an InvalidCastException, while iTween tweens those
				// types.
				float a = Convert.ToSingle(from), b = Convert.ToSingle(to);
				apply = f => value = f == 1f ? b : a + (b - a) * f;
			}
			break;
		}
		case "punchscale": {
			Vector3 start = tr.localScale, amount = Vec("amount", Vector3.zero);
			apply = t => tr.localScale = start + amount * Punch(t);
			break;
		}
		case "punchrotation": {
			Quaternion start = tr.localRotation;
			Vector3 amount = Vec("amount", Vector3.zero);
			apply = t => tr.localRotation = start * Quaternion.Euler(amount * Punch(t));
			break;
		}
		case "shakeposition": {
			Vector3 start = local ? tr.localPosition : tr.position, amount = Vec("amount", Vector3.zero);
			apply = t => setPosition(t >= 1f ? start : start + Vector3.Scale(amount, RandomSigned()) * (1f - t));
			break;
		}
		case "shakerotation": {
			Quaternion start = tr.localRotation;
			Vector3 amount = Vec("amount", Vector3.zero);
			apply = t => tr.localRotation = t >= 1f ? start : start * Quaternion.Euler(Vector3.Scale(amount, RandomSigned()) * (1f - t));
			break;
		}
		}
	}

	private static bool SameArgs(Dictionary<string, object> args, Hashtable hash)
	{
		if (args.Count != hash.Count) {
			return false;
		}
		foreach (DictionaryEntry entry in hash) {
			object v;
			if (!args.TryGetValue(entry.Key.ToString().ToLowerInvariant(), out v) || !Equals(v, entry.Value)) {
				return false;
			}
		}
		return true;
	}

	private object Arg(string key)
	{
		object v;
		return args.TryGetValue(key, out v) ? v : null;
	}

	private float Float(string key, float fallback)
	{
		object v = Arg(key);
		return v != null ? Convert.ToSingle(v) : fallback;
	}

	private Vector3 Vec(string key, Vector3 fallback)
	{
		object v = Arg(key);
		return v is Transform ? ((Transform)v).position : v is Vector3 ? (Vector3)v : fallback;
	}

	private void UseSpeed(float distance)
	{
		if (Arg("speed") != null) {
			float speed = Float("speed", 1f);
			time = speed > 0f ? distance / speed : 0f;
		}
	}

	private static Color LerpColor(Color a, Color b, float f)
	{
		return f == 1f ? b : new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
	}

	/// <summary>An angle difference brought into -180..180 (the short way round).</summary>
	private static float Turn(float degrees)
	{
		degrees %= 360f;
		return degrees > 180f ? degrees - 360f : degrees < -180f ? degrees + 360f : degrees;
	}

	private static Vector3 RandomSigned()
	{
		return new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
	}

	/// <summary>A kick to the full amount that swings back and dies out to 0 at t = 1.</summary>
	private static float Punch(float t)
	{
		return t >= 1f ? 0f : MathF.Sin(t * MathF.PI * 6f) * (1f - t) * (1f - t);
	}

	/// <summary>Straight line between two points; a Catmull-Rom curve through more.</summary>
	private static Vector3 PointOnPath(Vector3[] p, float f)
	{
		if (p.Length == 2) {
			return p[0] + (p[1] - p[0]) * f;
		}
		float x = f * (p.Length - 1);
		int i = Math.Clamp((int)MathF.Floor(x), 0, p.Length - 2);
		float u = x - i;
		Vector3 p0 = p[Math.Max(i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min(i + 2, p.Length - 1)];
		return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
	}

	/// <summary>Progress 0..1 along the named curve (Back and Elastic overshoot).</summary>
	private static float Ease(EaseType ease, float t)
	{
		const float back = 1.70158f;
		switch (ease) {
		case EaseType.spring: return 1f - (1f - t) * (1f - t) * MathF.Cos(3f * MathF.PI * t);
		case EaseType.easeInQuad: return t * t;
		case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
		case EaseType.easeInCubic: return t * t * t;
		case EaseType.easeOutCubic: return 1f - MathF.Pow(1f - t, 3f);
		case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - MathF.Pow(2f - 2f * t, 3f) / 2f;
		case EaseType.easeInSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
		case EaseType.easeOutSine: return MathF.Sin(t * MathF.PI / 2f);
		case EaseType.easeInOutSine: return (1f - MathF.Cos(t * MathF.PI)) / 2f;
		case EaseType.easeOutExpo: return 1f - MathF.Pow(2f, -10f * t);
		case EaseType.easeInBack: return t * t * ((back + 1f) * t - back);
		case EaseType.easeOutBack: return 1f - Ease(EaseType.easeInBack, 1f - t);
		case EaseType.easeInOutBack: return t < 0.5f ? Ease(EaseType.easeInBack, 2f * t) / 2f : 0.5f + Ease(EaseType.easeOutBack, 2f * t - 1f) / 2f;
		case EaseType.easeInBounce: return 1f - Ease(EaseType.easeOutBounce, 1f - t);
		case EaseType.easeOutBounce:
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
		case EaseType.easeOutElastic: return 1f - MathF.Pow(2f, -10f * t) * MathF.Cos(t * MathF.PI * 6f);
		default: return t;
		}
	}
}
