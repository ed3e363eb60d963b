// Stand-in for Unity's AndroidJavaObject (each call is recorded in Engine.AndroidCalls).
namespace UnityEngine
{
	/// <summary>
	/// Records every constructor and method call in Engine.AndroidCalls instead of calling Java,
	/// and answers Call&lt;T&gt; from Engine.AndroidReturns, giving default when no matching value
	/// is set.
	/// </summary>
	public class AndroidJavaObject
	{
		private readonly string _className;
		private readonly object[] _args;

		public AndroidJavaObject(string className, params object[] args)
		{
			_className = className;
			_args = args ?? new object[0];
			Record("<init>", _args);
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
	}
}
