// Stand-in for UnityEngine.AndroidJavaClass / AndroidJavaObject, the bridge to the Android device:
// every call is recorded in AndroidJavaObject.Calls and does nothing. Calls that return a Java
// object return a new recording stand-in, other results are default values.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		// Each call as "<object>.<member>(<args>)", where <object> names how the object was reached,
		// e.g. "com.unity3d.player.UnityPlayer.currentActivity.getSystemService(vibrator).vibrate(300)".
		public static readonly List<string> Calls = new List<string>();

		internal readonly string path;

		internal AndroidJavaObject(string path)
		{
			this.path = path;
		}

		public void Call(string methodName, params object[] args)
		{
			Record(methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return Result<ReturnType>(Record(methodName, args));
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return Result<FieldType>(Record(fieldName, null));
		}

		string Record(string member, object[] args)
		{
			string call = path + "." + member + (args == null ? "" : "(" + string.Join(", ", args) + ")");
			Calls.Add(call);
			return call;
		}

		static T Result<T>(string call)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(call);
			return default;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
			Calls.Add("new " + className);
		}
	}
}
