// Stand-in for the engine's Component, Behaviour and MonoBehaviour: shortcuts, enable state, Invoke, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Component : Object {
		internal bool awoken, started, live;   // Awake sent; Start sent; enabled and active (OnEnable sent)
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag(string t) { return gameObject.tag == t; }

		// per frame, after Update and coroutines, before LateUpdate, while active (and enabled)
		protected internal virtual void EngineUpdate(float dt) {}
		// each time the component becomes active and enabled (first time right after Awake)
		protected internal virtual void EngineAwake() {}

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Camera camera { get { return gameObject.camera; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
		public Light light { get { return gameObject.light; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return gameObject.GetComponents(type); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return gameObject.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.BroadcastMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessageUpwards(methodName, value, options); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { gameObject.SendMessageUpwards(methodName, null, options); }
	}

	public class Behaviour : Component {
		bool m_enabled = true;
		public bool enabled {
			get { return m_enabled; }
			set { if (m_enabled == value) return; m_enabled = value; Host.Refresh(this); }
		}
	}

	public class MonoBehaviour : Behaviour {
		class PendingInvoke { public MonoBehaviour owner; public string method; public double due; public float rate; }
		static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();

		public bool useGUILayout = true;
		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			invokes.Add(new PendingInvoke { owner = this, method = methodName, due = Time.now + time, rate = repeatRate });
		}
		public void CancelInvoke() { invokes.RemoveAll(i => i.owner == (object)this); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }
		public bool IsInvoking() { return invokes.Any(i => i.owner == (object)this); }
		public bool IsInvoking(string methodName) { return invokes.Any(i => i.owner == (object)this && i.method == methodName); }

		internal static void ClearInvokes() { invokes.Clear(); }
		internal static void RunInvokes() {
			foreach (PendingInvoke i in invokes.OrderBy(x => x.due).ToArray()) {
				if (!invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.due > Time.now + 1e-5) continue;
				if (i.rate < 0) invokes.Remove(i); else i.due += Math.Max(i.rate, 1e-6f);
				if (!Messages.CallLifecycle(i.owner, i.method))
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null) {
			var e = Messages.Call(this, methodName, value, false, false) as IEnumerator;
			return e == null ? null : Coroutine.Start(this, e, methodName);
		}
		public void StopCoroutine(string methodName) { Coroutine.Stop(c => c.owner == (object)this && c.method == methodName); }
		public void StopCoroutine(IEnumerator routine) { Coroutine.Stop(c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { Coroutine.Stop(c => c == (object)routine); }
		public void StopAllCoroutines() { Coroutine.Stop(c => c.owner == (object)this); }
	}
}
