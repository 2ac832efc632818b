// Stands in for the Unity engine: time, input and the screen. Input is state that the host sets
// through EngineHost: keys held, keys pressed this frame, axes by name, the mouse and its click.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		A = 97,
		D = 100,
		I = 105,
		J = 106,
		K = 107,
		L = 108,
		Q = 113,
		R = 114,
		S = 115,
		W = 119,
		F2 = 283,
		LeftShift = 304,
		LeftAlt = 308
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> releaseAfterFrame = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool click;
		internal static GameObject hovered;
		/// <summary>Set by ResetInputAxes: nothing reads as pressed until the frame ends.</summary>
		internal static bool reset;

		public static Vector3 mousePosition { get; internal set; }

		public static bool anyKeyDown
		{
			get { return !reset && (down.Count > 0 || click); }
		}

		public static bool GetKey(KeyCode key)
		{
			return !reset && held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return !reset && down.Contains(key);
		}

		/// <summary>By the key's name, e.g. "r".</summary>
		public static bool GetKeyDown(string name)
		{
			return Enum.TryParse(name, true, out KeyCode key) && GetKeyDown(key);
		}

		public static float GetAxis(string axisName)
		{
			return !reset && axes.TryGetValue(axisName, out float v) ? v : 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			return GetAxis(axisName);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && click;
		}

		/// <summary>For the rest of the frame every key and axis reads as released.</summary>
		public static void ResetInputAxes()
		{
			reset = true;
		}

		internal static void Reset()
		{
			axes.Clear();
			held.Clear();
			down.Clear();
			reset = false;
			releaseAfterFrame.Clear();
			click = false;
			hovered = null;
			mousePosition = Vector3.zero;
		}

		/// <summary>Before Update: OnMouseEnter/Exit as the mouse moves over a collider, and
		/// OnMouseDown when it is clicked there.</summary>
		internal static void SendMouseEvents()
		{
			Camera cam = Camera.main;
			if (cam == null)
			{
				return;
			}
			Collider2D under = Physics2D.ColliderAt(cam.ScreenToWorldPoint(mousePosition));
			GameObject now = under == null ? null : under.gameObject;
			if (hovered != now)
			{
				if (hovered != null)
				{
					Engine.SendTo(hovered, "OnMouseExit", null);
				}
				hovered = now;
				if (now != null)
				{
					Engine.SendTo(now, "OnMouseEnter", null);
				}
			}
			if (click && now != null)
			{
				Engine.SendTo(now, "OnMouseDown", null);
			}
		}

		internal static void EndFrame()
		{
			reset = false;
			down.Clear();
			click = false;
			foreach (KeyCode k in releaseAfterFrame)
			{
				held.Remove(k);
			}
			releaseAfterFrame.Clear();
		}
	}

	/// <summary>The GUI event: it carries the key pressed this frame.</summary>
	public sealed class Event
	{
		public static Event current
		{
			get
			{
				Event e = new Event();
				foreach (KeyCode k in Input.down)
				{
					e.isKey = true;
					e.keyCode = k;
				}
				return e;
			}
		}

		public bool isKey { get; private set; }
		public KeyCode keyCode { get; private set; }

		public override string ToString()
		{
			return isKey ? "Event:KeyDown Character:\\0 Modifiers:None KeyCode:" + keyCode : "Event:Layout";
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;

		public static Resolution currentResolution
		{
			get { return new Resolution { width = 1920, height = 1080 }; }
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}

		internal static void Reset()
		{
			width = 1920;
			height = 1080;
		}
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			if (EngineHost.log)
			{
				Console.WriteLine(message);
			}
		}

		/// <summary>Writes the exception as Unity's console does, and keeps it for the host.</summary>
		public static void LogException(Exception exception)
		{
			EngineHost.exceptions.Add(exception);
			Log(exception);
		}
	}

	public static class Application
	{
		/// <summary>Saves PlayerPrefs and tells the host to stop.</summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			EngineHost.quit = true;
		}
	}
}
