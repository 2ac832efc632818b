using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part for the title scene and no more. It builds "mainmenu", runs
/// frames, prints the text the screen shows whenever it changes (the language label, the reset
/// warning while its image shows, the credits while the title sprite shows, then the GUI's
/// buttons and labels), and takes typed lines:
///   click TEXT      click the button or toggle drawn with that text
///   key NAME        press a key (a KeyCode name: Return, Escape, LeftShift, Q, ...)
///   axis NAME VALUE set an input axis (Jump, MenuVert, MenuHor, ...) and run one frame; 0
///                   releases it
///   language N      choose entry N of the language list (0 English, 1 Russian)
///   wait SECONDS    let time pass
///   quit            stop
/// It prints the scene the game loads next and stops there, or at Application.Quit. PlayerPrefs
/// persist between runs in playerprefs.txt beside it.
/// </summary>
public static class Program
{
	static readonly Dictionary<string, string> shown = new Dictionary<string, string>();

	public static int Main()
	{
		EngineHost.Reset();
		SceneManager.sceneLoaded += delegate(Scene scene, LoadSceneMode mode)
		{
			if (scene.name == "mainmenu")
			{
				TitleScene.Build();
			}
		};
		EngineHost.LoadScene("mainmenu");
		Step(0.1f);
		string line;
		while (!EngineHost.quit && EngineHost.Scene == "mainmenu" && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			string rest = words.Length > 1 ? words[1] : string.Empty;
			switch (words[0])
			{
			case "click":
				if (!EngineHost.ClickButton(rest))
				{
					Console.WriteLine("no button \"" + rest + "\" on the screen");
				}
				Step(0.3f);
				break;
			case "key":
				KeyCode key;
				if (Enum.TryParse(rest, true, out key))
				{
					EngineHost.Press(key);
				}
				else
				{
					Console.WriteLine("no key " + rest);
				}
				Step(0.3f);
				break;
			case "axis":
				string[] parts = rest.Split(' ');
				float value;
				if (parts.Length == 2 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				{
					EngineHost.SetAxis(parts[0], value);
				}
				Step(0f);
				break;
			case "language":
				int entry;
				int.TryParse(rest, out entry);
				GameObject.Find("langDrop").GetComponent<Dropdown>().value = entry;
				Step(0.3f);
				break;
			case "wait":
				float seconds;
				float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
				Step(seconds);
				break;
			case "quit":
				EngineHost.quit = true;
				break;
			default:
				Console.WriteLine("commands: click TEXT, key NAME, axis NAME VALUE, language N, wait SECONDS, quit");
				break;
			}
		}
		// At the end of the input, a scene load already started (after the fade) still happens.
		Step(3f);
		if (EngineHost.Scene != "mainmenu")
		{
			Console.WriteLine("the game loads scene: " + EngineHost.Scene);
		}
		EngineHost.Stop();
		return 0;
	}

	/// <summary>Runs frames for the span, printing the screen when it changes.</summary>
	static void Step(float seconds)
	{
		for (float t = 0f; t < seconds + 0.01f && !EngineHost.quit && EngineHost.Scene == "mainmenu"; t += 0.02f)
		{
			EngineHost.Frame();
			Print();
		}
	}

	static void Print()
	{
		if (EngineHost.Scene != "mainmenu")
		{
			return;
		}
		GameObject warning = GameObject.Find("warning");
		Show("lang", GameObject.Find("lang").GetComponent<Text>().text);
		Show("warning", warning.GetComponent<RawImage>().enabled ? warning.GetComponentInChildren<Text>().text : string.Empty);
		Show("credits", GameObject.Find("title").GetComponent<SpriteRenderer>().enabled ? GameObject.Find("credits").GetComponent<TextMesh>().text : string.Empty);
		List<string> texts = new List<string>();
		foreach (GuiCall call in EngineHost.Gui)
		{
			if (call.text.Length > 0 && call.kind != "Texture" && call.kind != "Slider")
			{
				texts.Add("[" + call.text.Replace("\n", " ") + "]");
			}
			else if (call.kind == "Slider")
			{
				texts.Add("<" + Math.Round(double.Parse(call.text, CultureInfo.InvariantCulture), 1).ToString(CultureInfo.InvariantCulture) + ">");
			}
		}
		Show("gui", string.Join(" ", texts));
	}

	/// <summary>Prints a part of the screen when its text changes and is not empty.</summary>
	static void Show(string part, string text)
	{
		string last;
		if (!shown.TryGetValue(part, out last) || last != text)
		{
			shown[part] = text;
			if (text.Length > 0)
			{
				Console.WriteLine(text);
			}
		}
	}
}
