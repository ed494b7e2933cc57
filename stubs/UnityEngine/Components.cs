// Stand-in for the Unity engine: the built-in components that the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main =>
			Application.Objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Color color = Color.white;

		// The transform's x and y place the inset on screen, as fractions of the screen's size.
		public bool HitTest(Vector3 screenPosition)
		{
			float x = transform.position.x * Screen.width + pixelInset.x, y = transform.position.y * Screen.height + pixelInset.y;
			return screenPosition.x >= x && screenPosition.x < x + pixelInset.width
				&& screenPosition.y >= y && screenPosition.y < y + pixelInset.height;
		}
	}

	public class GUIText : Behaviour
	{
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public bool loop = true;
		public bool enableEmission = true;
		// Stand-in's own, for the host: the seconds one cycle lasts.
		public float duration = 1;
		bool playing;
		float time;

		public bool isPlaying => playing && gameObject.activeInHierarchy;
		ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		public bool IsAlive(bool withChildren) => Systems(withChildren).Any(p => p.isPlaying);
		public void Play() => Play(true);
		public void Play(bool withChildren)
		{
			foreach (var p in Systems(withChildren))
				if (!p.playing) { p.playing = true; p.time = 0; }
		}
		public void Stop(bool withChildren)
		{
			foreach (var p in Systems(withChildren)) p.playing = false;
		}

		// It plays from the start whenever its object is switched on.
		internal override void OnSwitchedOn() { base.OnSwitchedOn(); playing = true; time = 0; }
		internal override void Tick(float dt)
		{
			if (!playing || (time += dt) < duration) return;
			if (loop) time -= duration;
			else playing = false;
		}
	}

	public class AnimationState
	{
		public string name;
		internal float length, time, end;
	}

	public class Animation : Behaviour, IEnumerable
	{
		const float FadeLength = 0.3f;
		readonly List<AnimationState> clips = new List<AnimationState>(), playing = new List<AnimationState>();
		readonly List<(string name, bool fade)> queued = new List<(string, bool)>();

		// Stand-in's own, for the host: a clip by name and length.
		public void AddClip(string name, float length) => clips.Add(new AnimationState { name = name, length = length });

		public IEnumerator GetEnumerator() => clips.GetEnumerator();
		public bool IsPlaying(string name) => playing.Any(s => s.name == name);

		void Begin(string name)
		{
			AnimationState clip = clips.First(c => c.name == name);
			playing.Add(new AnimationState { name = name, end = clip.length });
		}
		public bool Play(string name)
		{
			playing.Clear();
			queued.Clear();
			Begin(name);
			return true;
		}
		// The others fade out over FadeLength while this one starts.
		public void CrossFade(string name)
		{
			foreach (var s in playing) s.end = Math.Min(s.end, s.time + FadeLength);
			Begin(name);
		}
		public void PlayQueued(string name) => queued.Add((name, false));
		// Starts FadeLength before what plays ahead of it ends.
		public void CrossFadeQueued(string name) => queued.Add((name, true));

		internal override void Tick(float dt)
		{
			foreach (var s in playing) s.time += dt;
			playing.RemoveAll(s => s.time >= s.end - 1e-4f);
			while (queued.Count > 0)
			{
				var (name, fade) = queued[0];
				float left = playing.Count == 0 ? 0 : playing.Max(s => s.end - s.time);
				if (left > (fade ? FadeLength : 0) + 1e-4f) break;
				queued.RemoveAt(0);
				if (fade) CrossFade(name);
				else Begin(name);
			}
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string state;
		public readonly float normalizedTime;
		internal AnimatorStateInfo(string state, float normalizedTime) { this.state = state; this.normalizedTime = normalizedTime; }
		public bool IsName(string name) => name == state;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, int> parameters = new Dictionary<string, int>();
		readonly List<(string state, float length, string parameter, int value)> states = new List<(string, float, string, int)>();
		float time, length = 1;

		// Stand-in's own, for the host: the state that holds while the parameter has the value, as the
		// controller would set it; a state with no parameter is the one entered otherwise.
		public void AddState(string state, float length, string parameter = null, int value = 0) =>
			states.Add((state, length, parameter, value));
		// Stand-in's own, for the host: the state it is in.
		public string currentState { get; private set; } = "";

		public bool GetBool(string name) => parameters.TryGetValue(name, out int v) && v != 0;
		public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(currentState, time / length);

		internal override void Tick(float dt)
		{
			var next = states.FirstOrDefault(s => s.parameter != null && parameters.TryGetValue(s.parameter, out int v) && v == s.value);
			if (next.state == null) next = states.FirstOrDefault(s => s.parameter == null);
			if (next.state == null || next.state == currentState) { time += dt; return; }
			currentState = next.state;
			length = next.length;
			time = 0;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		float _volume = 1;
		public float volume { get => _volume; set => _volume = Math.Clamp(value, 0f, 1f); }
		public bool isPlaying { get; private set; }
		public void PlayOneShot(AudioClip clip) => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class CharacterController : Component
	{
		public void Move(Vector3 motion) => transform.position += motion;
		public bool SimpleMove(Vector3 speed)
		{
			Move(new Vector3(speed.x, 0, speed.z) * Time.deltaTime);
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		// Set by the host; the same Material objects each time.
		public Material[] materials = { new Material() };
		public Material material => materials[0];
	}
}
