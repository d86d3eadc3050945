// Stand-in for Unity's engine: objects, components, behaviours and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		internal readonly int id = nextId++;
		internal bool destroyed;
		string m_name = "";
		public virtual string name { get { return m_name; } set { m_name = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return id; }

		public static void Destroy(Object o)
		{
			if (o) Scene.pendingDestroy.Add(o);
		}
		public static void DestroyImmediate(Object o)
		{
			if (o) Scene.DestroyNow(o);
		}
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			if (go) go.transform.Root.gameObject.keep = true;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Scene.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject clone = Scene.Clone(source, position, rotation);
			if (original is GameObject) return clone;
			return clone.components[source.components.IndexOf((Component)original)];
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;
		public GameObject gameObject { get { return go; } }
		// A component's name is its GameObject's, as in Unity.
		public override string name { get { return go.name; } set { go.name = value; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Light light { get { return go.light; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.Get(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		internal virtual void Advance(float dt) { }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (go != null && go.activeInHierarchy && awoken) Scene.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal readonly List<Routine> routines = new List<Routine>();
		internal readonly List<Repeat> repeats = new List<Repeat>();

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartRoutine(routine, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Scene.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!", this); return null; }
			object r = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : new object[0]);
			return r is IEnumerator ? StartRoutine((IEnumerator)r, methodName) : null;
		}
		Coroutine StartRoutine(IEnumerator e, string name)
		{
			Routine r = new Routine { owner = this, stack = new Stack<IEnumerator>(), name = name, handle = new Coroutine() };
			r.stack.Push(e);
			routines.Add(r);
			r.Step();
			return r.handle;
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Routine r in routines.ToArray()) if (r.name == methodName) r.Finish();
		}
		public void StopAllCoroutines() { foreach (Routine r in routines.ToArray()) r.Finish(); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			repeats.Add(new Repeat { name = methodName, next = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke(string methodName) { repeats.RemoveAll(r => r.name == methodName); }
		public bool IsInvoking(string methodName) { return repeats.Any(r => r.name == methodName); }

		internal void RunRoutinesAndInvokes()
		{
			foreach (Routine r in routines.ToArray()) if (!r.done && r.Ready()) r.Step();
			foreach (Repeat rep in repeats.ToArray())
			{
				if (Time.time + 1e-5f < rep.next || !repeats.Contains(rep)) continue;
				rep.next += rep.rate <= 0 ? float.PositiveInfinity : rep.rate;
				if (rep.rate <= 0) repeats.Remove(rep);
				Scene.Send(this, rep.name);
			}
		}

		internal class Repeat { public string name; public float next, rate; }

		internal class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack;
			public string name;
			public Coroutine handle;
			public bool done;
			object waiting;
			float wakeAt;

			public bool Ready()
			{
				if (waiting is Coroutine) return ((Coroutine)waiting).done;
				if (waiting is WaitForSeconds) return Time.time + 1e-5f >= wakeAt;
				if (waiting is AsyncOperation) return ((AsyncOperation)waiting).done;
				return true;
			}
			public void Finish()
			{
				done = true;
				handle.done = true;
				owner.routines.Remove(this);
			}
			public void Step()
			{
				waiting = null;
				while (stack.Count > 0)
				{
					IEnumerator top = stack.Peek();
					bool more;
					try { more = top.MoveNext(); }
					catch (Exception e) { Debug.LogException(e); Finish(); return; }
					if (done) return;
					if (!more) { stack.Pop(); continue; }
					object y = top.Current;
					if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
					waiting = y;
					if (y is WaitForSeconds) wakeAt = Time.time + ((WaitForSeconds)y).seconds;
					return;
				}
				Finish();
			}
		}
	}

	public sealed class Coroutine { internal bool done; }

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum Space { World = 0, Self = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true, keep;
		Transform m_transform;
		/// <summary>
		/// Any string is taken as a tag here, and FindGameObjectWithTag gives null for a tag that
		/// no object has. Unity throws for a tag not defined in its tag list, both when setting it
		/// and when finding by it.
		/// </summary>
		public string tag { get; set; }
		public int layer { get; set; }

		public GameObject(string name)
		{
			this.name = name;
			tag = "Untagged";
			m_transform = new Transform();
			m_transform.go = this;
			m_transform.awoken = true;
			components.Add(m_transform);
			Scene.objects.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		/// <summary>
		/// This is internal here, so game scripts cannot read it, unlike Unity, where
		/// activeInHierarchy is a public property.
		/// </summary>
		internal bool activeInHierarchy
		{
			get { return !destroyed && activeSelfFlag && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			if (was != activeInHierarchy) Scene.ActivationChanged(this, activeInHierarchy);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		internal Component Get(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)Get(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
		}
		internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform t in m_transform.children.ToArray())
				foreach (GameObject g in t.gameObject.SelfAndDescendants(includeInactive)) yield return g;
		}
		public T GetComponentInChildren<T>()
		{
			foreach (GameObject g in SelfAndDescendants(false))
			{
				Component c = g.Get(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}
		public T[] GetComponentsInChildren<T>()
		{
			return SelfAndDescendants(false).SelectMany(g => g.GetComponents<T>()).ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)Add(typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = Scene.FindType(className);
			if (t == null) { Debug.LogError("AddComponent: class '" + className + "' not found", this); return null; }
			return Add(t);
		}
		internal Component Add(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.type != null && Get(rc.type) == null && !rc.type.IsAbstract) Add(rc.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (activeInHierarchy && !Scene.loading) Scene.Wake(c);
			return c;
		}

		public void SendMessage(string methodName, SendMessageOptions options) { Message(methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Message(methodName, value, true, options); }
		void Message(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && Scene.Send(c, methodName, value, hasValue)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!", this);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject root in Scene.objects.ToArray())
				{
					if (root.destroyed || !root.activeInHierarchy || root.transform.parent != null || root.name != parts[0]) continue;
					Transform t = root.transform;
					for (int i = 1; i < parts.Length && t != null; i++) t = t.children.FirstOrDefault(ch => ch.name == parts[i] && ch.gameObject.activeInHierarchy);
					if (t != null) return t.gameObject;
				}
				return null;
			}
			return Scene.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Scene.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.tag == tag);
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lpos, lscale = Vector3.one;
		Quaternion lrot = Quaternion.identity;

		internal Transform Root { get { return m_parent == null ? this : m_parent.Root; } }
		public Transform parent
		{
			get { return m_parent; }
			// World position and rotation are kept, but local scale is left as it is, so world
			// scale changes under a scaled parent. Unity keeps world scale as well.
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (m_parent != null) m_parent.children.Remove(this);
				m_parent = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		public bool IsChildOf(Transform t)
		{
			for (Transform p = this; p != null; p = p.m_parent) if (p == t) return true;
			return false;
		}

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Quaternion localRotation { get { return lrot; } set { lrot = value.Normalized(); } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }
		public Vector3 localEulerAngles { get { return lrot.eulerAngles; } set { lrot = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return m_parent == null ? lscale : Vector3.Scale(m_parent.lossyScale, lscale); } }

		public Vector3 position
		{
			get { return m_parent == null ? lpos : m_parent.position + m_parent.rotation * Vector3.Scale(m_parent.lossyScale, lpos); }
			set
			{
				if (m_parent == null) { lpos = value; return; }
				Vector3 s = m_parent.lossyScale;
				Vector3 v = m_parent.rotation.Inverse() * (value - m_parent.position);
				lpos = new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
			}
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? lrot : (m_parent.rotation * lrot).Normalized(); }
			set { lrot = m_parent == null ? value.Normalized() : (m_parent.rotation.Inverse() * value).Normalized(); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 InverseTransformDirection(Vector3 direction) { return rotation.Inverse() * direction; }
		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : rotation * translation; }
		public void Rotate(Vector3 eulerAngles) { localRotation = lrot * Quaternion.Euler(eulerAngles); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 axis, float angle) { localRotation = lrot * Quaternion.AngleAxis(angle, axis); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d);
		}
	}

	// Attributes the scripts carry for the editor; they change nothing at run time.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
	public abstract class PropertyAttribute : Attribute { }
	/// <summary>
	/// The constructor arguments of these attributes are dropped here. Unity's attributes keep them
	/// in public fields (min and max, tooltip, header, height).
	/// </summary>
	public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
	public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }
	public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } }
}
