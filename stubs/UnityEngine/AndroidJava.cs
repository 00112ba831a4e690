// Stand-in for UnityEngine's bridge to Android Java (AndroidJavaClass / AndroidJavaObject), through
// which the game reaches its native plug-ins (ads, game services, analytics, notifications).
// There is no Java here: each call is logged and answers its type's default; a call that asks for
// a Java object gets a new stand-in object, so the chain of calls goes on.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		private T Answer<T>(string method, object[] args)
		{
			Debug.Log("[java] " + className + "." + method + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject j ? j.className : a)) + ")");
			return GetStatic<T>(method);
		}

		public void Call(string methodName, params object[] args) => Answer<object>(methodName, args);
		public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
		public void CallStatic(string methodName, params object[] args) => Answer<object>(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
		public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default(T);
		public T Get<T>(string fieldName) => GetStatic<T>(fieldName);
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
