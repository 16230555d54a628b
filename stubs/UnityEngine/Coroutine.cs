// Stand-in for the Unity engine (UnityEngine): coroutines and the yield instructions, resumed by
// the frame loop as Unity resumes them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress jumps from 0 to 1 with nothing between. Unity reports partial progress while
		/// the operation runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		internal object m_Wait;
		internal int m_WaitFrame;
		internal float m_ResumeTime;
	}

	internal static class Coroutines
	{
		internal enum Phase { Fixed, Update, EndOfFrame }

		private static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal static void Clear() { s_Running.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			s_Running.Add(co);
			Advance(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_Running.ToArray())
			{
				if (co.m_Owner == (object)owner && match(co)) Finish(co);
			}
		}

		/// <summary>Stops every coroutine of the behaviours on a GameObject (deactivated or destroyed).</summary>
		internal static void StopAll(MonoBehaviour owner)
		{
			Stop(owner, c => true);
		}

		private static void Finish(Coroutine co)
		{
			co.m_Done = true;
			s_Running.Remove(co);
		}

		private static void Advance(Coroutine co)
		{
			bool more;
			try
			{
				more = co.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (co.m_Done) return;
			if (!more)
			{
				Finish(co);
				return;
			}
			object y = co.m_Routine.Current;
			co.m_WaitFrame = Time.frameCount;
			if (y is WaitForSeconds w)
			{
				co.m_ResumeTime = Time.time + w.m_Seconds;
			}
			else if (y is IEnumerator nested && !(y is CustomYieldInstruction))
			{
				y = Start(co.m_Owner, nested, null);
			}
			co.m_Wait = y;
		}

		private static bool Ready(Coroutine co, Phase phase)
		{
			object w = co.m_Wait;
			switch (w)
			{
				case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
				case WaitForFixedUpdate _: return phase == Phase.Fixed;
			}
			if (phase != Phase.Update || Time.frameCount <= co.m_WaitFrame) return false;
			switch (w)
			{
				case WaitForSeconds _: return Time.time >= co.m_ResumeTime - 1e-5f;
				case Coroutine c: return c.m_Done;
				case CustomYieldInstruction cy: return !cy.keepWaiting;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}

		internal static void Run(Phase phase)
		{
			foreach (Coroutine co in s_Running.ToArray())
			{
				if (co.m_Done) continue;
				if (!Object.IsAlive(co.m_Owner) || !co.m_Owner.gameObject.activeInHierarchy)
				{
					Finish(co);
					continue;
				}
				if (Ready(co, phase)) Advance(co);
			}
		}
	}
}
