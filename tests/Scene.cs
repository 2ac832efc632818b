using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the scripts keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for the tests: resets the engine and the scripts' static state before each
/// test, and builds the few objects a scene needs, named, tagged and wired as the scripts expect.
/// A test fails if a script threw and the test did not take the exception from
/// EngineHost.exceptions.
/// </summary>
public abstract class Scene : IDisposable
{
	static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-tests-prefs-" + Environment.ProcessId + ".txt");

	protected Scene()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		File.Delete(prefsFile);
		EngineHost.log = false;
		EngineHost.Reset();
		Localization.language = "ru";
		Localization.levels = Localization.menu = Localization.main = null;
		CustomInput.keys = new KeyCode[] { KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D, KeyCode.LeftShift, KeyCode.J, KeyCode.L, KeyCode.Escape, KeyCode.K, KeyCode.I };
		GameData.text = null;
		GameData.gems = null;
		GameData.gemsCount = null;
		GameData.freeGems = null;
		AchievChecking.Clear();
	}

	public void Dispose()
	{
		Assert.Empty(EngineHost.exceptions);
	}

	/// <summary>A game object with the given components, added in order.</summary>
	public static GameObject Make(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in components)
		{
			go.AddComponent(t);
		}
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	/// <summary>The main camera: Camera, AudioSource and the screen-transition effect, plus the
	/// given components.</summary>
	public static GameObject MainCamera(params Type[] components)
	{
		GameObject cam = Make("Main Camera", typeof(Camera), typeof(AudioSource), typeof(ScreenTransitionImageEffect));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		foreach (Type t in components)
		{
			cam.AddComponent(t);
		}
		return cam;
	}

	/// <summary>A skin with as many custom styles as the scripts index.</summary>
	public static GUISkin Skin()
	{
		return TitleScene.Skin();
	}

	public static bool Shows(string text)
	{
		foreach (GuiCall c in EngineHost.Gui)
		{
			if (c.text == text)
			{
				return true;
			}
		}
		return false;
	}
}
