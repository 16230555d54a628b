// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent and UnityAction. Listeners added
// at run time are called in order; like Unity, they are not copied by Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized]
		private List<Delegate> m_Listeners;

		protected void Add(Delegate d) { (m_Listeners ?? (m_Listeners = new List<Delegate>())).Add(d); }
		protected void Remove(Delegate d) { m_Listeners?.Remove(d); }
		public void RemoveAllListeners() { m_Listeners?.Clear(); }
		public int GetListenerCount() { return m_Listeners?.Count ?? 0; }

		protected void Call(params object[] args)
		{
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
