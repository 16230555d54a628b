// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent and UnityAction. Listeners added
// at run time are called in order; like Unity, they are not copied by Instantiate. Persistent
// listeners (what the inspector sets, here Host.AddPersistentListener) are serialized: they are
// called first, and Instantiate points them at the copy of their target.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	/// <summary>A listener set in the inspector: a method of an object, with a fixed argument or the event's own.</summary>
	[Serializable]
	internal sealed class PersistentCall
	{
		[SerializeField] internal Object m_Target;
		[SerializeField] internal string m_MethodName;
		[SerializeField] internal string m_Argument;
		[SerializeField] internal bool m_HasArgument;

		internal void Invoke(object[] args)
		{
			if (!Object.IsAlive(m_Target)) return;
			int count = m_HasArgument ? 1 : args.Length;
			MethodInfo method = m_Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.First(m => m.Name == m_MethodName && m.GetParameters().Length == count);
			object[] values = m_HasArgument
				? new[] { Convert.ChangeType(m_Argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) }
				: args;
			method.Invoke(m_Target, values);
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized]
		private List<Delegate> m_Listeners;
		[SerializeField]
		private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		internal void AddPersistentCall(Delegate call, bool hasArgument, object argument)
		{
			m_PersistentCalls.Add(new PersistentCall
			{
				m_Target = (Object)call.Target,
				m_MethodName = call.Method.Name,
				m_HasArgument = hasArgument,
				m_Argument = Convert.ToString(argument, CultureInfo.InvariantCulture),
			});
		}

		public int GetPersistentEventCount() { return m_PersistentCalls.Count; }

		protected void Add(Delegate d) { (m_Listeners ?? (m_Listeners = new List<Delegate>())).Add(d); }
		protected void Remove(Delegate d) { m_Listeners?.Remove(d); }
		public void RemoveAllListeners() { m_Listeners?.Clear(); }
		public int GetListenerCount() { return m_Listeners?.Count ?? 0; }

		protected void Call(params object[] args)
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray()) call.Invoke(args);
			if (m_Listeners == null) return;
			foreach (Delegate d in m_Listeners.ToArray()) d.DynamicInvoke(args);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { Call(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { Call(arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { Call(arg0, arg1); }
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1, T2 arg2) { Call(arg0, arg1, arg2); }
	}
}
