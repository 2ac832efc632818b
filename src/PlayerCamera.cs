using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The main camera of every scene but the title: starts the level's shared data, follows the
/// player within the scene's bounds, fades the screen, loads the next scene and holds the pause
/// menu. The other scripts also read its scene settings (nightTIme, shd, customForce).
/// </summary>
public class PlayerCamera : MonoBehaviour
{
	public float minX = float.NegativeInfinity;

	public float maxX = float.PositiveInfinity;

	public float minY = float.NegativeInfinity;

	/// <summary>
	/// The player is kept right of this x (Broodmother closes the way back at its arena).
	/// </summary>
	public float playerXmin = float.NegativeInfinity;

	/// <summary>
	/// Added to the player's height; PlatformerController moves it while the hero looks up or
	/// down.
	/// </summary>
	public float lookModifier;

	public bool nightTIme;

	public Material shd;

	public float customForce;

	public string customNext;

	/// <summary>
	/// Set while the screen fades out; the map and the tutorial draw no GUI then.
	/// </summary>
	public bool fata;

	/// <summary>
	/// Stops a second reload until it is cleared (GameLogic clears it for a restart).
	/// </summary>
	public bool doNotReload;

	/// <summary>
	/// 1 while the pause menu is open.
	/// </summary>
	public int showMenu;

	/// <summary>
	/// Set for 0.2 s after the pause menu closes, so the confirming press does not also act in
	/// the level.
	/// </summary>
	public bool buttonCd;

	public GUISkin skin;

	private GameObject player;

	private ScreenTransitionImageEffect fading;

	private int fadeDirection = 1;

	private bool menuHeld;

	private void Awake()
	{
		// Before any Start reads them: the language, the in-game texts and gem lists, and the
		// per-level achievement counters.
		Localization.ReadData();
		GameData.Init();
		AchievChecking.Clear();
	}

	private void Start()
	{
		fading = GetComponent<ScreenTransitionImageEffect>();
		Fade(-1);
	}

	private void Update()
	{
		// The Menu key or axis toggles the pause; a held axis toggles once.
		bool menu = Input.GetKeyDown(CustomInput.keys[7]) || (Input.GetAxis("Menu") != 0f && !menuHeld);
		menuHeld = Input.GetAxis("Menu") != 0f;
		if (menu && !fata)
		{
			if (showMenu == 0)
			{
				showMenu = 1;
				Time.timeScale = 0f;
			}
			else
			{
				Resume();
			}
		}
	}

	private void LateUpdate()
	{
		if (player == null)
		{
			player = GameObject.Find("player");
		}
		if (player == null)
		{
			return;
		}
		if (player.transform.position.x < playerXmin)
		{
			player.transform.position = new Vector3(playerXmin, player.transform.position.y, player.transform.position.z);
		}
		float x = Mathf.Clamp(player.transform.position.x, minX, maxX);
		float y = Mathf.Max(player.transform.position.y + lookModifier, minY);
		transform.position = new Vector3(x, y, transform.position.z);
	}

	private void OnGUI()
	{
		if (showMenu == 0)
		{
			return;
		}
		if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 100, 400f, 80f), GameData.text[1], skin.button))
		{
			Resume();
		}
		if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2, 400f, 80f), GameData.text[2], skin.button))
		{
			Time.timeScale = 1f;
			showMenu = 0;
			Menuha();
		}
	}

	private void Resume()
	{
		showMenu = 0;
		Time.timeScale = 1f;
		buttonCd = true;
		Invoke("ResetCd", 0.2f);
	}

	private void ResetCd()
	{
		buttonCd = false;
	}

	/// <summary>
	/// As MainMeny.Fade: dir 1 fades out and -1 fades in, 1.0 of maskValue over about 1 s.
	/// </summary>
	public void Fade(int dir)
	{
		if (dir == 1)
		{
			fata = true;
		}
		fadeDirection = dir;
		for (int i = 0; i < 100; i++)
		{
			Invoke("Fade2", i * 0.01f);
		}
	}

	private void Fade2()
	{
		fading.maskValue += fadeDirection * 0.01f;
	}

	/// <summary>
	/// Moves the map's camera to its left half (true, at minX) or its right half (false, at
	/// maxX).
	/// </summary>
	public void MapCamera(bool left)
	{
		transform.position = new Vector3(left ? minX : maxX, transform.position.y, transform.position.z);
	}

	/// <summary>
	/// Reloads the active scene, once until doNotReload is cleared. instant: reload at once
	/// rather than after the fade out.
	/// </summary>
	public void Reload(bool instant)
	{
		if (doNotReload)
		{
			return;
		}
		doNotReload = true;
		if (instant)
		{
			ReloadScene();
			return;
		}
		Fade(1);
		Invoke("ReloadScene", 1.25f);
	}

	private void ReloadScene()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	private void Menuha()
	{
		SceneManager.LoadScene("menu");
	}

	private void Menuha2()
	{
		SceneManager.LoadScene("mainmenu");
	}

	private void CustomScene()
	{
		SceneManager.LoadScene(customNext);
	}
}
