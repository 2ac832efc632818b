/*
 * Drives the title scene through EngineHost. The constructor hooks sceneLoaded so every load of
 * "mainmenu" is rebuilt by TitleScene.Build. Title loads that scene and reads the menu strings,
 * and Click presses a drawn button by its label, then lets 0.3 s pass. Tests check scene changes,
 * saved PlayerPrefs, key bindings, localized text and the GUI calls recorded in EngineHost.Gui.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The title scene: MainMeny, Achievements, Localization and CustomInput.</summary>
public class TitleTests : Scene
{
	string[] menu;

	public TitleTests()
	{
		// The handler stays subscribed, so a second Title in the same test rebuilds the scene
		// again.
		SceneManager.sceneLoaded += delegate(UnityEngine.SceneManagement.Scene s, LoadSceneMode m)
		{
			if (s.name == "mainmenu")
			{
				TitleScene.Build();
			}
		};
	}

	void Title()
	{
		EngineHost.LoadScene("mainmenu");
		EngineHost.Run(0.1f);
		// Read after the title has started, since the title sets the language the strings come
		// from.
		menu = Localization.GetTextData("menu");
	}

	void Click(string text)
	{
		Assert.True(EngineHost.ClickButton(text), "no button " + text);
		EngineHost.Run(0.3f);
	}

	static MainMeny Menu
	{
		get { return GameObject.Find("ach").GetComponent<MainMeny>(); }
	}

	[Fact]
	public void PlayOpensTheCutsceneFirstThenTheMap()
	{
		Title();
		// The first six menu strings are the six buttons, in order.
		Assert.Equal(menu.Take(6), EngineHost.Gui.Where(c => c.kind == "Button").Select(c => c.text));
		Click(menu[0]);
		EngineHost.RunUntil(() => EngineHost.Scene != "mainmenu", 3f);
		Assert.Equal("cutscene1", EngineHost.Scene);
		// The first Play goes to cutscene1 and sets newgame. The second, with newgame now 1, goes
		// straight to the map, menu[4] opens the tutorial and menu[5] quits.
		Assert.Equal(1, PlayerPrefs.GetInt("newgame"));

		Title();
		Click(menu[0]);
		EngineHost.RunUntil(() => EngineHost.Scene != "mainmenu", 3f);
		Assert.Equal("menu", EngineHost.Scene);

		Title();
		Click(menu[4]);
		EngineHost.RunUntil(() => EngineHost.Scene != "mainmenu", 3f);
		Assert.Equal("tutorial", EngineHost.Scene);

		Title();
		Click(menu[5]);
		Assert.True(EngineHost.quit);
	}

	[Fact]
	public void PlayFadesOutAndHidesTheMenu()
	{
		Title();
		EngineHost.Run(1f);
		Assert.Equal(0f, Camera.main.GetComponent<ScreenTransitionImageEffect>().maskValue, 2);
		Click(menu[0]);
		// Play removes all GUI at once, then the mask goes from 0 to full within 1 s.
		Assert.Empty(EngineHost.Gui);
		EngineHost.Run(1f);
		Assert.Equal(1f, Camera.main.GetComponent<ScreenTransitionImageEffect>().maskValue, 2);
	}

	[Fact]
	public void OptionsSaveTheResolutionAndVolumes()
	{
		Title();
		Click(menu[1]);
		GuiCall slider = EngineHost.Gui.First(c => c.kind == "Slider");
		// The slider's right end is the last table entry, 2560x1440; Return applies it.
		EngineHost.Click(new Vector2(slider.rect.x + slider.rect.width - 1f, Screen.height - slider.rect.y - 1f));
		EngineHost.Frame();
		EngineHost.Press(KeyCode.Return);
		EngineHost.Run(0.3f);
		Assert.Equal(2560, PlayerPrefs.GetInt("screenX"));
		Assert.Equal(1440, PlayerPrefs.GetInt("screenY"));
		Assert.Equal(1440, Screen.height);

		GuiCall sound = EngineHost.Gui.Where(c => c.kind == "Slider").ElementAt(1);
		// GUI rects count y down from the top and mouse positions count up from the bottom, hence
		// Screen.height - rect.y. A click a quarter along the bar sets a volume of 0.25.
		EngineHost.Click(new Vector2(sound.rect.x + sound.rect.width / 4f, Screen.height - sound.rect.y - 1f));
		EngineHost.Run(0.1f);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("volume"), 2);
		Assert.Equal(0.25f, AudioListener.volume, 2);

		// The music volume follows the axis while its row is chosen, and stops at 0.
		EngineHost.SetAxis("MenuVert", 1f);
		// Waits until the menu[10] row is drawn in custom19.
		EngineHost.RunUntil(() => EngineHost.Gui.Any(c => c.text == menu[10] && c.style.name == "custom19"), 2f);
		EngineHost.SetAxis("MenuVert", 0f);
		EngineHost.SetAxis("MenuHor", -1f);
		EngineHost.Run(3f);
		Assert.Equal(0f, PlayerPrefs.GetFloat("musVolume"));
		Assert.Equal(0f, Camera.main.GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void ControlsRebindAKeyAndKeepTheAlwaysRunChoice()
	{
		Title();
		Click(menu[1]);
		// Options, then menu[15], then menu[6] reach the key list; pressing Q after choosing
		// action 8 binds slot 8.
		Click(menu[15]);
		Click(menu[6]);
		string[] actions = Localization.GetTextData("keys");
		Assert.True(EngineHost.ClickButton(actions[8]));
		EngineHost.Frame();
		EngineHost.Press(KeyCode.Q);
		EngineHost.Frame();
		Assert.Equal(KeyCode.Q, CustomInput.keys[8]);
		EngineHost.Frame();
		Assert.True(Shows("Q"));
		Click(menu[12]);
		// The binding is saved by key name, and ReadData restores it from the prefs.
		Assert.Equal("Q", PlayerPrefs.GetString("key8"));

		CustomInput.keys[8] = KeyCode.K;
		CustomInput.ReadData();
		Assert.Equal(KeyCode.Q, CustomInput.keys[8]);

		// Always-run starts at 1; the button with an empty label turns it off.
		Assert.Equal(1, PlayerPrefs.GetInt("alwaysRun"));
		Click(string.Empty);
		Assert.Equal(0, PlayerPrefs.GetInt("alwaysRun"));

		Click(menu[7]);
		// menu[7] shows the gamepad picture, and back leaves the menu in state 12.
		Assert.Contains(EngineHost.Gui, c => c.kind == "Texture" && c.text == "gamepad_controls");
		Click(menu[12]);
		Assert.Equal(12, Menu.state);
	}

	[Fact]
	public void ShiftIsBoundAsLeftShift()
	{
		Title();
		Click(menu[1]);
		Click(menu[15]);
		Click(menu[6]);
		EngineHost.ClickButton(Localization.GetTextData("keys")[0]);
		EngineHost.Frame();
		EngineHost.Press(KeyCode.LeftShift);
		EngineHost.Frame();
		Assert.Equal(KeyCode.LeftShift, CustomInput.keys[0]);
	}

	[Fact]
	public void AnUnknownSavedKeyNameThrowsAtTheTitlesStart()
	{
		// A saved name that is not a KeyCode makes parsing throw ArgumentException. The test
		// clears it so Dispose's empty check passes.
		PlayerPrefs.SetString("key3", "NoSuchKey");
		Title();
		Assert.IsType<System.ArgumentException>(EngineHost.exceptions[0]);
		EngineHost.exceptions.Clear();
	}

	[Fact]
	public void ResetAsksFirstThenClearsProgressButNotSettings()
	{
		PlayerPrefs.SetInt("firstStart", 1);
		PlayerPrefs.SetInt("coins", 240);
		PlayerPrefs.SetInt("unlocked5", 1);
		PlayerPrefs.SetInt("lvl4coin (7)", 1);
		PlayerPrefs.SetFloat("volume", 0.3f);
		Title();
		Click(menu[1]);
		// menu[11] shows the warning with menu[18]. menu[17] cancels with nothing changed.
		// menu[16] clears the progress keys, leaves the volume, and sets pageUn3 but not pageUn4.
		Click(menu[11]);
		RawImage warning = GameObject.Find("warning").GetComponent<RawImage>();
		Assert.True(warning.enabled);
		Assert.Equal(menu[18], warning.GetComponentInChildren<Text>().text);
		Click(menu[17]);
		Assert.False(warning.enabled);
		Assert.Equal(240, PlayerPrefs.GetInt("coins"));

		Click(menu[11]);
		Click(menu[16]);
		Assert.Equal(0, PlayerPrefs.GetInt("coins"));
		Assert.Equal(0, PlayerPrefs.GetInt("unlocked5"));
		Assert.Equal(0, PlayerPrefs.GetInt("lvl4coin (7)"));
		Assert.Equal(1, PlayerPrefs.GetInt("pageUn3"));
		Assert.Equal(0, PlayerPrefs.GetInt("pageUn4"));
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("volume"), 2);
	}

	[Fact]
	public void TheLanguageSwitchesTheMenuKeysAndAchievements()
	{
		Title();
		// A first start picks en. Setting the dropdown to 1 switches to ru, saves it, and
		// re-localizes the action names and achievement text.
		Assert.Equal("en", Localization.language);
		GameObject.Find("langDrop").GetComponent<Dropdown>().value = 1;
		EngineHost.Run(0.1f);
		string[] ru = Localization.GetTextData("menu");
		Assert.NotEqual(menu[0], ru[0]);
		Assert.True(Shows(ru[0]));
		Assert.Equal("ru", PlayerPrefs.GetString("language"));
		Assert.Equal(ru[19], GameObject.Find("lang").GetComponent<Text>().text);
		Assert.Equal(Localization.GetTextData("keys"), CustomInput.action);
		Assert.Equal(Localization.GetTextData("achievements")[5], GameObject.Find("ach").GetComponent<Achievements>().text[5]);

		// The choice is kept for the next start.
		Title();
		Assert.Equal("ru", Localization.language);
		Assert.Equal(1, GameObject.Find("langDrop").GetComponent<Dropdown>().value);
	}

	[Fact]
	public void UnknownLanguageCodesFallBackToEnglish()
	{
		// An unknown code maps to 0, and an index past the list maps back to en.
		Assert.Equal(0, Localization.LangValue("de"));
		Assert.Equal("en", Localization.LangName(7));
	}

	[Fact]
	public void CreditsScrollWithTheirMusicAndBackRestoresBoth()
	{
		Title();
		AudioSource music = Camera.main.GetComponent<AudioSource>();
		AudioClip before = music.clip;
		GameObject credits = GameObject.Find("credits");
		// menu[2] swaps in the credits music and raises the text above -4.13 + 0.9 within 2 s.
		// Back restores the clip, puts the text at -4.13 and returns to state 0.
		Assert.Equal(Resources.Load<TextAsset>("Localization/en/credits").text, credits.GetComponent<TextMesh>().text);
		Click(menu[2]);
		EngineHost.Run(2f);
		Assert.Equal("credits", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.True(credits.transform.position.y > -4.13f + 0.9f);
		Click(menu[12]);
		Assert.Same(before, music.clip);
		Assert.Equal(-4.13f, credits.transform.position.y, 3);
		Assert.Equal(0, Menu.state);
	}

	[Fact]
	public void TheAchievementsPageShowsWhatIsUnlocked()
	{
		PlayerPrefs.SetInt("firstStart", 1);
		PlayerPrefs.SetInt("achievClear", 1);
		PlayerPrefs.SetInt("achievCoins", 1);
		PlayerPrefs.SetInt("achCoins", 321);
		Title();
		Click(menu[3]);
		string[] text = Localization.GetTextData("achievements");
		// text[0]'s # becomes the 500 target and the coin count shows as 321 / 500. The cleared
		// achievement gets its own picture, and locked ones get achievLocked.
		Assert.True(Shows(text[0].Replace("#", "500")));
		Assert.True(Shows("321 / 500"));
		Assert.True(Shows(text[5]));
		Assert.Contains(EngineHost.Gui, c => c.kind == "Texture" && c.text == "achievClear");
		Assert.Contains(EngineHost.Gui, c => c.kind == "Texture" && c.text == "achievLocked");
		// The cursed coins stay secret until found.
		EngineHost.SetAxis("MenuHor", 1f);
		EngineHost.RunUntil(() => Shows("?????? ??????"), 2f);
		Assert.True(Shows("?????? ??????"));
		Assert.False(Shows(text[16]));
	}
}
