// Stand-in for the Unity engine (UnityEngine): Animator and AudioSource. The animator remembers
// the state last played and the parameters last set; its state's normalized time runs at one unit
// a second times its speed (state machines and clips are content that is not here). A host that
// builds a scene may describe a state's clip (Host.RegisterAnimation: its length, the event its
// end sends, the state that follows) and the transitions that a bool or trigger parameter takes
// (Host.RegisterTransition), as the scene's controller would. The audio source keeps its
// clip and playing state; nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int m_Hash;
		internal float m_NormalizedTime;

		public bool IsName(string name) { return m_Hash == Animator.StringToHash(name); }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public int fullPathHash { get { return m_Hash; } }
		public int shortNameHash { get { return fullPathHash; } }
		public float length { get { return 1f; } }
	}

	public class Animator : Behaviour
	{
		[System.NonSerialized] private readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
		[System.NonSerialized] private string m_State;
		[System.NonSerialized] private int m_StateHash;
		[System.NonSerialized] private float m_StateStart;
		[System.NonSerialized] private bool m_EndHandled;

		/// <summary>A state's clip as the host describes it.</summary>
		internal sealed class Clip
		{
			internal float m_Length;
			internal string m_EndEvent;
			internal string m_Next;
		}

		internal static readonly Dictionary<int, Clip> s_Clips = new Dictionary<int, Clip>();

		/// <summary>The state that a controller's transition goes to when a bool or trigger parameter is set.</summary>
		internal static readonly Dictionary<int, string> s_Transitions = new Dictionary<int, string>();

		private void TakeTransition(int parameter)
		{
			if (s_Transitions.TryGetValue(parameter, out string state)) Play(state);
		}

		/// <summary>Each frame: a described state that has run its length sends its end event and moves on.</summary>
		internal static void StepAll()
		{
			if (s_Clips.Count == 0) return;
			foreach (Object o in World.FindObjects(typeof(Animator)))
			{
				Animator a = (Animator)o;
				if (!a.isActiveAndEnabled || a.m_EndHandled || !s_Clips.TryGetValue(a.m_StateHash, out Clip clip)) continue;
				if ((Time.time - a.m_StateStart) * a.speed < clip.m_Length) continue;
				a.m_EndHandled = true;
				if (clip.m_EndEvent != null) a.gameObject.SendMessage(clip.m_EndEvent, SendMessageOptions.DontRequireReceiver);
				if (clip.m_Next != null) a.Play(clip.m_Next);
			}
		}

		public float speed { get; set; } = 1f;

		/// <summary>The state last played by name (the host and the tests read it).</summary>
		public string CurrentState { get { return m_State; } }

		/// <summary>A stable hash of the name (FNV-1a).</summary>
		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			Play(StringToHash(stateName), layer, normalizedTime);
			m_State = stateName;
		}
		public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			m_State = null;
			m_EndHandled = false;
			m_StateHash = stateNameHash;
			m_StateStart = Time.time - normalizedTime / (speed == 0f ? 1f : speed);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { m_Hash = m_StateHash, m_NormalizedTime = (Time.time - m_StateStart) * speed };
		}

		public void SetBool(string name, bool value)
		{
			m_Parameters[StringToHash(name)] = value;
			if (value) TakeTransition(StringToHash(name));
		}
		public bool GetBool(string name) { return m_Parameters.TryGetValue(StringToHash(name), out object v) && v is bool b && b; }
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id)
		{
			m_Parameters[id] = true;
			TakeTransition(id);
		}
		public void ResetTrigger(string name) { m_Parameters.Remove(StringToHash(name)); }
		public void SetFloat(string name, float value) { m_Parameters[StringToHash(name)] = value; }
		public float GetFloat(string name) { return m_Parameters.TryGetValue(StringToHash(name), out object v) && v is float f ? f : 0f; }
		public void SetInteger(string name, int value) { m_Parameters[StringToHash(name)] = value; }
		public int GetInteger(string name) { return m_Parameters.TryGetValue(StringToHash(name), out object v) && v is int i ? i : 0; }

		/// <summary>Whether a trigger is set and not consumed (the host and the tests read it).</summary>
		public bool IsTriggerSet(string name) { return GetBool(name); }
	}

	public sealed class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip m_Clip;
		[SerializeField] private bool m_PlayOnAwake = true;
		[System.NonSerialized] private bool m_Playing;
		[System.NonSerialized] private float m_StartTime;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float time { get; set; }
		/// <summary>A clip that does not loop ends after its length.</summary>
		public bool isPlaying { get { return m_Playing && m_Clip != null && isActiveAndEnabled && (loop || Time.time - m_StartTime < m_Clip.length); } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }

		/// <summary>The last clip played one-shot (the host and the tests read it).</summary>
		public AudioClip LastOneShot { get; private set; }

		public void Play() { m_Playing = true; m_StartTime = Time.time; time = 0f; }
		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public void PlayOneShot(AudioClip clip) { LastOneShot = clip; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { LastOneShot = clip; }
	}
}
