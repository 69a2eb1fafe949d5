// Stand-in for the game engine (UnityEngine), which cannot run here: animation clips and sounds
// that play for their length, materials, and particles. Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class AnimationState {
		public string name;
		public float length;
		public float speed = 1.0f;
	}

	public class Animation : Behaviour {
		private readonly Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();
		private AnimationState current;
		private float startTime;

		// The scene adds each clip with its length in seconds
		public void AddClip(string name, float length) {
			clips[name] = new AnimationState { name = name, length = length };
		}

		public AnimationState this[string name] { get { return clips[name]; } }

		// Until the clip has run its length at its speed
		public bool isPlaying { get { return current != null && Time.time < startTime + current.length / Math.Abs(current.speed); } }

		public bool IsPlaying(string name) {
			return isPlaying && current.name == name;
		}

		public void Play(string name) {
			current = clips[name];
			startTime = Time.time;
		}

		// A clip already playing goes on; there is no blending
		public void CrossFade(string name, float fadeLength = 0.3f) {
			if(!IsPlaying(name)) {
				Play(name);
			}
		}

		public void Stop() {
			current = null;
		}
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		private float endTime;

		// While a sound lasts
		public bool isPlaying { get { return Time.time < endTime; } }

		public void Play() {
			endTime = Time.time + clip.length;
		}

		public void PlayOneShot(AudioClip sound) {
			endTime = Math.Max(endTime, Time.time + sound.length);
		}

		public void Stop() {
			endTime = 0;
		}
	}

	public class Material : Object {}

	public class Renderer : Component {
		public Material material;
	}

	public class ParticleSystem : Component {
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
		}
	}
}
