// Stand-in for Unity's engine: the host's part, which Unity itself does around the scripts and which is
// not Unity API. The example and the tests drive the game through it: reset the scene, run frames,
// give input and clicks, deliver contacts, read what the GUI drew and which level is loaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		public class GUIItem
		{
			public string Kind, Text, Texture, Style;
			public float X, Y, W, H;
			public Color Color;
			public override string ToString() { return Kind + " " + (Text ?? Texture ?? "") + " [" + X + "," + Y + " " + W + "x" + H + "]"; }
		}

		public static readonly List<string> Log = new List<string>();
		/// <summary>The names of the clips that audio sources played (Play and PlayOneShot), in order.</summary>
		public static readonly List<string> Played = new List<string>();
		public static List<string> Levels = new List<string>();
		public static Action<string> FillLevel;
		public static bool DebugBuild = true;
		public static string DataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		static readonly string[] buildLevels = { "Video_Splash", "00_Menu", "LoadingLvl1", "0_Pasillo_Oscuro", "01_Crows_Eye_Planta_3", "02_Crows_Eye_Planta_2", "03_Crows_Eye_Planta_1", "10_Flashback", "Creditos" };

		/// <summary>Empties the scene and puts time, input, GUI, settings and level back as at start-up.</summary>
		public static void Reset()
		{
			Scene.Reset();
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			PlayerPrefs.Reset();
			Log.Clear();
			Played.Clear();
			Levels = buildLevels.ToList();
			FillLevel = null;
			Application.level = 0;
			Application.levelName = buildLevels[0];
			Application.quit = false;
			AudioListener.volume = 1;
			AudioListener.pause = false;
			Screen.w = 1280; Screen.h = 720;
			Screen.lockCursor = false; Screen.showCursor = true;
			UnityEngine.Random.rng = new System.Random(1);
		}

		/// <summary>Builds objects as a scene loads: every object exists before the first Awake, then each component wakes in the order it was added.</summary>
		public static void Build(Action build)
		{
			bool outer = !Scene.loading;
			Scene.loading = true;
			try { build(); }
			finally { if (outer) Scene.loading = false; }
			if (!outer) return;
			Component[] all = Scene.objects.Where(go => !go.destroyed && go.activeInHierarchy).SelectMany(go => go.components).OrderBy(c => c.id).ToArray();
			foreach (Component c in all) if (!c.destroyed && c.gameObject.activeInHierarchy) Scene.Wake(c);
		}

		/// <summary>Runs one frame of the given length in seconds (unscaled).</summary>
		public static void Frame(float seconds = 1 / 60f) { Scene.Frame(seconds); }
		/// <summary>Runs frames of the given length until that much unscaled time has passed.</summary>
		public static void Run(float seconds, float frame = 1 / 30f) { for (float t = 0; t < seconds - 1e-4f; t += frame) Scene.Frame(frame); }

		/// <summary>Holds a button or key (by name: "Use", "Jump", "space", "1", "g", "left alt") from the next frame on.</summary>
		public static void Press(string name) { Input.next.Add(name); }
		public static void Release(string name) { Input.next.Remove(name); }
		/// <summary>Presses a button or key for the next frame only.</summary>
		public static void Tap(string name) { Input.taps.Add(name); }
		public static void Axis(string name, float value) { Input.axes[name] = value; }
		/// <summary>Puts the mouse at a point in GUI coordinates (from the top left corner).</summary>
		public static void Mouse(float x, float y)
		{
			GUI.mouse = new Vector2(x, y);
			Input.SetMouse(new Vector3(x, Screen.height - y, 0));
		}
		/// <summary>Clicks at a point in GUI coordinates in the next frame's GUI (button 0 left, 1 right).</summary>
		public static void Click(float x, float y, int button = 0)
		{
			Mouse(x, y);
			GUI.click = new Vector2(x, y);
			GUI.clickButton = button;
		}
		/// <summary>What the GUI drew in the last frame.</summary>
		public static List<GUIItem> Drawn { get { return GUI.drawn; } }
		public static IEnumerable<string> Texts { get { return GUI.drawn.Where(i => !string.IsNullOrEmpty(i.Text)).Select(i => i.Text); } }
		public static GUIItem Find(string text) { return GUI.drawn.FirstOrDefault(i => i.Text == text || i.Texture == text || i.Style == text); }
		public static bool ClickOn(string text, int button = 0)
		{
			GUIItem i = Find(text);
			if (i == null) return false;
			Click(i.X + i.W / 2, i.Y + i.H / 2, button);
			return true;
		}

		public static string LoadedLevel { get { return Application.loadedLevelName; } }
		public static bool QuitRequested { get { return Application.quit; } }
		public static void SetScreen(int width, int height) { Screen.w = width; Screen.h = height; }
		public static void SetQualityLevel(int level) { QualitySettings.level = level; }

		/// <summary>Delivers a trigger message ("Enter", "Stay" or "Exit") to the scripts of a trigger's object.</summary>
		public static void Trigger(GameObject trigger, Collider other, string phase = "Enter")
		{
			trigger.SendMessage("OnTrigger" + phase, other, SendMessageOptions.DontRequireReceiver);
		}
		/// <summary>Delivers a collision message to the scripts of an object hit by another.</summary>
		public static void Collide(GameObject target, GameObject other, Vector3 relativeVelocity, string phase = "Enter")
		{
			target.SendMessage("OnCollision" + phase, new Collision { other = other, relative = relativeVelocity }, SendMessageOptions.DontRequireReceiver);
		}

		public static AudioClip Clip(string name, float length) { return new AudioClip { name = name, clipLength = length }; }
		public static Texture2D Texture(string name, int width = 64, int height = 64) { return new Texture2D { name = name, w = width, h = height }; }
		public static MovieTexture Movie(string name) { return new MovieTexture { name = name, w = 1280, h = 720 }; }
		public static bool IsPlaying(MovieTexture movie) { return movie.playing; }
		/// <summary>Sets a state's clip length, and whether the clip loops (as its import settings would).</summary>
		public static void SetLength(AnimationState state, float seconds, bool loop = false) { state.clipLength = seconds; state.loop = loop; }
		/// <summary>Puts an event in a state's clip, as the clip's asset would: the function is sent to the animated object's scripts when the state's time passes the seconds.</summary>
		public static void SetEvent(AnimationState state, float seconds, string function) { state.events.Add(new KeyValuePair<float, string>(seconds, function)); }
		public static LayerMask Mask(int bits) { return new LayerMask { value = bits }; }
		public static object MaterialValue(Material material, string property) { return material.Get(property); }

		internal static void Write(string kind, object message)
		{
			string line = kind + ": " + message;
			Log.Add(line);
			if (kind == "Exception") Console.Error.WriteLine(line);
		}
		public static IEnumerable<string> Errors { get { return Log.Where(l => l.StartsWith("Exception") || l.StartsWith("Error")); } }
	}
}
