// Stands in for the Unity engine: the immediate-mode GUI. Every call made in OnGUI is recorded for
// the frame (kind, rect, text or texture name, tooltip) so that the host can read what the screen
// shows; Button and Toggle answer the host's click of that frame when it falls inside their rect,
// and HorizontalSlider maps a click into its range.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GuiCall
	{
		public string kind;
		public Rect rect;
		public string text;
		public string tooltip;
		public GUIStyle style;

		public override string ToString()
		{
			return kind + " \"" + text + "\"";
		}
	}

	public class GUIStyle
	{
		public string name = string.Empty;
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle toggle = new GUIStyle { name = "toggle" };
		public GUIStyle horizontalSlider = new GUIStyle { name = "horizontalslider" };
		public GUIStyle horizontalSliderThumb = new GUIStyle { name = "horizontalsliderthumb" };
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	public class GUIContent
	{
		public string text;
		public Texture image;
		public string tooltip;

		public GUIContent(string text, Texture image, string tooltip)
		{
			this.text = text;
			this.image = image;
			this.tooltip = tooltip;
		}
	}

	public static class GUI
	{
		internal static List<GuiCall> drawing = new List<GuiCall>();
		internal static List<GuiCall> lastFrame = new List<GuiCall>();
		/// <summary>The host's click, in GUI coordinates (y down), or null. As in Unity, a control
		/// answers the release: the frame after the mouse went down (pending until then).</summary>
		internal static Vector2? click;
		internal static Vector2? pendingClick;

		public static int depth { get; set; }

		/// <summary>The tooltip of the control under the mouse, among those drawn so far.</summary>
		public static string tooltip
		{
			get
			{
				Vector2 mouse = EngineHost.GuiPoint(Input.mousePosition);
				for (int i = drawing.Count - 1; i >= 0; i--)
				{
					if (!string.IsNullOrEmpty(drawing[i].tooltip) && drawing[i].rect.Contains(mouse))
					{
						return drawing[i].tooltip;
					}
				}
				return string.Empty;
			}
			set
			{
			}
		}

		internal static void BeginFrame()
		{
			drawing = new List<GuiCall>();
		}

		internal static void EndFrame()
		{
			lastFrame = drawing;
			click = pendingClick;
			pendingClick = null;
		}

		static GuiCall Record(string kind, Rect position, string text, GUIStyle style, string tip = null)
		{
			GuiCall call = new GuiCall { kind = kind, rect = position, text = text ?? string.Empty, style = style, tooltip = tip };
			drawing.Add(call);
			return call;
		}

		/// <summary>True once for the first control drawn under the click.</summary>
		static bool Clicked(Rect position)
		{
			if (click.HasValue && position.Contains(click.Value))
			{
				click = null;
				return true;
			}
			return false;
		}

		static string Name(Texture image)
		{
			return image == null ? string.Empty : image.name;
		}

		public static void Label(Rect position, string text)
		{
			Record("Label", position, text, null);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("Label", position, text, style);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Record("Box", position, text, style);
		}

		public static void Box(Rect position, Texture image, GUIStyle style)
		{
			Record("Box", position, Name(image), style);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Record("Texture", position, Name(image), null);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Record("Button", position, text, style);
			return Clicked(position);
		}

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			Record("Button", position, Name(image), style);
			return Clicked(position);
		}

		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			Record("Button", position, string.IsNullOrEmpty(content.text) ? Name(content.image) : content.text, style, content.tooltip);
			return Clicked(position);
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			Record("Toggle", position, text, style);
			return Clicked(position) ? !value : value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			Record("Slider", position, value.ToString(System.Globalization.CultureInfo.InvariantCulture), slider);
			if (click.HasValue && position.Contains(click.Value))
			{
				float at = (click.Value.x - position.x) / position.width;
				click = null;
				return leftValue + at * (rightValue - leftValue);
			}
			return value;
		}
	}
}
