// Stand-in for the Unity engine (UnityEngine.Animation): plays clips by name, moving nothing but
// keeping time. Play(name) plays that clip once from the start and stops the others; each frame
// (Engine.Frame, after the coroutines) adds Time.deltaTime to a playing clip's time, and a clip
// that reaches its length stops. With playAutomatically, the default clip plays when the object
// turns active. A prefab names its clips (see PrefabFile).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		private readonly List<AnimationState> m_states = new List<AnimationState>();

		// The default clip: the prefab's first.
		public AnimationClip clip;

		public bool playAutomatically = true;

		// Null for a clip it does not have.
		public AnimationState this[string name]
		{
			get { return m_states.Find(s => s.m_clip.name == name); }
		}

		public bool isPlaying
		{
			get { return m_states.Exists(s => s.m_enabled); }
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.m_enabled;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = this[name];
			return state == null ? null : state.m_clip;
		}

		// The default clip; false when there is none.
		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		// False when it has no clip of that name.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				return false;
			}
			Stop();
			state.m_enabled = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState state in m_states)
			{
				state.m_enabled = false;
				state.time = 0f;
			}
		}

		internal void AddClip(AnimationClip added)
		{
			m_states.Add(new AnimationState(added));
			if (clip == null)
			{
				clip = added;
			}
		}

		// Engine.Frame, once a frame while the object is active and this is enabled.
		internal void Advance(float deltaTime)
		{
			foreach (AnimationState state in m_states)
			{
				if (!state.m_enabled)
				{
					continue;
				}
				state.time += deltaTime;
				if (state.time >= state.length)
				{
					state.m_enabled = false;
					state.time = 0f;
				}
			}
		}

		internal override void Enabled()
		{
			if (playAutomatically)
			{
				Play();
			}
		}

		// The copy has the same clips, none playing.
		internal override void CopyFrom(Component source, Dictionary<Object, Object> copies)
		{
			Animation from = (Animation)source;
			foreach (AnimationState state in from.m_states)
			{
				m_states.Add(new AnimationState(state.m_clip));
			}
			clip = from.clip;
			playAutomatically = from.playAutomatically;
			m_enabled = from.m_enabled;
		}
	}
}
