/*
 * Runs the title screen as a state machine. OnGUI draws the widgets for the current state value,
 * and when a button fires it switches state, curMenu and maxMenu. Update moves curMenu with the
 * vertical menu axis and writes the volume, music and always-run settings to PlayerPrefs every
 * frame. A mouse click or the Jump axis on the highlighted entry triggers a button, and buttonCd
 * (set by ButtonCd, cleared 0.2 s later by ResetCd) stops one held input from firing several
 * buttons. Start loads the saved resolution, first-run defaults and localized text, ChangeLanguage
 * reloads that text later, and leaving the menu calls Fade before a delayed Invoke loads a scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMeny : MonoBehaviour
{
	public GUISkin skin;

	public int state;

	/// <summary>
	/// Parallel to screenY: index i gives one selectable resolution, e.g. index 4 pairs 1920 with
	/// 1080. Both the slider and resol index into both arrays, so the two must keep the same
	/// length.
	/// </summary>
	private float[] screenX = new float[6]
	{
		1366f,
		1280f,
		1440f,
		1600f,
		1920f,
		2560f
	};

	private float[] screenY = new float[6]
	{
		768f,
		1024f,
		900f,
		900f,
		1080f,
		1440f
	};

	private bool alwaysRun;

	/// <summary>
	/// Index of the highlighted entry in the current state, kept within 0..maxMenu. A button is
	/// drawn with customStyles[10] when its index equals curMenu.
	/// </summary>
	private int curMenu;

	/// <summary>
	/// True for 0.2 s after a menu action. While it is set, axis navigation and Jump presses are
	/// ignored.
	/// </summary>
	private bool buttonCd;

	public Texture2D keyboard;

	public Texture2D gamepad;

	private bool music;

	public float volume = 90f;

	public float musVolume = 100f;

	private ScreenTransitionImageEffect fading;

	private bool fadingOut;

	/// <summary>
	/// Key slot waiting for a new binding on the rebind screen; 322 means no slot is pending.
	/// </summary>
	private int setKey = 322;

	private bool showStats;

	/// <summary>
	/// Highest curMenu value for the current state. Every state change sets it, e.g. 5 for the six
	/// main-menu buttons.
	/// </summary>
	private int maxMenu = 5;

	/// <summary>
	/// Sign applied by Fade2: +1 raises the mask value and -1 lowers it.
	/// </summary>
	private int fadeDirection = 1;

	private AudioSource musicSource;

	private string[] text;

	public SpriteRenderer title;

	public GameObject titleText;

	public RawImage warning;

	/// <summary>
	/// Selected index into screenX/screenY. It is a float because the slider returns one, and it is
	/// rounded on each draw.
	/// </summary>
	private float resol;

	private AudioClip currentMusic;

	private Dropdown languageDropdown;

	/// <summary>
	/// Unity calls OnEnable before Start, so the localization data is read before Start asks for
	/// menu text.
	/// </summary>
	private void OnEnable()
	{
		Localization.ReadData();
	}

	private void Start()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so 0 means no resolution was saved and
		// the current display resolution is stored instead.
		float savedWidth = PlayerPrefs.GetInt("screenX");
		float savedHeight = PlayerPrefs.GetInt("screenY");
		if (savedWidth == 0f)
		{
			PlayerPrefs.SetInt("screenX", Screen.currentResolution.width);
		}
		if (savedHeight == 0f)
		{
			PlayerPrefs.SetInt("screenY", Screen.currentResolution.height);
		}
		Screen.SetResolution(PlayerPrefs.GetInt("screenX"), PlayerPrefs.GetInt("screenY"), true);
		// Finds the slider position for the saved width by comparing widths only; the first match
		// wins, and with no match resol stays 0.
		for (int i = 0; i < screenX.Length; i++)
		{
			if (savedWidth == screenX[i])
			{
				resol = i;
				break;
			}
		}
		text = Localization.GetTextData("menu");
		fading = Camera.main.GetComponent<ScreenTransitionImageEffect>();
		// Direction -1 lowers the screen mask by 1.0 in total over about one second.
		Fade(-1);
		CustomInput.ReadData();
		music = Convert.ToBoolean(PlayerPrefs.GetInt("music"));
		// On the first run the progress keys are reset, then default settings are written. Volumes
		// are stored as fractions 0..1.
		if (PlayerPrefs.GetInt("firstStart") != 1)
		{
			ProgressReset();
			PlayerPrefs.SetInt("firstStart", 1);
			PlayerPrefs.SetFloat("volume", 0.6f);
			PlayerPrefs.SetFloat("musVolume", 1f);
			PlayerPrefs.SetFloat("playtime", 0f);
			PlayerPrefs.SetInt("deathcount", 0);
			PlayerPrefs.SetInt("alwaysRun", 1);
		}
		alwaysRun = Convert.ToBoolean(PlayerPrefs.GetInt("alwaysRun"));
		// Scaled to the sliders' 0..100 range, e.g. the default 0.6 becomes 60.
		volume = PlayerPrefs.GetFloat("volume") * 100f;
		musVolume = PlayerPrefs.GetFloat("musVolume") * 100f;
		musicSource = Camera.main.GetComponent<AudioSource>();
		CustomInput.action = Localization.GetTextData("keys");
		gamepad = Resources.Load<Texture2D>("Localization/" + Localization.language + "/gamepad_controls");
		GameObject.Find("lang").GetComponent<Text>().text = text[19];
		languageDropdown = GameObject.Find("langDrop").GetComponent<Dropdown>();
		languageDropdown.value = Localization.LangValue(Localization.language);
		// The listener passes the dropdown back to ChangeLanguage, which reads its new value.
		languageDropdown.onValueChanged.AddListener(delegate
		{
			ChangeLanguage(languageDropdown);
		});
		titleText.GetComponent<TextMesh>().text = Resources.Load<TextAsset>("Localization/" + Localization.language + "/credits").text;
	}

	private void ResetCd()
	{
		buttonCd = false;
	}

	/// <summary>
	/// Moves curMenu one step by the sign of the axis and wraps. With maxMenu 5, stepping up from 5
	/// gives 0 and stepping down from 0 gives 5.
	/// </summary>
	private void NextMenuButton(float direction)
	{
		if (direction > 0f)
		{
			curMenu++;
		}
		else
		{
			curMenu--;
		}
		if (curMenu > maxMenu)
		{
			curMenu = 0;
		}
		if (curMenu < 0)
		{
			curMenu = maxMenu;
		}
	}

	/// <summary>
	/// Invoke clears the flag through ResetCd after 0.2 s.
	/// </summary>
	private void ButtonCd()
	{
		buttonCd = true;
		Invoke("ResetCd", 0.2f);
	}

	private void Update()
	{
		// Holding the axis repeats a step every 0.2 s, because the cooldown blocks further reads
		// until ResetCd runs.
		if (Input.GetAxis("MenuVert") != 0f && !buttonCd)
		{
			NextMenuButton(Input.GetAxis("MenuVert"));
			buttonCd = true;
			Invoke("ResetCd", 0.2f);
		}
		// Writes the settings every frame, so slider changes made in OnGUI are saved and applied
		// without a separate save step. For example, volume 60 stores 0.6, and
		// AudioListener.volume becomes 0.6.
		PlayerPrefs.SetFloat("volume", volume / 100f);
		PlayerPrefs.SetFloat("musVolume", musVolume / 100f);
		PlayerPrefs.SetInt("alwaysRun", Convert.ToInt32(alwaysRun));
		PlayerPrefs.SetInt("music", Convert.ToInt32(music));
		AudioListener.volume = PlayerPrefs.GetFloat("volume");
		musicSource.volume = musVolume / 100f;
	}

	public void ChangeLanguage(Dropdown change)
	{
		// The language must be set first, because every GetTextData call and resource path below
		// reads Localization.language.
		string languageName = Localization.LangName(change.value);
		Localization.language = languageName;
		this.text = Localization.GetTextData("menu");
		GameObject.Find("ach").GetComponent<Achievements>().dataText = Localization.GetTextData("achievements");
		GameObject.Find("ach").GetComponent<Achievements>().SetupText();
		CustomInput.action = Localization.GetTextData("keys");
		gamepad = Resources.Load<Texture2D>("Localization/" + Localization.language + "/gamepad_controls");
		PlayerPrefs.SetString("language", languageName);
		titleText.GetComponent<TextMesh>().text = Resources.Load<TextAsset>("Localization/" + Localization.language + "/credits").text;
		GameObject.Find("lang").GetComponent<Text>().text = this.text[19];
	}

	/// <summary>
	/// While newgame is not 1 (a fresh or reset save), this loads cutscene1 and marks newgame.
	/// Otherwise it loads the menu scene. ProgressReset sets newgame back to 0, so the cutscene
	/// plays again after a reset.
	/// </summary>
	private void Loading()
	{
		if (PlayerPrefs.GetInt("newgame") != 1)
		{
			SceneManager.LoadScene("cutscene1");
			PlayerPrefs.SetInt("newgame", 1);
		}
		else
		{
			SceneManager.LoadScene("menu");
		}
	}

	private void Gnom()
	{
		SceneManager.LoadScene("tutorial");
	}

	/// <summary>
	/// Each call draws only the current state's widgets. Every handler that changes state also
	/// resets curMenu and maxMenu, so navigation fits the new screen.
	/// </summary>
	private void OnGUI()
	{
		if (showStats)
		{
			GUI.Label(new Rect(30f, Screen.height / 2, 200f, 60f), Convert.ToString(PlayerPrefs.GetInt("deathcount")));
			GUI.Label(new Rect(30f, Screen.height / 2 + 80, 200f, 60f), Convert.ToString(PlayerPrefs.GetFloat("playtime")));
		}
		// While fading out before a scene load no widgets are drawn, so no second button can fire.
		if (fadingOut)
		{
			return;
		}
		switch (state)
		{
		case 0:
			if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 300, 400f, 80f), text[0], (curMenu != 0) ? skin.button : skin.customStyles[10]) || (curMenu == 0 && Input.GetAxisRaw("Jump") != 0f && !buttonCd))
			{
				ButtonCd();
				Fade(1);
				Invoke("Loading", 1.5f);
				// fadingOut is already set and OnGUI returns early. The state and curMenu values
				// assigned here match no case and no button.
				state = 23232;
				curMenu = 312312321;
			}
			if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 200, 400f, 80f), text[1], (curMenu != 1) ? skin.button : skin.customStyles[10]) || (curMenu == 1 && Input.GetAxisRaw("Jump") != 0f && !buttonCd))
			{
				state = 1;
				curMenu = 0;
				maxMenu = 6;
				ButtonCd();
			}
			if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 100, 400f, 80f), text[2], (curMenu != 2) ? skin.button : skin.customStyles[10]) || (curMenu == 2 && Input.GetAxisRaw("Jump") != 0f && !buttonCd))
			{
				CreditsMusic(true);
				title.enabled = true;
				state = 4;
				curMenu = 0;
				maxMenu = 0;
				ButtonCd();
			}
			if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2, 400f, 80f), text[3], (curMenu != 3) ? skin.button : skin.customStyles[10]) || (curMenu == 3 && Input.GetAxisRaw("Jump") != 0f && !buttonCd))
			{
				state = 10;
				curMenu = 0;
				maxMenu = 0;
				ButtonCd();
			}
			if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2 + 100, 400f, 80f), text[4], (curMenu != 4) ? skin.button : skin.customStyles[10]) || (curMenu == 4 && Input.GetAxisRaw("Jump") != 0f && !buttonCd))
			{
				ButtonCd();
				Fade(1);
				Invoke("Gnom", 1.5f);
				state = 23232;
				curMenu = 312312321;
			}
			if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2 + 200, 400f, 80f), text[5], (curMenu != 5) ? skin.button : skin.customStyles[10]) || (curMenu == 5 && Input.GetAxisRaw("Jump") != 0f && !buttonCd))
			{
				Application.Quit();
			}
			break;
		case 1:
			GUI.Box(new Rect(Screen.width / 2 - 195, Screen.height / 2 - 290, 390f, 130f), string.Empty, skin.customStyles[5]);
			GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 360, 400f, 80f), text[13], (curMenu != 0) ? skin.button : skin.customStyles[10]);
			// The slider spans 0..screenX.Length-1 and its value is rounded to the nearest index,
			// so it snaps to a listed pair. For example, 3.6 becomes 4 and shows 1920x1080.
			resol = GUI.HorizontalSlider(new Rect(Screen.width / 2 - 180, Screen.height / 2 - 250, 360f, 40f), resol, 0f, screenX.Length - 1, skin.horizontalSlider, skin.horizontalSliderThumb);
			resol = Mathf.Round(resol);
			GUI.Label(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 280, 200f, 40f), Convert.ToString(screenX[(int)resol]) + "x" + Convert.ToString(screenY[(int)resol]), skin.customStyles[6]);
			GUI.Label(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 210, 200f, 40f), text[14], skin.customStyles[6]);
			// MenuHor moves the index one step per cooldown and is clamped to 0..5.
			if (curMenu == 0 && Input.GetAxis("MenuHor") != 0f && !buttonCd)
			{
				ButtonCd();
				resol += 1f * Input.GetAxisRaw("MenuHor");
				if (resol >= (float)(screenX.Length - 1))
				{
					resol = screenX.Length - 1;
				}
				if (resol < 0f)
				{
					resol = 0f;
				}
			}
			// Return applies the selection whichever row is highlighted, while Jump applies it
			// only on row 0. The values are saved, so Start reapplies them on the next launch.
			if (!buttonCd && (Input.GetKeyDown(KeyCode.Return) || (curMenu == 0 && Input.GetAxisRaw("Jump") != 0f)))
			{
				ButtonCd();
				PlayerPrefs.SetInt("screenX", Convert.ToInt16(screenX[(int)resol]));
				PlayerPrefs.SetInt("screenY", Convert.ToInt16(screenY[(int)resol]));
				Screen.SetResolution(Convert.ToInt16(screenX[(int)resol]), Convert.ToInt16(screenY[(int)resol]), true);
			}
			if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 150, 400f, 80f), text[15], (curMenu != 1) ? skin.button : skin.customStyles[10]) || (curMenu == 1 && Input.GetAxisRaw("Jump") != 0f && !buttonCd))
			{
				state = 12;
				curMenu = 0;
				maxMenu = 3;
				ButtonCd();
			}
			GUI.Box(new Rect(Screen.width / 2 - 195, Screen.height / 2 + 10, 390f, 150f), string.Empty, skin.customStyles[5]);
			GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 60, 400f, 80f), text[9], (curMenu != 2) ? skin.button : skin.customStyles[10]);
			volume = GUI.HorizontalSlider(new Rect(Screen.width / 2 - 180, Screen.height / 2 + 20, 360f, 40f), volume, 0f, 100f, skin.horizontalSlider, skin.horizontalSliderThumb);
			// A held MenuHor changes volume by 0.7 on each OnGUI call with no cooldown, clamped to
			// 0..100. Update then saves and applies the result.
			if (curMenu == 2 && Input.GetAxisRaw("MenuHor") != 0f)
			{
				volume += Input.GetAxisRaw("MenuHor") * 0.7f;
				if (volume > 100f)
				{
					volume = 100f;
				}
				if (volume < 0f)
				{
					volume = 0f;
				}
			}
			GUI.Label(new Rect(Screen.width / 2 - 100, Screen.height / 2 + 70, 200f, 40f), text[10], (curMenu != 3) ? skin.customStyles[6] : skin.customStyles[19]);
			musVolume = GUI.HorizontalSlider(new Rect(Screen.width / 2 - 180, Screen.height / 2 + 105, 360f, 40f), musVolume, 0f, 100f, skin.horizontalSlider, skin.horizontalSliderThumb);
			if (curMenu == 3 && Input.GetAxisRaw("MenuHor") != 0f)
			{
				musVolume += Input.GetAxisRaw("MenuHor") * 0.7f;
				if (musVolume > 100f)
				{
					musVolume = 100f;
				}
				if (musVolume < 0f)
				{
					musVolume = 0f;
				}
			}
			if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2 + 170, 400f, 80f), text[11], (curMenu != 4) ? skin.button : skin.customStyles[10]) || (curMenu == 4 && Input.GetAxisRaw("Jump") != 0f && !buttonCd))
			{
				state = 11;
				curMenu = 0;
				maxMenu = 0;
				warning.GetComponentInChildren<Text>().text = text[18];
				warning.enabled = true;
				ButtonCd();
			}
			// Escape and the Special axis also go back, whichever row is highlighted. Every
			// submenu's back button follows the same pattern.
			if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2 + 260, 400f, 80f), text[12], (curMenu != 5) ? skin.button : skin.customStyles[10]) || ((curMenu == 5 && Input.GetAxisRaw("Jump") != 0f && !buttonCd) || Input.GetKeyDown(KeyCode.Escape) || (Input.GetAxis("Special") != 0f && !buttonCd)))
			{
				ButtonCd();
				curMenu = 0;
				maxMenu = 5;
				state = 0;
			}
			break;
		case 2:
		{
			// Key buttons are laid out in columns of five. j/5 is the column, which moves x by 600
			// and pulls y back by 500. For example, j=7 sits at x = width/2+100 and y =
			// 100+700-500 = 300.
			for (int j = 0; j < CustomInput.keys.Length; j++)
			{
				if (GUI.Button(new Rect(Screen.width / 2 - 500 + 600 * Mathf.FloorToInt(j / 5), 100 + 100 * j - 500 * Mathf.FloorToInt(j / 5), 400f, 80f), CustomInput.action[j], skin.button))
				{
					setKey = j;
				}
				GUI.Box(new Rect(Screen.width / 2 - 575 + 600 * Mathf.FloorToInt(j / 5) - 100, 102 + 100 * j - 500 * Mathf.FloorToInt(j / 5), 160f, 70f), Convert.ToString(CustomInput.keys[j]), skin.box);
			}
			// Leaving the rebind screen clears any pending slot, calls CustomInput.Redefine and
			// returns to the controls submenu.
			if (GUI.Button(new Rect(Screen.width / 2 - 200, 650f, 400f, 80f), text[12], (curMenu != 0) ? skin.button : skin.customStyles[10]) || ((curMenu == 0 && Input.GetAxisRaw("Jump") != 0f && !buttonCd) || Input.GetKeyDown(KeyCode.Escape) || (Input.GetAxis("Special") != 0f && !buttonCd)))
			{
				setKey = 322;
				curMenu = 0;
				maxMenu = 3;
				ButtonCd();
				state = 12;
				CustomInput.Redefine();
			}
			// LeftShift is read through Input.GetKeyDown, separately from the event-based path
			// below.
			if (Input.GetKeyDown(KeyCode.LeftShift) && setKey != 322)
			{
				CustomInput.keys[setKey] = KeyCode.LeftShift;
				setKey = 322;
			}
			// Stores the key code of the current IMGUI key event into the slot picked by the button
			// above (the layout event before it has none). setKey then returns to the "none" value.
			if (Input.anyKeyDown && setKey != 322 && Event.current.isKey)
			{
				CustomInput.keys[setKey] = Event.current.keyCode;
				setKey = 322;
			}
			Event current = Event.current;
			if (current.isKey)
			{
				Debug.Log(current);
			}
			break;
		}
		case 3:
			// Wider screens draw the gamepad picture at y 100, and narrower ones at -64.
			if (Screen.width > 1366)
			{
				GUI.DrawTexture(new Rect(Screen.width / 2 - 500, 100f, 1000f, 900f), gamepad);
			}
			else
			{
				GUI.DrawTexture(new Rect(Screen.width / 2 - 500, -64f, 1000f, 900f), gamepad);
			}
			if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height - 100, 400f, 80f), text[12], (curMenu != 0) ? skin.button : skin.customStyles[10]) || ((curMenu == 0 && Input.GetAxisRaw("Jump") != 0f && !buttonCd) || Input.GetKeyDown(KeyCode.Escape) || (Input.GetAxis("Special") != 0f && !buttonCd)))
			{
				setKey = 322;
				curMenu = 0;
				maxMenu = 3;
				ButtonCd();
				state = 12;
			}
			break;
		case 4:
			// Credits text scrolls up by half of deltaTime on each OnGUI call. The back handler
			// restores its starting position.
			titleText.transform.position += new Vector3(0f, Time.deltaTime / 2f, 0f);
			if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height - 120, 400f, 80f), text[12], (curMenu != 0) ? skin.button : skin.customStyles[10]) || ((curMenu == 0 && Input.GetAxisRaw("Jump") != 0f && !buttonCd) || Input.GetKeyDown(KeyCode.Escape) || (Input.GetAxis("Special") != 0f && !buttonCd)))
			{
				CreditsMusic(false);
				setKey = 322;
				title.enabled = false;
				curMenu = 0;
				maxMenu = 5;
				ButtonCd();
				state = 0;
				titleText.transform.position = new Vector3(1.72f, -4.13f, -4f);
			}
			break;
		case 10:
			if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height - 120, 400f, 80f), text[12], (curMenu != 0) ? skin.button : skin.customStyles[10]) || ((curMenu == 0 && Input.GetAxisRaw("Jump") != 0f && !buttonCd) || Input.GetKeyDown(KeyCode.Escape) || (Input.GetAxis("Special") != 0f && !buttonCd)))
			{
				setKey = 322;
				curMenu = 0;
				maxMenu = 5;
				ButtonCd();
				state = 0;
			}
			break;
		case 11:
			// MenuHor in either direction flips curMenu between 0 and 1, the two buttons of this
			// dialog.
			if (Input.GetAxisRaw("MenuHor") != 0f && !buttonCd)
			{
				ButtonCd();
				curMenu++;
				if (curMenu > 1)
				{
					curMenu = 0;
				}
				Debug.Log(curMenu);
			}
			// Confirming hides the warning, resets progress and returns to settings (state 1,
			// maxMenu 6).
			if (GUI.Button(new Rect(Screen.width / 2 - 410, Screen.height / 2, 400f, 80f), text[16], (curMenu != 0) ? skin.button : skin.customStyles[10]) || (curMenu == 0 && Input.GetAxisRaw("Jump") != 0f && !buttonCd))
			{
				warning.GetComponentInChildren<Text>().text = string.Empty;
				warning.enabled = false;
				setKey = 322;
				curMenu = 0;
				maxMenu = 6;
				state = 1;
				ButtonCd();
				ProgressReset();
			}
			if (GUI.Button(new Rect(Screen.width / 2 + 10, Screen.height / 2, 400f, 80f), text[17], (curMenu != 1) ? skin.button : skin.customStyles[10]) || ((curMenu == 1 && Input.GetAxisRaw("Jump") != 0f && !buttonCd) || Input.GetKeyDown(KeyCode.Escape) || (Input.GetAxis("Special") != 0f && !buttonCd)))
			{
				warning.GetComponentInChildren<Text>().text = string.Empty;
				warning.enabled = false;
				setKey = 322;
				curMenu = 0;
				maxMenu = 6;
				ButtonCd();
				state = 1;
			}
			break;
		case 12:
			if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 200, 400f, 80f), text[6], (curMenu != 0) ? skin.button : skin.customStyles[10]) || (curMenu == 0 && Input.GetAxisRaw("Jump") != 0f && !buttonCd))
			{
				state = 2;
				curMenu = 0;
				maxMenu = 0;
				ButtonCd();
			}
			GUI.Box(new Rect(Screen.width / 2 - 195, Screen.height / 2 - 30, 390f, 60f), string.Empty, skin.customStyles[5]);
			if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 100, 400f, 80f), text[7], (curMenu != 1) ? skin.button : skin.customStyles[10]) || (curMenu == 1 && Input.GetAxisRaw("Jump") != 0f && !buttonCd))
			{
				state = 3;
				curMenu = 0;
				maxMenu = 0;
				ButtonCd();
			}
			// A click on the toggle sets alwaysRun. Below that, Jump flips it when row 2 is
			// highlighted, and Update saves it.
			alwaysRun = GUI.Toggle(new Rect(Screen.width / 2 - 160, Screen.height / 2 - 30, 40f, 40f), alwaysRun, string.Empty, (curMenu != 2) ? skin.toggle : skin.customStyles[11]);
			GUI.Label(new Rect(Screen.width / 2 - 145, Screen.height / 2 - 25, 200f, 40f), text[8], skin.customStyles[6]);
			if (curMenu == 2 && Input.GetAxisRaw("Jump") != 0f && !buttonCd)
			{
				ButtonCd();
				alwaysRun = !alwaysRun;
			}
			if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2 + 50, 400f, 80f), text[12], (curMenu != 3) ? skin.button : skin.customStyles[10]) || ((curMenu == 3 && Input.GetAxisRaw("Jump") != 0f && !buttonCd) || Input.GetKeyDown(KeyCode.Escape) || (Input.GetAxis("Special") != 0f && !buttonCd)))
			{
				setKey = 322;
				curMenu = 0;
				maxMenu = 6;
				ButtonCd();
				state = 1;
			}
			break;
		}
	}

	/// <summary>
	/// Zeroes the save keys for levels 1..24 and for coin slots 0..149 of each level. After the
	/// loop, pageUn1..pageUn3 are set to 1. Setting newgame to 0 makes Loading play the cutscene
	/// again.
	/// </summary>
	private void ProgressReset()
	{
		PlayerPrefs.SetInt("newgame", 0);
		PlayerPrefs.SetInt("coins", 0);
		PlayerPrefs.SetInt("gems", 0);
		PlayerPrefs.SetInt("cons", 0);
		PlayerPrefs.SetInt("item", 0);
		PlayerPrefs.SetInt("weapon", 0);
		PlayerPrefs.SetInt("achCoins", 0);
		PlayerPrefs.SetInt("achGems", 0);
		PlayerPrefs.SetInt("achievCoins", 0);
		PlayerPrefs.SetInt("achievCoins1", 0);
		PlayerPrefs.SetInt("achievCoins2", 0);
		PlayerPrefs.SetInt("achievItems", 0);
		PlayerPrefs.SetInt("achievFrog", 0);
		PlayerPrefs.SetInt("achievKong", 0);
		PlayerPrefs.SetInt("achievSpider", 0);
		PlayerPrefs.SetInt("achievShaman", 0);
		PlayerPrefs.SetInt("achievToad", 0);
		PlayerPrefs.SetInt("achievClear", 0);
		PlayerPrefs.SetInt("achievDiary", 0);
		PlayerPrefs.SetInt("achievWorm", 0);
		PlayerPrefs.SetInt("achievLow", 0);
		PlayerPrefs.SetInt("achievTutor", 0);
		PlayerPrefs.SetInt("dial_start", 0);
		PlayerPrefs.SetInt("curLevel", 1);
		PlayerPrefs.SetInt("gemProgress", 0);
		PlayerPrefs.SetInt("bonusHp1", 0);
		PlayerPrefs.SetInt("bonusHp2", 0);
		for (int i = 1; i < 25; i++)
		{
			PlayerPrefs.SetInt("lvl" + Convert.ToString(i) + "coins", 0);
			PlayerPrefs.SetInt("lvl" + Convert.ToString(i) + "book", 0);
			PlayerPrefs.SetInt("lvlhard" + Convert.ToString(i) + "coins", 0);
			PlayerPrefs.SetInt("lvl" + Convert.ToString(i) + "gems", 0);
			PlayerPrefs.SetInt("lvlhard" + Convert.ToString(i) + "gems", 0);
			PlayerPrefs.SetFloat("lvl" + Convert.ToString(i) + "time", 0f);
			PlayerPrefs.SetFloat("lvlhard" + Convert.ToString(i) + "time", 0f);
			PlayerPrefs.SetInt("lvl" + Convert.ToString(i) + "hardon", 0);
			PlayerPrefs.SetInt("unlocked" + Convert.ToString(i), 0);
			PlayerPrefs.SetInt("weaponAv" + Convert.ToString(i), 0);
			PlayerPrefs.SetInt("itemAv" + Convert.ToString(i), 0);
			PlayerPrefs.SetInt("consAv" + Convert.ToString(i), 0);
			PlayerPrefs.SetInt("mut" + Convert.ToString(i), 0);
			PlayerPrefs.SetInt("gossips", 0);
			PlayerPrefs.SetInt("cons", 0);
			PlayerPrefs.SetInt("item", 0);
			PlayerPrefs.SetInt("pageUn" + Convert.ToString(i), 0);
			PlayerPrefs.SetInt("page" + Convert.ToString(i), 0);
			PlayerPrefs.SetFloat("lvlhard" + Convert.ToString(i) + "speed", 0f);
			PlayerPrefs.SetInt("lvl" + Convert.ToString(i) + "speed", 0);
			PlayerPrefs.SetFloat("lvlhard" + Convert.ToString(i) + "comp", 0f);
			PlayerPrefs.SetInt("lvl" + Convert.ToString(i) + "comp", 0);
			PlayerPrefs.SetFloat("lvlhard" + Convert.ToString(i) + "coin", 0f);
			PlayerPrefs.SetInt("lvl" + Convert.ToString(i) + "coin", 0);
			for (int j = 0; j < 150; j++)
			{
				PlayerPrefs.SetFloat("lvlhard" + Convert.ToString(i) + "coin (" + Convert.ToString(j) + ")", 0f);
				PlayerPrefs.SetInt("lvl" + Convert.ToString(i) + "coin (" + Convert.ToString(j) + ")", 0);
			}
		}
		for (int k = 1; k < 4; k++)
		{
			PlayerPrefs.SetInt("pageUn" + Convert.ToString(k), 1);
		}
	}

	/// <summary>
	/// Schedules 100 Fade2 calls 0.01 s apart. maskValue moves by dir*0.01 on each call, so it
	/// changes by dir*1.0 in total over about one second. dir 1 also sets fadingOut, which hides
	/// the menu, and every Fade(1) call here is followed by a scene load.
	/// </summary>
	public void Fade(int dir)
	{
		if (dir == 1)
		{
			fadingOut = true;
		}
		fadeDirection = dir;
		for (int i = 0; i < 100; i++)
		{
			Invoke("Fade2", (float)i * 0.01f);
		}
	}

	private void Fade2()
	{
		fading.maskValue += fadeDirection * 0.01f;
	}

	/// <summary>
	/// true saves the camera's current clip and swaps in the credits track. false replays whatever
	/// clip the last true call saved, so the calls must come in pairs.
	/// </summary>
	private void CreditsMusic(bool play)
	{
		if (play)
		{
			currentMusic = Camera.main.GetComponent<AudioSource>().clip;
			Camera.main.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("new_sounds/credits");
			Camera.main.GetComponent<AudioSource>().Play();
		}
		else
		{
			Camera.main.GetComponent<AudioSource>().clip = currentMusic;
			Camera.main.GetComponent<AudioSource>().Play();
		}
	}
}
