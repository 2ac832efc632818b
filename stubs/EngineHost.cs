// Stands in for the Unity engine: the host's side of it. These calls are not Unity API; they let a
// program or a test play the engine's part:
//   Frame(dt) / Run(seconds)      step one frame, or frames for a span of unscaled time
//   Build(action)                 build a scene's objects: Awake/OnEnable run after the action,
//                                 once every field is set, as when Unity loads a scene
//   Prefab(name), UiObject(name)  a game object kept out of the scene (its copies are live),
//                                 or one with a RectTransform
//   Hold/Release/Press(key)       keys held, released, or pressed for one frame
//   SetAxis(name, value)          an input axis, until set again
//   MoveMouse(screen point), Click(screen point), ClickButton(text)
//                                 the mouse (screen pixels, y up) and a click: the button goes down
//                                 in the next frame and up in the one after, when GUI controls
//                                 answer it; ClickButton clicks the control drawn last frame with
//                                 that text
//   Gui                           the GUI calls recorded in the last frame's OnGUI
//   AddLayer(name, index)         a layer name that LayerMask.GetMask knows
//   exceptions                    what the scripts threw in this run: each is logged and ends
//                                 only the call that threw it, as in Unity
//   Reset()                       clear everything between tests; Stop() saves PlayerPrefs
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;

		/// <summary>Whether Debug.Log prints.</summary>
		public static bool log = true;

		public static readonly List<Exception> exceptions = new List<Exception>();

		public static void Frame(float dt = 0.02f)
		{
			Engine.Frame(dt);
		}

		public static void Run(float seconds, float dt = 0.02f)
		{
			for (float t = 0f; t < seconds - 1E-04f && !quit; t += dt)
			{
				Engine.Frame(dt);
			}
		}

		/// <summary>Frames until the condition holds or the time runs out; true if it held.</summary>
		public static bool RunUntil(Func<bool> condition, float seconds, float dt = 0.02f)
		{
			for (float t = 0f; t < seconds; t += dt)
			{
				if (condition())
				{
					return true;
				}
				Engine.Frame(dt);
			}
			return condition();
		}

		public static void Build(Action build)
		{
			Engine.building = true;
			try
			{
				build();
			}
			finally
			{
				Engine.FinishBuilding();
			}
		}

		/// <summary>Loads a scene now: the scene's name is set and sceneLoaded raised.</summary>
		public static void LoadScene(string name)
		{
			SceneManager.LoadScene(name);
			Engine.LoadNow();
		}

		public static string Scene
		{
			get { return Engine.sceneName; }
		}

		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.prefabRoot = true;
			return go;
		}

		public static GameObject UiObject(string name)
		{
			return new GameObject(name, true);
		}

		public static void Hold(KeyCode key)
		{
			Input.held.Add(key);
			Input.down.Add(key);
		}

		public static void Release(KeyCode key)
		{
			Input.held.Remove(key);
		}

		/// <summary>Down and held for the next frame only.</summary>
		public static void Press(KeyCode key)
		{
			Hold(key);
			Input.releaseAfterFrame.Add(key);
		}

		public static void SetAxis(string name, float value)
		{
			Input.axes[name] = value;
		}

		public static void MoveMouse(Vector2 screenPoint)
		{
			Input.mousePosition = new Vector3(screenPoint.x, screenPoint.y, 0f);
		}

		public static void Click(Vector2 screenPoint)
		{
			MoveMouse(screenPoint);
			Input.click = true;
			GUI.pendingClick = GuiPoint(Input.mousePosition);
		}

		/// <summary>Clicks the centre of the GUI control drawn last frame with this text; false if
		/// none was drawn.</summary>
		public static bool ClickButton(string text)
		{
			GuiCall call = GUI.lastFrame.FindLast(c => (c.kind == "Button" || c.kind == "Toggle") && c.text == text);
			if (call == null)
			{
				return false;
			}
			Vector2 centre = call.rect.center;
			Click(new Vector2(centre.x, Screen.height - centre.y));
			return true;
		}

		/// <summary>Screen pixels (y up) to GUI pixels (y down).</summary>
		internal static Vector2 GuiPoint(Vector3 screen)
		{
			return new Vector2(screen.x, Screen.height - screen.y);
		}

		public static IReadOnlyList<GuiCall> Gui
		{
			get { return GUI.lastFrame; }
		}

		public static void AddLayer(string name, int index)
		{
			LayerMask.names[name] = index;
		}

		public static void Stop()
		{
			PlayerPrefs.Save();
		}

		public static void Reset()
		{
			Engine.Reset();
			Input.Reset();
			GUI.lastFrame = new List<GuiCall>();
			GUI.drawing = new List<GuiCall>();
			GUI.click = null;
			GUI.pendingClick = null;
			GUI.depth = 0;
			Screen.Reset();
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			AudioListener.volume = 1f;
			Physics2D.Reset();
			Resources.Reset();
			SceneManager.Reset();
			PlayerPrefs.Load();
			global::Steam_Events.Reset();
			quit = false;
			exceptions.Clear();
		}
	}
}
