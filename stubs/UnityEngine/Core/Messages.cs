// Stand-in for the engine's script messaging: methods found by name (private too), overload choice, SendMessageOptions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	internal static class Messages {
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// The script's methods of that name, most derived first (the engine's own classes are not searched).
		static MethodInfo[] Methods(Type t, string name) {
			MethodInfo[] r;
			if (cache.TryGetValue((t, name), out r)) return r;
			var list = new List<MethodInfo>();
			for (Type x = t; x != null && x != typeof(MonoBehaviour) && x != typeof(object); x = x.BaseType)
				list.AddRange(x.GetMethods(Flags).Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1));
			return cache[(t, name)] = list.ToArray();
		}

		static bool Takes(Type p, object v) {
			return v == null ? !p.IsValueType || Nullable.GetUnderlyingType(p) != null : p.IsInstanceOfType(v);
		}

		// Only a parameterless method when paramless (life-cycle messages, Invoke).
		static MethodInfo Pick(Type t, string name, object value, bool paramless) {
			MethodInfo zero = null, one = null;
			foreach (MethodInfo m in Methods(t, name)) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (zero == null) zero = m; }
				else if (!paramless && one == null && Takes(ps[0].ParameterType, value)) one = m;
			}
			return value == null ? zero ?? one : one ?? zero;
		}

		// Calls the method; false when there is none.
		internal static bool Call(MonoBehaviour mb, string name, object value, bool paramless) {
			MethodInfo m = Pick(mb.GetType(), name, value, paramless);
			if (m == null) return false;
			try {
				// A message method that returns IEnumerator, such as a coroutine Start, is only
				// invoked here, so its body never runs; Unity starts it as a coroutine.
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static bool CallLifecycle(Component c, string name) {
			return !(c is MonoBehaviour mb) || Call(mb, name, null, true);
		}

		internal static void Deliver(GameObject g, string name, object value, SendMessageOptions options) {
			if (g.destroyed || !g.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed && Call(mb, name, value, false)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
