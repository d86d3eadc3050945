// Stand-in for Unity's engine: the player loop (messages, frames, levels), time, input, application,
// player preferences, resources and the debug log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static string pendingLevel;
		internal static bool loading;
		internal static AsyncOperation pendingAsync;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract && !m.ContainsGenericParameters)
					.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
				if (found != null) break;
			}
			methods[key] = found;
			return found;
		}

		internal static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				try { found = a.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t)); }
				catch (ReflectionTypeLoadException) { }
				if (found != null) break;
			}
			types[name] = found;
			return found;
		}

		internal static bool Send(Component c, string name) { return Send(c, name, null, false); }
		// Calls a message by name as Unity does (private methods too); a coroutine message starts as a coroutine.
		internal static bool Send(Component c, string name, object value, bool hasValue)
		{
			if (!(c is MonoBehaviour) || c.destroyed) return false;
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			if (ps.Length == 1) args[0] = hasValue ? value : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
			try
			{
				object r = m.Invoke(c, args);
				if (r is IEnumerator) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return true;
		}

		internal static void Wake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			Send(c, "Awake");
			if (c is Behaviour && ((Behaviour)c).enabled && !c.destroyed) Send(c, "OnEnable");
			Send(c, "Main");
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			foreach (GameObject g in go.SelfAndDescendants(true).ToArray())
			{
				if (g != go && !g.activeSelfFlag) continue;
				foreach (Component c in g.components.ToArray())
				{
					if (active) { if (!c.awoken) Wake(c); else if (c is Behaviour && ((Behaviour)c).enabled) Send(c, "OnEnable"); }
					else
					{
						if (c is Behaviour && ((Behaviour)c).enabled && c.awoken) Send(c, "OnDisable");
						if (c is MonoBehaviour) foreach (MonoBehaviour.Routine r in ((MonoBehaviour)c).routines.ToArray()) r.Finish();
					}
				}
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				go.destroyed = true;
				go.transform.destroyed = true;
				if (go.transform.m_parent != null) go.transform.m_parent.children.Remove(go.transform);
				objects.Remove(go);
				return;
			}
			Component comp = (Component)o;
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			if (comp.awoken && comp is Behaviour && ((Behaviour)comp).enabled && comp.gameObject.activeInHierarchy) Send(comp, "OnDisable");
			if (comp.awoken) Send(comp, "OnDestroy");
			comp.destroyed = true;
			if (comp is MonoBehaviour) ((MonoBehaviour)comp).routines.Clear();
			comp.gameObject.components.Remove(comp);
		}

		internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject clone = CloneTree(source, null, map);
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.name = source.name + "(Clone)";
			if (clone.activeInHierarchy) ActivationWake(clone);
			return clone;
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			g.activeSelfFlag = src.activeSelfFlag;
			map[src] = g;
			map[src.transform] = g.transform;
			if (parent != null) { g.transform.m_parent = parent; parent.children.Add(g.transform); }
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = g;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, g.transform, map);
			return g;
		}
		// Copies a component's fields as Unity's serializer would: references inside the cloned tree point at the clones.
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly) f.SetValue(to, Map(f.GetValue(from), map));
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
		}
		static object Map(object v, Dictionary<object, object> map)
		{
			object mapped;
			if (v == null) return null;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Map(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in (IList)v) l.Add(Map(o, map));
				return l;
			}
			return v;
		}
		static void ActivationWake(GameObject go)
		{
			foreach (GameObject g in go.SelfAndDescendants(false).ToArray())
				foreach (Component c in g.components.ToArray()) Wake(c);
		}

		internal static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed && c.awoken) yield return (MonoBehaviour)c;
			}
		}

		internal static void Broadcast(string message, object value, bool hasValue, bool enabledOnly)
		{
			foreach (MonoBehaviour b in Live())
				if (!b.destroyed && (!enabledOnly || b.enabled) && b.gameObject.activeInHierarchy) Send(b, message, value, hasValue);
		}

		internal static void Frame(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			foreach (MonoBehaviour b in Live().ToArray())
				if (!b.started && b.enabled && !b.destroyed) { b.started = true; Send(b, "Start"); }
			Time.fixedAccumulator += Time.deltaTime;
			float frameDelta = Time.deltaTime, frameTime = Time.time;
			while (Time.fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0)
			{
				Time.fixedAccumulator -= Time.fixedDeltaTime;
				// Inside FixedUpdate the time is the fixed step's, behind the frame's by what is left to step.
				Time.time = frameTime - Time.fixedAccumulator;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate", null, false, true);
			}
			Time.time = frameTime;
			Time.deltaTime = frameDelta;
			foreach (MonoBehaviour b in Live().ToArray())
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "Update");
			foreach (MonoBehaviour b in Live().ToArray())
				if (!b.destroyed && b.gameObject.activeInHierarchy) b.RunRoutinesAndInvokes();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) if (!c.destroyed) c.Advance(dt);
			foreach (MonoBehaviour b in Live().ToArray())
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "LateUpdate");
			// Each enabled camera renders: its object's enabled scripts hear of it before and after.
			foreach (Camera cam in Object.FindObjectsOfType<Camera>())
				if (cam.enabled)
					foreach (string message in new[] { "OnPreRender", "OnPostRender" })
						foreach (MonoBehaviour b in cam.GetComponents<MonoBehaviour>())
							if (b.enabled && b.awoken) Send(b, message);
			GUI.BeginFrame();
			foreach (MonoBehaviour b in Live().ToArray())
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
				{
					GUI.BeginBehaviour();
					Send(b, "OnGUI");
				}
			GUI.EndFrame();
			EndOfFrame();
		}

		internal static void EndOfFrame()
		{
			foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
			pendingDestroy.Clear();
			if (pendingAsync != null && pendingAsync.allowSceneActivation) { pendingLevel = pendingAsync.level; pendingAsync.done = true; pendingAsync = null; }
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadNow(level);
			}
		}

		static void LoadNow(string level)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keep) DestroyNow(go);
			int index = Host.Levels.IndexOf(level);
			if (index < 0) { Host.Levels.Add(level); index = Host.Levels.Count - 1; }
			Application.level = index;
			Application.levelName = level;
			Time.levelLoadTime = Time.time;
			if (Host.FillLevel != null) Host.Build(() => Host.FillLevel(level));
			Broadcast("OnLevelWasLoaded", index, true, false);
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear();
			pendingDestroy.Clear();
			pendingLevel = null;
			pendingAsync = null;
			loading = false;
		}
	}

	public static class Time
	{
		internal static float fixedAccumulator, levelLoadTime;
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		internal static void Advance(float dt)
		{
			deltaTime = dt * timeScale;
			time += deltaTime;
			smoothDeltaTime = smoothDeltaTime == 0 ? deltaTime : smoothDeltaTime * 0.8f + deltaTime * 0.2f;
		}
		internal static void Reset() { time = 0; deltaTime = 0; smoothDeltaTime = 0; fixedDeltaTime = 0.02f; timeScale = 1; fixedAccumulator = 0; levelLoadTime = 0; }
	}

	/// <summary>
	/// Only a few of Unity's key codes are declared here; Unity's KeyCode has many more, such as
	/// the other letters, digits and arrow keys.
	/// </summary>
	public enum KeyCode
	{
		None = 0, B = 98, C = 99, G = 103, H = 104, R = 114, V = 118, X = 120, Z = 122,
		Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53,
		UpArrow = 273, DownArrow = 274, LeftAlt = 308,
	}

	public static class Input
	{
		internal static readonly HashSet<string> held = new HashSet<string>(), previous = new HashSet<string>(), next = new HashSet<string>(), taps = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Vector3 mouse;

		internal static string KeyName(KeyCode k)
		{
			switch (k)
			{
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.LeftAlt: return "left alt";
				default: return k >= KeyCode.Alpha1 && k <= KeyCode.Alpha5 ? ((int)k - 48).ToString() : k.ToString().ToLowerInvariant();
			}
		}
		internal static void BeginFrame()
		{
			previous.Clear();
			previous.UnionWith(held);
			held.Clear();
			held.UnionWith(next);
			held.UnionWith(taps);
			taps.Clear();
		}
		internal static void Reset() { held.Clear(); previous.Clear(); next.Clear(); taps.Clear(); axes.Clear(); mouse = Vector3.zero; }
		internal static void SetMouse(Vector3 p) { mouse = p; }

		// An axis the host set, else a button axis: 1 while its button is held.
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : held.Contains(axisName) ? 1 : 0; }
		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return held.Contains(buttonName) && !previous.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return !held.Contains(buttonName) && previous.Contains(buttonName); }
		public static bool GetKey(KeyCode key) { return GetButton(KeyName(key)); }
		public static bool GetKeyDown(KeyCode key) { return GetButtonDown(KeyName(key)); }
		public static bool GetKeyDown(string name) { return GetButtonDown(name); }
		public static bool GetKeyUp(KeyCode key) { return GetButtonUp(KeyName(key)); }
		public static Vector3 mousePosition { get { return mouse; } }
	}

	public sealed class AsyncOperation
	{
		internal string level;
		internal bool done;
		public bool allowSceneActivation { get; set; } = true;
		/// <summary>
		/// Progress here is 0.9 until the level is activated and then 1, where Unity's value climbs
		/// as the load goes on and holds at 0.9 only while activation is held back.
		/// </summary>
		public float progress { get { return done ? 1f : 0.9f; } }
	}

	public static class Application
	{
		internal static int level;
		internal static string levelName = "";
		internal static bool quit;
		public static int loadedLevel { get { return level; } }
		public static string loadedLevelName { get { return levelName; } }
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// A fixed string in this stub, where Unity reports the running engine's own version.
		/// </summary>
		public static string unityVersion { get { return "4.6.9f1"; } }
		public static string persistentDataPath { get { Directory.CreateDirectory(Host.DataPath); return Host.DataPath; } }
		/// <summary>
		/// Any name is queued here, and LoadNow adds an unlisted one to Host.Levels, where Unity
		/// logs an error for a level that is not in the build.
		/// </summary>
		public static void LoadLevel(string name) { Scene.pendingLevel = name; }
		public static void LoadLevel(int index)
		{
			if (index >= 0 && index < Host.Levels.Count) Scene.pendingLevel = Host.Levels[index];
			else Debug.LogError("Level " + index + " couldn't be loaded", null);
		}
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Scene.pendingAsync = new AsyncOperation { level = name };
			return Scene.pendingAsync;
		}
		public static void Quit()
		{
			Scene.Broadcast("OnApplicationQuit", null, false, false);
			quit = true;
		}
	}

	/// <summary>
	/// Only integers and floats can be set and only integers read back here; Unity's PlayerPrefs
	/// also has strings, GetFloat, HasKey, DeleteKey and Save.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (System.IO.File.Exists(File))
					foreach (string line in System.IO.File.ReadAllLines(File))
					{
						int eq = line.IndexOf('=');
						if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
				return values;
			}
		}
		/// <summary>
		/// Each set rewrites the whole file at once, where Unity keeps changes in memory until
		/// PlayerPrefs.Save is called or the application quits.
		/// </summary>
		static void Set(string key, string value)
		{
			Values[key] = value;
			System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "=" + p.Value));
		}
		internal static void Reset() { values = null; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int i;
			return Values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
		}
	}

	public class TextAsset : Object
	{
		internal string content;
		public string text { get { return content; } }
	}

	public static class Resources
	{
		/// <summary>
		/// Any file named after the path, whatever its extension, comes back as a TextAsset holding
		/// its text, where Unity returns the asset as its own type, such as a texture or a prefab.
		/// </summary>
		public static Object Load(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Host.ResourcesPath, path));
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
			if (file == null) return null;
			return new TextAsset { name = Path.GetFileName(path), content = System.IO.File.ReadAllText(file) };
		}
		public static T LoadAssetAtPath<T>(string assetPath) where T : Object
		{
			// Only Texture2D is served here, as a host-made 64 by 64 texture named after the file,
			// and other types give null; Unity's editor call loads whatever asset is stored at
			// that project path.
			if (!typeof(T).IsAssignableFrom(typeof(Texture2D))) return null;
			return (T)(Object)Host.Texture(Path.GetFileNameWithoutExtension(assetPath), 64, 64);
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return Host.DebugBuild; } }
		public static void Log(object message) { Host.Write("Log", message); }
		/// <summary>
		/// The context object is ignored here and in LogError; Unity uses it to select the object
		/// in the editor when the message is clicked.
		/// </summary>
		public static void Log(object message, Object context) { Host.Write("Log", message); }
		public static void LogError(object message, Object context) { Host.Write("Error", message); }
		internal static void LogException(Exception e)
		{
			string at = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
			Host.Write("Exception", e.GetType().Name + ": " + e.Message + " " + at);
		}
		/// <summary>
		/// Draws nothing in this stub; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
