// Stand-in for Unity's Android bridge, and so for the device and its plugins (ads, leaderboard,
// LINE, Twitter, app launcher). Nothing reaches Java: each new, Call, CallStatic and GetStatic
// prints "[android] class.method(args)". A typed call gives a new stand-in object when it asks
// for an AndroidJavaObject, and false, 0 or null otherwise. A runnable handed to a call runs at
// once, as runOnUiThread would run it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		internal string className;

		internal AndroidJavaObject()
		{
		}

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Print("new " + className, args);
		}

		public void Call(string methodName, params object[] args)
		{
			Print(className + "." + methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Print(className + "." + methodName, args);
			return Result<T>(className + "." + methodName);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Call(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Call<T>(methodName, args);
		}

		public T GetStatic<T>(string fieldName)
		{
			Print(className + "." + fieldName, null);
			return Result<T>(className + "." + fieldName);
		}

		public void Dispose()
		{
		}

		private static T Result<T>(string name)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject { className = name };
			}
			return default(T);
		}

		private static void Print(string call, object[] args)
		{
			List<string> texts = new List<string>();
			List<AndroidJavaRunnable> runnables = new List<AndroidJavaRunnable>();
			foreach (object arg in args ?? new object[0])
			{
				if (arg is AndroidJavaRunnable)
				{
					runnables.Add((AndroidJavaRunnable)arg);
					texts.Add("runnable");
				}
				else if (arg is AndroidJavaObject)
				{
					texts.Add(((AndroidJavaObject)arg).className);
				}
				else
				{
					texts.Add(arg == null ? "null" : arg.ToString());
				}
			}
			Console.WriteLine("[android] " + call + (args == null ? "" : "(" + string.Join(", ", texts) + ")"));
			foreach (AndroidJavaRunnable runnable in runnables)
			{
				runnable();
			}
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			this.className = className;
		}
	}
}
