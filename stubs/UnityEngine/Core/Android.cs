// Stand-in for the engine's Android Java bridge: no Java here; every call goes to Host-settable AndroidJavaObject.Handler
// (target, member name, arguments) -> answer. Without an answer a call gives 0 or a new plain object.
using System;

namespace UnityEngine {
	public class AndroidJavaObject {
		public static Func<AndroidJavaObject, string, object[], object> Handler;
		public readonly string className;
		public readonly object[] args;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; this.args = args; }

		T Ask<T>(string member, object[] a) {
			object r = Handler == null ? null : Handler(this, member, a);
			if (r is T t) return t;
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + member);
			return default(T);
		}
		public void Call(string methodName, params object[] args) { Ask<object>(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Ask<T>(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Ask<T>(methodName, args); }
		public T GetStatic<T>(string fieldName) { return Ask<T>(fieldName, new object[0]); }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {}
	}
}
