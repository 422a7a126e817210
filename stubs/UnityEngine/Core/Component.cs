// Stand-in for the engine's Component, Behaviour and MonoBehaviour: shortcuts, enable state, Invoke, StartCoroutine, StopAllCoroutines.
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

		// per frame, after Update and coroutines, before LateUpdate, while active (and enabled)
		protected internal virtual void EngineUpdate(float dt) {}
		// each time the component becomes active and enabled (first time right after Awake)
		protected internal virtual void EngineEnable() {}

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Camera camera { get { return gameObject.camera; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component {
		bool m_enabled = true;
		public bool enabled {
			get { return m_enabled; }
			set { if (m_enabled == value) return; m_enabled = value; Host.Refresh(this); }
		}
	}

	public class MonoBehaviour : Behaviour {
		class PendingInvoke { public MonoBehaviour owner; public string method; public double due; }
		static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();

		public void Invoke(string methodName, float time) {
			invokes.Add(new PendingInvoke { owner = this, method = methodName, due = Time.now + time });
		}
		public void CancelInvoke() { invokes.RemoveAll(i => i.owner == (object)this); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }
		public bool IsInvoking(string methodName) { return invokes.Any(i => i.owner == (object)this && i.method == methodName); }

		internal static void ClearInvokes() { invokes.Clear(); }
		internal static void RunInvokes() {
			foreach (PendingInvoke i in invokes.OrderBy(x => x.due).ToArray()) {
				if (!invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.due > Time.now + 1e-5) continue;
				invokes.Remove(i);
				if (!Messages.CallLifecycle(i.owner, i.method))
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		/// <summary>
		/// Only StartCoroutine(IEnumerator) and StopAllCoroutines exist here. Unity also starts and
		/// stops coroutines by name or handle.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine); }
		public void StopAllCoroutines() { Coroutine.StopAll(this); }
	}
}
