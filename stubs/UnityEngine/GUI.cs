// Stand-in for Unity's engine: the immediate-mode GUI. Each control is recorded for the host to read,
// and a control answers a click that the host put at a screen point for this frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

	public class GUIContent
	{
		internal string text;
		public GUIContent(string text) { this.text = text; }
	}

	public sealed class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; } = Color.white;
	}

	public sealed class GUIStyle
	{
		internal string styleName = "";
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			styleName = other.styleName;
			fontSize = other.fontSize;
			font = other.font;
			normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
		}
		public int fontSize { get; set; }
		public Font font { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public RectOffset padding { get; set; } = new RectOffset();
		public static GUIStyle none { get { return new GUIStyle { styleName = "none" }; } }
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }
		// A size from the text's length: half the font size (7 by default) a character, one line high.
		public Vector2 CalcSize(GUIContent content)
		{
			int size = fontSize > 0 ? fontSize : 14;
			int chars = content == null || content.text == null ? 0 : content.text.Length;
			return new Vector2(chars * size / 2f + padding.left + padding.right, size + 6 + padding.top + padding.bottom);
		}
	}

	public sealed class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s;
			// An unknown name gets a fresh empty style, stored for later calls. Unity's GetStyle
			// instead logs a warning and returns the skin's error style.
			if (!styles.TryGetValue(styleName, out s)) styles[styleName] = s = new GUIStyle { styleName = styleName };
			return s;
		}
		public GUIStyle label { get { return GetStyle("label"); } }
	}

	public sealed class GUILayoutOption
	{
		internal bool isWidth;
		internal float value;
	}

	public sealed class Event
	{
		internal static readonly Event instance = new Event();
		public static Event current { get { return instance; } }
		public int button { get { return GUI.clickButton; } }
		public Vector2 mousePosition { get { return GUI.Local(GUI.mouse); } }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Matrix4x4 r = new Matrix4x4();
			r.SetTRS(Vector3.zero, Quaternion.Euler(new Vector3(0, 0, angle)), Vector3.one);
			Matrix4x4 to = Matrix4x4.identity, back = Matrix4x4.identity;
			to.tx = pivotPoint.x; to.ty = pivotPoint.y;
			back.tx = -pivotPoint.x; back.ty = -pivotPoint.y;
			GUI.matrix = Matrix4x4.Mul(Matrix4x4.Mul(to, Matrix4x4.Mul(r, back)), GUI.matrix);
		}
	}

	public static class GUI
	{
		internal class Group { public Vector2 origin; public float cursor, width; public Group parent; }

		static readonly Stack<Group> groups = new Stack<Group>();
		static GUISkin defaultSkin = new GUISkin(), m_skin;
		internal static Vector2 mouse;
		internal static Vector2? click;
		internal static int clickButton;
		internal static List<Host.GUIItem> drawn = new List<Host.GUIItem>();

		/// <summary>
		/// The depth is only stored here and orders nothing. In Unity it decides which script's
		/// OnGUI controls are drawn on top.
		/// </summary>
		public static int depth { get; set; }
		public static Color color { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static GUISkin skin { get { return m_skin ?? defaultSkin; } set { m_skin = value; } }

		internal static void BeginFrame() { drawn = new List<Host.GUIItem>(); }
		internal static void BeginBehaviour()
		{
			groups.Clear();
			matrix = Matrix4x4.identity;
			color = Color.white;
			contentColor = Color.white;
			depth = 0;
			m_skin = null;
		}
		internal static void EndFrame() { click = null; clickButton = 0; groups.Clear(); }
		internal static void Reset() { EndFrame(); BeginBehaviour(); defaultSkin = new GUISkin(); drawn = new List<Host.GUIItem>(); mouse = new Vector2(0, 0); }

		static Vector2 Origin { get { return groups.Count == 0 ? new Vector2(0, 0) : groups.Peek().origin; } }
		internal static Vector2 Local(Vector2 screen)
		{
			Vector2 p = matrix.Unapply(screen);
			return new Vector2(p.x - Origin.x, p.y - Origin.y);
		}

		static void Record(string kind, Rect r, string text, Texture tex, GUIStyle style)
		{
			Vector2 o = Origin;
			Vector2 a = matrix.Apply(new Vector2(o.x + r.x, o.y + r.y));
			Vector2 b = matrix.Apply(new Vector2(o.x + r.x + r.width, o.y + r.y + r.height));
			drawn.Add(new Host.GUIItem
			{
				Kind = kind, Text = text, Texture = tex != null ? tex.name : style != null && style.normal.background != null ? style.normal.background.name : null, Style = style == null ? null : style.styleName,
				X = Math.Min(a.x, b.x), Y = Math.Min(a.y, b.y), W = Math.Abs(b.x - a.x), H = Math.Abs(b.y - a.y),
				// Text is tinted by the content colour too, as Unity tints it.
				Color = text == null ? color : new Color(color.r * contentColor.r, color.g * contentColor.g, color.b * contentColor.b, color.a * contentColor.a),
			});
		}
		// The click, in the rect's own coordinates, when it falls inside; the control takes it.
		static Vector2? Hit(Rect r)
		{
			if (click == null) return null;
			Vector2 p = Local(click.Value);
			if (!r.Contains(p)) return null;
			click = null;
			return new Vector2(p.x - r.x, p.y - r.y);
		}

		public static void Label(Rect position, string text) { Record("Label", position, text, null, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, null, style); }
		public static void Label(Rect position, Texture image) { Record("Label", position, null, image, skin.label); }
		public static void Box(Rect position, string text) { Record("Box", position, text, null, skin.GetStyle("box")); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, null, style); }
		public static void Box(Rect position, Texture image) { Record("Box", position, null, image, skin.GetStyle("box")); }
		public static void Box(Rect position, Texture image, GUIStyle style) { Record("Box", position, null, image, style); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, null, image, null); }
		/// <summary>
		/// The scale mode is ignored, and the image is recorded over the whole rect. Unity
		/// stretches, crops or fits it as the mode says.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Record("Texture", position, null, image, null); }
		/// <summary>
		/// The texture coordinates and alpha blending are ignored, so the whole image is recorded.
		/// Unity draws only the given part of it.
		/// </summary>
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend) { Record("Texture", position, null, image, null); }

		public static bool Button(Rect position, string text) { return Button(position, text, null, skin.GetStyle("button")); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text, null, style); }
		public static bool Button(Rect position, Texture image) { return Button(position, null, image, skin.GetStyle("button")); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, null, image, style); }
		/// <summary>
		/// The host's click counts in the frame it is given, with no separate press and release.
		/// Unity's Button returns true when the mouse is released over a rect it was pressed in.
		/// </summary>
		internal static bool Button(Rect position, string text, Texture image, GUIStyle style)
		{
			Record("Button", position, text, image, style);
			return Hit(position) != null;
		}
		public static bool Toggle(Rect position, bool value, Texture image)
		{
			Record("Toggle", position, value ? "on" : "off", image, skin.GetStyle("toggle"));
			return Hit(position) != null ? !value : value;
		}
		public static int Toolbar(Rect position, int selected, Texture[] images, GUIStyle style)
		{
			Record("Toolbar", position, selected.ToString(), null, style);
			Vector2? p = Hit(position);
			if (p == null || images == null || images.Length == 0) return selected;
			return Math.Min(images.Length - 1, (int)(p.Value.x / (position.width / images.Length)));
		}
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Record("Slider", position, value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture), null, skin.GetStyle("horizontalslider"));
			Vector2? p = Hit(position);
			if (p == null) return value;
			return leftValue + (rightValue - leftValue) * Mathf.Clamp(p.Value.x / position.width, 0, 1);
		}

		/// <summary>
		/// Controls inside are offset by the group's corner, but they are not clipped to it, and
		/// clicks outside it are not kept from them. Unity clips them to the group.
		/// </summary>
		public static void BeginGroup(Rect position) { PushLayout(position, 0); }
		public static void EndGroup() { PopLayout(); }

		internal static void PushLayout(Rect? area, float width)
		{
			if (area != null)
			{
				Vector2 o = Origin;
				groups.Push(new Group { origin = new Vector2(o.x + area.Value.x, o.y + area.Value.y), width = area.Value.width });
			}
			else
			{
				Group top = groups.Count > 0 ? groups.Peek() : null;
				groups.Push(new Group { origin = Origin, width = width > 0 ? width : top == null ? Screen.width : top.width, parent = top, cursor = top == null ? 0 : top.cursor });
			}
		}
		internal static void PopLayout()
		{
			if (groups.Count == 0) return;
			Group g = groups.Pop();
			if (g.parent != null) g.parent.cursor = Math.Max(g.parent.cursor, g.cursor);
		}
		// Places a layout item under the previous one in the current area.
		internal static Rect Next(float height, GUILayoutOption[] options)
		{
			float w = -1, h = height;
			if (options != null)
				foreach (GUILayoutOption o in options) { if (o.isWidth) w = o.value; else h = o.value; }
			Group g = groups.Count > 0 ? groups.Peek() : null;
			float y = g == null ? 0 : g.cursor;
			Rect r = new Rect(0, y, w >= 0 ? w : g == null ? Screen.width : g.width, h);
			if (g != null) g.cursor += h;
			return r;
		}
		internal static void Advance(float pixels) { if (groups.Count > 0) groups.Peek().cursor += pixels; }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption { isWidth = true, value = width }; }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption { value = height }; }
		public static void BeginArea(Rect screenRect) { GUI.PushLayout(screenRect, 0); }
		public static void BeginArea(Rect screenRect, Texture image) { GUI.PushLayout(screenRect, 0); GUI.DrawTexture(new Rect(0, 0, screenRect.width, screenRect.height), image); }
		public static void EndArea() { GUI.PopLayout(); }
		public static void BeginVertical(params GUILayoutOption[] options) { GUI.PushLayout(null, Width(options)); }
		public static void EndVertical() { GUI.PopLayout(); }
		public static void EndHorizontal() { GUI.PopLayout(); }
		/// <summary>
		/// Nothing scrolls or is clipped here: the position comes back as given. Unity returns it
		/// moved by the user's scrolling.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { GUI.PushLayout(null, Width(options)); return scrollPosition; }
		public static void EndScrollView() { GUI.PopLayout(); }
		public static void Space(float pixels) { GUI.Advance(pixels); }
		static float Width(GUILayoutOption[] options) { GUILayoutOption w = options == null ? null : options.FirstOrDefault(o => o.isWidth); return w == null ? 0 : w.value; }

		/// <summary>
		/// Layout controls here stack one under another, 20 pixels high and as wide as the area
		/// unless options say otherwise, with no margins. Unity sizes each from its style and
		/// content.
		/// </summary>
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(GUI.Next(20, options), text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(GUI.Next(20, options), text, style); }
		public static void Box(Texture image, params GUILayoutOption[] options) { GUI.Box(GUI.Next(20, options), image); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(GUI.Next(20, options), text, null, style); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return GUI.Button(GUI.Next(20, options), null, image, GUI.skin.GetStyle("button")); }
	}
}
