// Stand-in for Unity's engine: animation, sound and the rendering side (cameras, lights, renderers,
// materials, textures, particles, settings). Nothing is drawn or heard: they keep their values and timing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object { }

	public class AnimationState
	{
		internal float clipLength = 1f;
		internal bool loop;
		public bool enabled { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float length { get { return clipLength; } }
		internal float weight;
		// The clip's events: the function sent to the object's scripts when the state's time passes the time.
		internal readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
	}

	public class Animation : Behaviour
	{
		internal readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly Queue<string> queued = new Queue<string>();
		public AnimationClip clip { get; set; }

		/// <summary>
		/// A name with no state gets a new empty state here, unlike Unity, whose indexer gives null
		/// for an animation the component does not have.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = this[animation];
			foreach (KeyValuePair<string, AnimationState> p in states)
				if (p.Value != s) { p.Value.enabled = false; p.Value.time = 0; }
			s.enabled = true;
			s.weight = 1;
			queued.Clear();
			return true;
		}
		/// <summary>
		/// Switches at once like Play, unlike Unity, where CrossFade fades the new animation in and
		/// the others out over a fade length.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }
		/// <summary>
		/// The fade length is ignored and the weight is set at once, while Unity moves the weight
		/// toward the target over fadeLength seconds.
		/// </summary>
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState s = this[animation];
			s.weight = targetWeight;
			s.enabled = targetWeight > 0;
		}
		public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0; } queued.Clear(); }
		public void Stop(string name) { AnimationState s = this[name]; s.enabled = false; s.time = 0; }
		public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.enabled; }
		public void PlayQueued(string animation)
		{
			if (states.Values.Any(s => s.enabled)) queued.Enqueue(animation);
			else Play(animation);
		}

		// A state's time runs with scaled time; a looping state wraps, another stops at its end and the next queued one plays.
		internal override void Advance(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in states.Values.ToArray())
			{
				if (!s.enabled) continue;
				float from = s.time;
				s.time += Time.deltaTime * s.speed;
				bool ended = s.time >= s.clipLength;
				SendEvents(s, from, ended ? float.PositiveInfinity : s.time);
				if (ended && s.loop) { s.time %= s.clipLength; SendEvents(s, 0, s.time); }
				else if (ended) { s.enabled = false; s.time = 0; }
			}
			if (queued.Count > 0 && !states.Values.Any(s => s.enabled)) Play(queued.Dequeue());
		}
		void SendEvents(AnimationState s, float from, float to)
		{
			foreach (KeyValuePair<float, string> e in s.events.ToArray())
				if (e.Key >= from && e.Key < to) gameObject.SendMessage(e.Value, SendMessageOptions.RequireReceiver);
		}
	}

	public sealed class AudioClip : Object
	{
		internal float clipLength;
		public float length { get { return clipLength; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, clipLength = frequency > 0 ? (float)lengthSamples / frequency : 0 };
		}
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class AudioSource : Behaviour
	{
		bool playing, paused;
		float m_volume = 1f;
		public AudioClip clip { get; set; }
		public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp(value, 0, 1); } }
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerPause { get; set; }
		public bool bypassEffects { get; set; }
		public float dopplerLevel { get; set; } = 1f;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float panLevel { get; set; } = 1f;
		public float spread { get; set; }
		public int priority { get; set; } = 128;
		public float time { get; set; }
		public bool isPlaying { get { return playing && clip != null; } }

		public void Play()
		{
			if (!paused) time = 0;
			paused = false;
			playing = true;
			if (clip != null) Host.Played.Add(clip.name);
		}
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		/// <summary>
		/// The volume scale is ignored: only the clip's name is recorded, and neither isPlaying nor
		/// time changes.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) Host.Played.Add(clip.name); }
		public void Stop() { playing = false; paused = false; time = 0; }
		public void Pause() { if (playing) { playing = false; paused = true; } }

		// Plays in real time, held while the listener is paused, until the clip's length.
		internal override void Advance(float dt)
		{
			if (!playing || clip == null || (AudioListener.pause && !ignoreListenerPause)) return;
			time += dt * Math.Abs(pitch);
			if (time < clip.length) return;
			if (loop && clip.length > 0) time %= clip.length;
			else { playing = false; time = 0; }
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Scene.objects)
					if (!go.destroyed && go.activeInHierarchy && go.tag == "MainCamera")
						foreach (Component c in go.components) if (c is Camera && !c.destroyed && ((Camera)c).enabled) return (Camera)c;
				return null;
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float half = p.z * (float)Math.Tan(fieldOfView * Math.PI / 360);
			float aspect = (float)Screen.width / Screen.height;
			Vector3 local = new Vector3((p.x / Screen.width - 0.5f) * 2 * half * aspect, (p.y / Screen.height - 0.5f) * 2 * half, p.z);
			return transform.position + transform.rotation * local;
		}
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		// The same shader object for the same name, as Unity gives.
		public static Shader Find(string name)
		{
			Shader s;
			// Any name gives a shader here, unlike Unity, where Shader.Find returns null for a
			// shader it cannot find.
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { object t; return props.TryGetValue("_MainTex", out t) ? (Texture)t : null; } set { props["_MainTex"] = value; } }
		public Color GetColor(string propertyName) { object c; return props.TryGetValue(propertyName, out c) ? (Color)c : Color.white; }
		public void SetColor(string propertyName, Color color) { props[propertyName] = color; }
		public void SetFloat(string propertyName, float value) { props[propertyName] = value; }
		public void SetTexture(string propertyName, Texture texture) { props[propertyName] = texture; }
		internal object Get(string propertyName) { object v; return props.TryGetValue(propertyName, out v) ? v : null; }
	}

	public class Renderer : Component
	{
		Material[] m_materials;
		public bool enabled { get; set; } = true;
		/// <summary>
		/// True whenever the renderer is enabled and its object is active, whereas Unity reports
		/// whether any camera actually sees it.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		/// <summary>
		/// Gives the shared first material itself, unlike Unity, where reading material makes a
		/// copy of it for this renderer.
		/// </summary>
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
		public Material[] materials
		{
			get { return m_materials ?? (m_materials = new[] { new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse (Instance)" } }); }
			set { m_materials = value; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Texture : Object
	{
		internal int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
		public TextureWrapMode wrapMode { get; set; }
	}
	public class Texture2D : Texture { }
	public sealed class MovieTexture : Texture
	{
		internal bool playing;
		public void Play() { playing = true; }
	}

	public class Font : Object { }

	public class ParticleSystem : Component
	{
		internal int emitted;
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public float startSize { get; set; } = 1f;
		/// <summary>
		/// Only counts the particles asked for; no particles are made.
		/// </summary>
		public void Emit(int count) { emitted += count; }
	}

	public struct Particle
	{
		public Vector3 position { get; set; }
		public Color color { get; set; }
		public float energy { get; set; }
	}

	public class ParticleEmitter : Component
	{
		Particle[] m_particles = new Particle[0];
		public bool emit { get; set; } = true;
		public int particleCount { get { return m_particles.Length; } }
		public Particle[] particles { get { return (Particle[])m_particles.Clone(); } set { m_particles = value ?? new Particle[0]; } }
		public void Emit(int count)
		{
			m_particles = m_particles.Concat(Enumerable.Range(0, count).Select(i => new Particle { position = transform.position, color = Color.white, energy = 1 })).ToArray();
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1);
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
	}

	public enum AnisotropicFiltering { Disable = 0, Enable = 1, ForceEnable = 2 }

	public static class QualitySettings
	{
		public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
		public static int antiAliasing { get; set; }
		public static int pixelLightCount { get; set; } = 4;
		public static float shadowDistance { get; set; } = 150f;
		public static int vSyncCount { get; set; } = 1;
		internal static int level = 5;
		public static int GetQualityLevel() { return level; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Fixed values, unlike Unity, which reports the device it runs on.
		/// </summary>
		public static string deviceModel { get { return "Stand-in"; } }
		public static string graphicsDeviceName { get { return "Stand-in renderer"; } }
		public static string graphicsDeviceVendor { get { return "None"; } }
		public static string graphicsDeviceVersion { get { return "None"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static bool supportsImageEffects { get { return true; } }
		public static bool supportsRenderTextures { get { return true; } }
		public static bool supportsShadows { get { return true; } }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed size, unlike Unity, which reports the actual screen or window.
		/// </summary>
		internal static int w = 1280, h = 720;
		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static bool lockCursor { get; set; }
		public static bool showCursor { get; set; } = true;
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}

	public static class GL
	{
		public static bool wireframe { get; set; }
	}
}
