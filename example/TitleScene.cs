using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The title scene "mainmenu", built in code as MainMeny, Achievements and Localization expect:
/// the camera (music source and fade effect), "ach" with both scripts, "lang" and "langDrop", the
/// title sprite, the credits text and the reset warning. This is the engine's part (the scene
/// asset), not the game's.
/// </summary>
public static class TitleScene
{
	/// <summary>The achievements page, one entry an achievement: its save key, its icon under
	/// ach/, whether a bar shows progress, and the key that must be set before it is described
	/// (empty: always described).</summary>
	public static readonly string[] Keys = { "achievCoins", "achievGems", "achievItems", "achievComp", "achievSpeed", "achievClear", "achievTutor", "achievToad", "achievLow", "achievWorm", "achievMan", "achievSpider", "achievDiary", "achievFrog", "achievShaman", "achievKong", "achievCoin1", "achievCoin2", "achievCoin3", "achievCoin4" };
	static readonly string[] Icons = { "coins1", "gems1", "items1", "comp", "speed", "achievClear", "achievTutor", "achievToad", "achievLow", "achievWorm", "achievMan", "achievSpider", "achievDiary", "achievFrog", "achievShaman", "achievKong", "achievCoin1", "achievCoin2", "achievCoin3", "achievCoin4" };
	static readonly bool[] Counting = { true, true, true, true, true, false, false, false, false, false, false, false, true, false, false, false, false, false, false, false };

	public static GUISkin Skin()
	{
		GUISkin skin = new GUISkin();
		skin.customStyles = new GUIStyle[40];
		for (int i = 0; i < skin.customStyles.Length; i++)
		{
			skin.customStyles[i] = new GUIStyle { name = "custom" + i };
		}
		return skin;
	}

	public static void Build()
	{
		EngineHost.Build(delegate
		{
			GUISkin skin = Skin();
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0f, 0f, -10f);
			cam.AddComponent<Camera>();
			cam.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("new_sounds/monkeyRun");
			cam.AddComponent<ScreenTransitionImageEffect>().maskValue = 1f;

			new GameObject("lang").AddComponent<Text>();
			new GameObject("langDrop").AddComponent<Dropdown>();
			GameObject title = new GameObject("title");
			title.AddComponent<SpriteRenderer>().enabled = false;
			GameObject credits = new GameObject("credits");
			credits.transform.position = new Vector3(1.72f, -4.13f, -4f);
			credits.AddComponent<TextMesh>();
			GameObject warning = new GameObject("warning");
			RawImage image = warning.AddComponent<RawImage>();
			image.enabled = false;
			GameObject warningText = new GameObject("warningText");
			warningText.transform.SetParent(warning.transform);
			warningText.AddComponent<Text>();

			GameObject ach = new GameObject("ach");
			MainMeny menu = ach.AddComponent<MainMeny>();
			menu.skin = skin;
			menu.keyboard = Resources.Load<Texture2D>("ButtonA");
			menu.title = title.GetComponent<SpriteRenderer>();
			menu.titleText = credits;
			menu.warning = image;
			Achievements page = ach.AddComponent<Achievements>();
			page.skin = skin;
			page.vars = (string[])Keys.Clone();
			page.counting = (bool[])Counting.Clone();
			page.text = new string[Keys.Length];
			page.images = new Texture2D[Keys.Length];
			page.imagesGrey = new Texture2D[Keys.Length];
			page.conditions = new string[Keys.Length];
			for (int i = 0; i < Keys.Length; i++)
			{
				page.images[i] = Resources.Load<Texture2D>("ach/" + Icons[i]);
				page.imagesGrey[i] = Resources.Load<Texture2D>("ach/achievLocked");
				// The cursed coins are secret until found.
				page.conditions[i] = Keys[i].StartsWith("achievCoin") && !Keys[i].StartsWith("achievCoins") ? Keys[i] : string.Empty;
			}
			page.coinsTier = new Texture2D[] { Resources.Load<Texture2D>("ach/coins2"), Resources.Load<Texture2D>("ach/coins3") };
			page.gemsTier = new Texture2D[] { Resources.Load<Texture2D>("ach/gems2"), Resources.Load<Texture2D>("ach/gems3") };
			page.lefa = Resources.Load<Texture2D>("StickLeft");
			page.righta = Resources.Load<Texture2D>("StickRight");
		});
	}
}
