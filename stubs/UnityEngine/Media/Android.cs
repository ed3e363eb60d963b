// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass (each call is recorded in Engine.AndroidCalls).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		private readonly string _className;
		private readonly object[] _args;

		public AndroidJavaObject(string className, params object[] args) : this(className, args, true) { }

		internal AndroidJavaObject(string className, object[] args, bool construct)
		{
			_className = className;
			_args = args ?? new object[0];
			if (construct) Record("<init>", _args);
		}

		private object Record(string method, object[] args)
		{
			Engine.JavaCall c = new Engine.JavaCall();
			c.ClassName = _className;
			c.Method = method;
			c.Args = args ?? new object[0];
			Engine.AndroidCalls.Add(c);
			// the ad plug-in holds an interstitial from loadInterstitial until showInterstitial
			if (method == "loadInterstitial") Engine.AndroidReturns["isInterstitialLoaded"] = true;
			if (method == "showInterstitial") Engine.AndroidReturns.Remove("isInterstitialLoaded");
			object r;
			Engine.AndroidReturns.TryGetValue(method, out r);
			return r;
		}

		private static T As<T>(object r)
		{
			return r is T ? (T)r : default(T);
		}

		public void Call(string methodName, params object[] args) { Record(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return As<T>(Record(methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return As<T>(Record(methodName, args)); }
		public T Get<T>(string fieldName) { return As<T>(Record(fieldName, null)); }

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, null, false) { }
	}
}
