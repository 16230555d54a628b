// Stand-in for the Unity engine (UnityEngine): the Android Java bridge of the device. Nothing
// runs on Java's side; every call (class, method, arguments) is recorded in Host.DeviceCalls.
// A call that returns a Java object gives a new AndroidJavaObject naming that result; one that
// returns a value gives the type's default.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		private readonly string m_Name;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_Name = className;
			Host.RecordDevice("new " + className + Arguments(args));
		}

		internal AndroidJavaObject(string name, bool record)
		{
			m_Name = name;
		}

		internal static string Arguments(object[] args)
		{
			return "(" + string.Join(", ", (args ?? new object[0]).Select(a => a is AndroidJavaObject j ? j.m_Name : a is string s ? "\"" + s + "\"" : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture) ?? "null")) + ")";
		}

		private T Result<T>(string call)
		{
			Host.RecordDevice(call);
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(call, false);
			return default(T);
		}

		public void Call(string methodName, params object[] args) { Host.RecordDevice(m_Name + "." + methodName + Arguments(args)); }
		public T Call<T>(string methodName, params object[] args) { return Result<T>(m_Name + "." + methodName + Arguments(args)); }
		public void CallStatic(string methodName, params object[] args) { Host.RecordDevice(m_Name + "." + methodName + Arguments(args)); }
		public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(m_Name + "." + methodName + Arguments(args)); }
		public T Get<T>(string fieldName) { return Result<T>(m_Name + "." + fieldName); }
		public T GetStatic<T>(string fieldName) { return Result<T>(m_Name + "." + fieldName); }

		public void Dispose() { }

		public override string ToString() { return m_Name; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, false) { }
	}
}
