// Stand-in for the Unity engine: audio (AudioSource, AudioClip), legacy animation (Animation,
// AnimationState, AnimationClip, WrapMode) and particles (ParticleSystem), keeping their state only:
// nothing is heard or moved, but what plays, at what volume and speed, can be read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		[NonSerialized] bool playing;

		// The clip last given to PlayOneShot, for the host to read.
		[field: NonSerialized] public AudioClip lastOneShot { get; private set; }

		public bool isPlaying { get { return playing; } }

		public void Play() { playing = clip != null; }

		public void Stop() { playing = false; }

		public void Pause() { playing = false; }

		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f, weight;
		public int layer;
		public bool enabled;
		public readonly List<Transform> mixingTransforms = new List<Transform>();

		public void AddMixingTransform(Transform mix) { mixingTransforms.Add(mix); }
	}

	// The state of a clip is made the first time it is asked for by name.
	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		[NonSerialized] Dictionary<string, AnimationState> states;

		public AnimationState this[string name]
		{
			get
			{
				if(states == null)
					states = new Dictionary<string, AnimationState>();
				AnimationState state;
				if(!states.TryGetValue(name, out state))
					states[name] = state = new AnimationState { name = name };
				return state;
			}
		}

		// Plays the clip and stops the others of its layer (a cross-fade ends the same way, at once here).
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			foreach(AnimationState other in states.Values)
				if(other.layer == state.layer)
					other.enabled = false;
			state.enabled = true;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }

		public bool IsPlaying(string name) { return states != null && states.ContainsKey(name) && states[name].enabled; }
	}

	public class ParticleSystem : Component
	{
		[NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play() { Set(true); }

		public void Stop() { Set(false); }

		// No particles are kept, so there are none to clear.
		public void Clear()
		{
		}

		public bool IsAlive(bool withChildren)
		{
			foreach(ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
				if(p.playing)
					return true;
			return false;
		}

		// Like Unity's, Play and Stop also act on the systems below this one.
		void Set(bool on)
		{
			foreach(ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
				p.playing = on;
		}
	}
}
