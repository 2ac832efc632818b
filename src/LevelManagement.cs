/*
 * Runs a map hub scene whose save state lives in PlayerPrefs. Start reads that state, puts back
 * the selected map level, removes scene objects for unlocked content, and pushes level, item, coin
 * and gem counts to Steam_Events stats and achievements. Update turns axis input into cursor moves
 * in whichever mode is active: the inventory (show), the shop (shop), or level selection on the
 * map when no panel is open. OnGUI draws every panel, handles clicks and Jump presses, and writes
 * the player's choices back to PlayerPrefs. Both loops share the curMenu/maxMenu and
 * horMenu/horMax cursors and the buttonCd flag, which ResetCd clears 0.2 s after each accepted
 * input.
 */
using System;
using UnityEngine;

public class LevelManagement : MonoBehaviour
{
	/// <summary>
	/// Unity calls OnEnable before Start, so these calls finish before Start builds text and level
	/// state. GameObject.Find returns null when no active object is named "Book", and GetComponent
	/// would then throw.
	/// </summary>
	private void OnEnable()
	{
		Localization.ReadLevelsData();
		GameObject.Find("Book").GetComponent<Book>().GetPages();
	}

	private void Start()
	{
		// Found by name; OnGUI switches its sprite on and off only when the shop is unlocked.
		this.traderBack = GameObject.Find("traderBack");
		// Seeds the gem bar. OnGUI draws it gemCount * 4.45 px wide, so a progress of 100 gives
		// 445 px.
		this.gemCount = PlayerPrefs.GetInt("gemProgress");
		this.gemBar = Resources.Load<Texture2D>("interface/gem_bar");
		// Runs once, so resizing the screen later does not move the trader again. The negative x
		// scale mirrors the sprite.
		if (Screen.width <= 1366)
		{
			this.trader.transform.position = Camera.main.transform.position + new Vector3(7.64f, -4.28f, 10f);
			this.trader.transform.localScale = new Vector3(-3.55f, 3.55f, 3.55f);
		}
		if (PlayerPrefs.GetInt("curLevel") != 0)
		{
			// curLevel is stored 1-based, so 0 means nothing saved and the defaults are kept.
			// Saved value 5 selects index 4 as the map level; the panel's row (curMenu) stays on
			// the normal difficulty, so Jump starts that level.
			this.curLevel = PlayerPrefs.GetInt("curLevel") - 1;
		}
		// Map entries at index 10 and up sit on the right half. This matches the rule Update
		// applies after each level change.
		if (this.curLevel >= 10)
		{
			this.rightHalf = true;
			Camera.main.GetComponent<PlayerCamera>().MapCamera(false);
		}
		// Cached because Update and OnGUI read showMenu and fata from it on every call.
		this.playerCamera = Camera.main.GetComponent<PlayerCamera>();
		// Each numbered unlocked key gates one piece of content: unlocked6 and unlocked17 remove
		// scene objects, unlocked3 enables the shop, and OnGUI checks unlocked11 for the map
		// arrows.
		if (PlayerPrefs.GetInt("unlocked6") == 1)
		{
			UnityEngine.Object.Destroy(this.burning);
		}
		if (PlayerPrefs.GetInt("unlocked17") == 1)
		{
			UnityEngine.Object.Destroy(this.temple);
		}
		if (PlayerPrefs.GetInt("unlocked3") == 1)
		{
			this.shopUnlocked = true;
		}
		this.buttonY = Resources.Load<Texture2D>("ButtonY");
		this.buttonX = Resources.Load<Texture2D>("ButtonX");
		this.bumper = Resources.Load<Texture2D>("BumperRight");
		this.anim = this.trader.GetComponent<Animator>();
		this.currentPhrase = "Pokupai ili goodbue!!! fas fsa fsa fsa fsafsafasfas fasf sa fas ";
		this.notes = PlayerPrefs.GetString("notes");
		// Only a starting value; OnGUI sets invCoord again on every call from the show flag.
		this.invCoord = new Vector2((float)(Screen.width - 325), 20f);
		// Sums keys 1 to 21 for both the normal and the hard variant. Keys never written read as
		// 0, so missing levels add nothing.
		int i = 1;
		while (i < 22)
		{
			this.allCoins += PlayerPrefs.GetInt("lvl" + Convert.ToString(i) + "coinStats");
			this.allCoins += PlayerPrefs.GetInt("lvlhard" + Convert.ToString(i) + "coinStats");
			this.allGems += PlayerPrefs.GetInt("lvl" + Convert.ToString(i) + "gemStats");
			this.allGems += PlayerPrefs.GetInt("lvlhard" + Convert.ToString(i) + "gemStats");
			i++;
		}
		// Needs curLevel to fall inside levels and that entry to be non-null; a saved value past
		// the array end throws here.
		this.levels[this.curLevel].GetComponent<MapLevel>().k = true;
		// Skipped once the items achievement is stored. Shop purchases call the check again on
		// their own.
		if (PlayerPrefs.GetInt("achievItems") != 1)
		{
			this.ItemAchievementCheck();
		}
		this.CompCheck();
		this.SpeedCheck();
		this.ApplyLocalization();
		// Each check below may set achievementIcon, so when several unlock in one Start the last
		// one wins (gems over coins over items). The AchReset these two schedule also clears an
		// icon set by CompCheck or SpeedCheck.
		this.AchievementCheck(PlayerPrefs.GetInt("achCoins"));
		this.Golovan(PlayerPrefs.GetInt("achGems"));
	}

	/// <summary>
	/// Overwrites the Inspector arrays in place. Each array's length decides how many entries it
	/// takes, so the localized arrays need at least offset + length entries.
	/// </summary>
	private void ApplyLocalization()
	{
		for (int i = 0; i < this.gossips.Length; i++)
		{
			// Gossip lines come from menu entries 20 onward: gossips[0] is menu[20].
			this.gossips[i] = Localization.menu[i + 20];
		}
		string[] names = Localization.GetTextData("itemNamesShop");
		string[] descriptions = Localization.GetTextData("itemDescriptionShop");
		for (int j = 0; j < this.description.Length; j++)
		{
			// Each entry is the name, a newline, then the description. OnGUI shows this text as
			// the tooltip and as the default info label.
			this.description[j] = names[j] + "\n " + descriptions[j];
		}
		names = Localization.GetTextData("itemNames");
		descriptions = Localization.GetTextData("itemDescription");
		// The itemNames arrays hold weapons from offset 0, items from 4, consumables from 12 and
		// mutators from 20. itemDesc[2] therefore reads names[6] and descriptions[6].
		for (int k = 0; k < this.weaponDesc.Length; k++)
		{
			this.weaponDesc[k] = names[k] + "\n " + descriptions[k];
		}
		for (int l = 0; l < this.itemDesc.Length; l++)
		{
			this.itemDesc[l] = names[l + 4] + "\n " + descriptions[l + 4];
		}
		for (int m = 0; m < this.consDesc.Length; m++)
		{
			this.consDesc[m] = names[m + 12] + "\n " + descriptions[m + 12];
		}
		for (int n = 0; n < this.mutDesc.Length; n++)
		{
			this.mutDesc[n] = names[n + 20] + "\n " + descriptions[n + 20];
		}
	}

	/// <summary>
	/// Counts completed levels 1 to 19 in both difficulties, so the count tops out at 38. The stat
	/// is only ever raised, never lowered.
	/// </summary>
	private void CompCheck()
	{
		int completed = 0;
		for (int i = 1; i < 20; i++)
		{
			if (PlayerPrefs.GetInt("lvl" + Convert.ToString(i) + "comp") == 1)
			{
				completed++;
			}
			if (PlayerPrefs.GetInt("lvlhard" + Convert.ToString(i) + "comp") == 1)
			{
				completed++;
			}
		}
		float completedStat = (float)completed;
		if (completedStat > Steam_Events.GetStats("LEVELS"))
		{
			Steam_Events.SetStats("LEVELS", completedStat, false);
		}
		// achievComp makes the unlock happen once per save. No AchReset is scheduled here; the one
		// AchievementCheck schedules later in Start clears the icon.
		if (completed >= 38 && PlayerPrefs.GetInt("achievComp") != 1)
		{
			PlayerPrefs.SetInt("achievComp", 1);
			Steam_Events.UnlockAchive("ACH_LEVELS_ALL");
			this.achievementIcon = Resources.Load<Texture2D>("ach/comp");
		}
	}

	/// <summary>
	/// Works like CompCheck but reads the speed keys, with the same maximum of 38.
	/// </summary>
	private void SpeedCheck()
	{
		int speedRuns = 0;
		for (int i = 1; i < 20; i++)
		{
			if (PlayerPrefs.GetInt("lvl" + Convert.ToString(i) + "speed") == 1)
			{
				speedRuns++;
			}
			if (PlayerPrefs.GetInt("lvlhard" + Convert.ToString(i) + "speed") == 1)
			{
				speedRuns++;
			}
		}
		float speedStat = (float)speedRuns;
		if (speedStat > Steam_Events.GetStats("SPEEDS"))
		{
			Steam_Events.SetStats("SPEEDS", speedStat, false);
		}
		if (speedRuns >= 38 && PlayerPrefs.GetInt("achievSpeed") != 1)
		{
			PlayerPrefs.SetInt("achievSpeed", 1);
			Steam_Events.UnlockAchive("ACH_LEVELS_SPEED");
			this.achievementIcon = Resources.Load<Texture2D>("ach/speed");
		}
	}

	/// <summary>
	/// Invoked 0.2 s after each accepted input, which lets Update and OnGUI accept the next one.
	/// </summary>
	private void ResetCd()
	{
		this.buttonCd = false;
	}

	/// <summary>
	/// Starts at 1 to count the default weapon, which the inventory always shows. It then adds
	/// weaponAv1-3, itemAv1-7, consAv1-6 and mut1-4: 1 + 3 + 7 + 6 + 4 = 21, so the threshold of 21
	/// needs every key set.
	/// </summary>
	private void ItemAchievementCheck()
	{
		int ownedItems = 1;
		for (int i = 1; i < 4; i++)
		{
			if (PlayerPrefs.GetInt("weaponAv" + Convert.ToString(i)) == 1)
			{
				ownedItems++;
			}
		}
		for (int j = 1; j < 8; j++)
		{
			if (PlayerPrefs.GetInt("itemAv" + Convert.ToString(j)) == 1)
			{
				ownedItems++;
			}
		}
		for (int k = 1; k < 7; k++)
		{
			if (PlayerPrefs.GetInt("consAv" + Convert.ToString(k)) == 1)
			{
				ownedItems++;
			}
		}
		for (int l = 1; l < 5; l++)
		{
			if (PlayerPrefs.GetInt("mut" + Convert.ToString(l)) == 1)
			{
				ownedItems++;
			}
		}
		float ownedStat = (float)ownedItems;
		if (ownedStat > Steam_Events.GetStats("ITEMS"))
		{
			Steam_Events.SetStats("ITEMS", ownedStat, false);
		}
		if (ownedItems >= 21 && PlayerPrefs.GetInt("achievItems") != 1)
		{
			PlayerPrefs.SetInt("achievItems", 1);
			this.achievementIcon = Resources.Load<Texture2D>("ach/items1");
			Steam_Events.UnlockAchive("ACH_ITEMS_ALL");
			// The icon stays on screen for 2 s. When called from Start, AchievementCheck also
			// schedules a reset at 3 s.
			base.Invoke("AchReset", 2f);
		}
	}

	private void AchReset()
	{
		this.achievementIcon = null;
	}

	/// <summary>
	/// Moves horMenu one step in the sign of direction and wraps at both ends. With horMax 2: 2 + 1
	/// becomes 0, and 0 - 1 becomes 2. Callers only pass non-zero axis values.
	/// </summary>
	private void VertButton(float direction)
	{
		if (direction > 0f)
		{
			this.horMenu++;
		}
		else
		{
			this.horMenu--;
		}
		if (this.horMenu > this.horMax)
		{
			this.horMenu = 0;
		}
		if (this.horMenu < 0)
		{
			this.horMenu = this.horMax;
		}
	}

	/// <summary>
	/// Works like VertButton, but on curMenu within 0..maxMenu.
	/// </summary>
	private void NextMenuButton(float direction)
	{
		if (direction > 0f)
		{
			this.curMenu++;
		}
		else
		{
			this.curMenu--;
		}
		if (this.curMenu > this.maxMenu)
		{
			this.curMenu = 0;
		}
		if (this.curMenu < 0)
		{
			this.curMenu = this.maxMenu;
		}
	}

	/// <summary>
	/// Public entry point for the same cooldown Update sets inline. Repeated calls each queue a
	/// ResetCd, and the earliest one clears the flag.
	/// </summary>
	public void ButtonCd()
	{
		this.buttonCd = true;
		base.Invoke("ResetCd", 0.2f);
	}

	private void Update()
	{
		// Typing is done once every character has been appended. This also holds when closing the
		// shop empties both strings, which stops the talk animation.
		if (this.phrase.Length == this.currentPhrase.Length)
		{
			this.anim.SetBool("talk", false);
		}
		// While the camera reports a showMenu other than 0, no hub input is read.
		if (this.playerCamera.showMenu == 0)
		{
			if (this.show)
			{
				// In the inventory, MenuHor switches between the four columns (weapons, items,
				// consumables, mutators). Every branch resets horMenu first, so the new column
				// starts at its top row.
				if (Input.GetAxis("MenuHor") != 0f && !this.buttonCd)
				{
					if (this.curMenu == 0)
					{
						this.horMenu = 0;
					}
					else if (this.curMenu == 1)
					{
						this.horMenu = 0;
					}
					else
					{
						this.horMenu = 0;
					}
					this.NextMenuButton(Input.GetAxis("MenuHor"));
					this.buttonCd = true;
					base.Invoke("ResetCd", 0.2f);
				}
				// Moves within the column. OnGUI recomputes horMax from the number of entries that
				// column shows.
				if (Input.GetAxis("MenuVert") != 0f && !this.buttonCd)
				{
					this.VertButton(Input.GetAxis("MenuVert"));
					this.buttonCd = true;
					base.Invoke("ResetCd", 0.2f);
				}
			}
			else if (this.shop)
			{
				if (Input.GetAxis("MenuHor") != 0f && !this.buttonCd)
				{
					this.NextMenuButton(Input.GetAxis("MenuHor"));
					this.buttonCd = true;
					base.Invoke("ResetCd", 0.2f);
				}
				// In the shop, horMenu 0 is the icon row and 1 is the gem button. maxMenu is set
				// for the row being entered: leaving the icons for the button limits curMenu to
				// 0..1, and coming back restores the full icon range.
				if (Input.GetAxis("MenuVert") != 0f && !this.buttonCd)
				{
					if (this.horMenu == 0)
					{
						this.curMenu = 0;
						this.maxMenu = 1;
						this.VertButton(Input.GetAxis("MenuVert"));
					}
					else
					{
						this.curMenu = 0;
						this.maxMenu = this.icons.Length - 1;
						this.VertButton(Input.GetAxis("MenuVert"));
					}
					this.buttonCd = true;
					base.Invoke("ResetCd", 0.2f);
				}
			}
			else if (!this.book && !this.shop && !this.show && this.playerCamera.showMenu == 0)
			{
				if (Input.GetAxis("MenuHor") != 0f && !this.buttonCd)
				{
					this.curMenu = 0;
					this.maxMenu = 1;
					// Rounding the raw axis up gives 1 for 0.3 or 1, and -1 for -1, but 0 for
					// -0.3, which leaves the level unchanged.
					int step = Mathf.CeilToInt(Input.GetAxisRaw("MenuHor"));
					// The old entry's MapLevel fields are cleared before curLevel moves on.
					this.levels[this.curLevel].GetComponent<MapLevel>().k = false;
					this.levels[this.curLevel].GetComponent<MapLevel>().show = false;
					this.buttonCd = true;
					base.Invoke("ResetCd", 0.2f);
					this.curLevel += step;
					int attempts = 0;
					// The first step clamps instead of wrapping: with 20 entries, 19 + 1 stays 19.
					// Wrapping happens only inside the skip loop below.
					if (this.curLevel >= this.levels.Length)
					{
						this.curLevel = this.levels.Length - 1;
					}
					if (this.curLevel < 0)
					{
						this.curLevel = 0;
					}
					// Skips empty entries in levels in the direction of travel, wrapping at the
					// ends. The cap of 30 attempts stops an endless loop when no entries are
					// filled.
					while (this.levels[this.curLevel] == null)
					{
						this.curLevel += step;
						if (this.curLevel >= this.levels.Length)
						{
							this.curLevel = 0;
						}
						if (this.curLevel < 0)
						{
							this.curLevel = this.levels.Length - 1;
						}
						attempts++;
						if (attempts > 30)
						{
							break;
						}
					}
					if (this.curLevel >= 10)
					{
						this.rightHalf = true;
						Camera.main.GetComponent<PlayerCamera>().MapCamera(false);
					}
					else
					{
						this.rightHalf = false;
						Camera.main.GetComponent<PlayerCamera>().MapCamera(true);
					}
					// Mirrors Start: only the selected entry gets k set.
					this.levels[this.curLevel].GetComponent<MapLevel>().k = true;
				}
				// Jump opens the selected level's panel once. Special closes it again.
				if (Input.GetAxis("Jump") != 0f && !this.buttonCd && !this.levels[this.curLevel].GetComponent<MapLevel>().show)
				{
					this.buttonCd = true;
					base.Invoke("ResetCd", 0.2f);
					this.levels[this.curLevel].GetComponent<MapLevel>().show = true;
				}
				if (Input.GetAxis("Special") != 0f && !this.buttonCd)
				{
					this.buttonCd = true;
					base.Invoke("ResetCd", 0.2f);
					this.levels[this.curLevel].GetComponent<MapLevel>().show = false;
				}
				// The key is the level's levelName followed by "hardon". While it reads 0,
				// vertical input cannot move curMenu off row 0, and maxMenu 1 keeps the choice to
				// 0 or 1.
				if (Input.GetAxis("MenuVert") != 0f && !this.buttonCd && PlayerPrefs.GetInt(this.levels[this.curLevel].GetComponent<MapLevel>().levelName + "hardon") != 0)
				{
					this.NextMenuButton(Input.GetAxis("MenuVert"));
					this.buttonCd = true;
					base.Invoke("ResetCd", 0.2f);
				}
			}
		}
	}

	private void OnGUI()
	{
		// The book's RectTransforms are centred when the book is open. Otherwise they move to a
		// fixed position instead of being deactivated, so the Book component read below stays
		// reachable.
		if (this.book && !this.playerCamera.fata)
		{
			this.rcc.position = new Vector3((float)(Screen.width / 2), (float)(Screen.height / 2), 0f);
			this.cover.position = new Vector3((float)(Screen.width / 2), (float)(Screen.height / 2 + 10), 0f);
		}
		else
		{
			this.cover.position = new Vector3(3244f, 2222f, 0f);
			this.rcc.position = new Vector3(3244f, 2222f, 0f);
		}
		if (!this.playerCamera.fata)
		{
			// OnGUI runs once per GUI event, so both tooltip strings are rebuilt on every call.
			this.tool = string.Empty;
			this.tool1 = string.Empty;
			// The row number and the array index differ when locked entries are hidden, so the
			// column loops overwrite this with the array index of the highlighted row. Example:
			// with weaponAv1 unset and weaponAv2 set, row 1 is weapon 2.
			int shownIndex = this.horMenu;
			// A Horizontal tilt beyond ±0.8 also flips the half. Only the right arrow is held back
			// while the inventory is shown.
			if (PlayerPrefs.GetInt("unlocked11") == 1)
			{
				if (!this.rightHalf)
				{
					if (GUI.Button(new Rect((float)(Screen.width - 100), (float)(Screen.height / 2 - 40), 120f, 120f), this.righta, this.skin.customStyles[15]) || Input.GetAxis("Horizontal") > 0.8f)
					{
						if (!this.show)
						{
							this.rightHalf = !this.rightHalf;
							Camera.main.GetComponent<PlayerCamera>().MapCamera(false);
						}
					}
				}
				else if (GUI.Button(new Rect(0f, (float)(Screen.height / 2 - 40), 120f, 120f), this.lefa, this.skin.customStyles[15]) || Input.GetAxis("Horizontal") < -0.8f)
				{
					this.rightHalf = !this.rightHalf;
					Camera.main.GetComponent<PlayerCamera>().MapCamera(true);
				}
			}
			if (this.shopUnlocked)
			{
				if (!this.shop)
				{
					// With the shop closed, the backing box starts 20 px above the bottom edge and
					// shows only as a strip.
					GUI.Box(new Rect(20f, (float)(Screen.height - 20), 650f, 400f), string.Empty, this.skin.customStyles[14]);
				}
				else
				{
					GUI.Box(new Rect(20f, (float)(Screen.height - 490), 650f, 500f), string.Empty, this.skin.customStyles[14]);
					GUI.Box(new Rect(680f, (float)(Screen.height - 250), 500f, 400f), string.Empty, this.skin.customStyles[14]);
					GUI.Box(new Rect(710f, (float)(Screen.height - 50), (float)this.gemCount * 4.45f, 27f), string.Empty, this.skin.customStyles[4]);
					GUI.DrawTexture(new Rect(705f, (float)(Screen.height - 150), 450f, 130f), this.gemBar);
				}
			}
			if (!this.show)
			{
				GUI.Box(new Rect((float)(Screen.width - 400), -40f, 390f, 70f), string.Empty, this.skin.customStyles[14]);
			}
			else
			{
				GUI.Box(new Rect((float)(Screen.width - 400), -40f, 390f, 815f), string.Empty, this.skin.customStyles[14]);
			}
			if (this.show)
			{
				// The saved weapon, item and cons values index the texture arrays directly, so
				// they have to stay below each array's length.
				GUI.Box(new Rect((float)(Screen.width - 370), 30f, 64f, 64f), this.weapon[PlayerPrefs.GetInt("weapon")], this.skin.customStyles[1]);
				GUI.Box(new Rect((float)(Screen.width - 285), 30f, 64f, 64f), this.item[PlayerPrefs.GetInt("item")], this.skin.customStyles[1]);
				GUI.Box(new Rect((float)(Screen.width - 200), 30f, 64f, 64f), this.cons[PlayerPrefs.GetInt("cons")], this.skin.customStyles[1]);
				GUI.DrawTexture(new Rect((float)(Screen.width - 110), 26f, 32f, 32f), this.coin);
				GUI.Label(new Rect((float)(Screen.width - 70), 27f, 64f, 64f), Convert.ToString(PlayerPrefs.GetInt("coins")), this.skin.label);
				GUI.DrawTexture(new Rect((float)(Screen.width - 110), 66f, 32f, 32f), Resources.Load<Texture2D>("interface/gem"));
				GUI.Label(new Rect((float)(Screen.width - 70), 67f, 64f, 64f), Convert.ToString(PlayerPrefs.GetInt("gems")), this.skin.label);
			}
			if (this.shop)
			{
				GUI.DrawTexture(new Rect(35f, (float)(Screen.height - 450), 32f, 32f), this.coin);
				GUI.Label(new Rect(73f, (float)(Screen.height - 449), 64f, 64f), Convert.ToString(PlayerPrefs.GetInt("coins")), this.skin.label);
				GUI.DrawTexture(new Rect(750f, (float)(Screen.height - 215), 32f, 32f), Resources.Load<Texture2D>("interface/gem"));
				GUI.Label(new Rect(788f, (float)(Screen.height - 214), 64f, 64f), Convert.ToString(PlayerPrefs.GetInt("gems")), this.skin.label);
			}
			// The inventory button follows the panel: it sits at the top when the panel is closed
			// and below the expanded list when it is open.
			if (this.show)
			{
				this.invCoord = new Vector2((float)(Screen.width - 325), 740f);
			}
			else
			{
				this.invCoord = new Vector2((float)(Screen.width - 325), 20f);
			}
			GUI.DrawTexture(new Rect(this.invCoord.x - 46f, this.invCoord.y + 9f, 40f, 40f), this.buttonY);
			// The inventory toggles on a click, on Item, or on Special while it is open. When
			// opened from the map, it stores the map's curMenu in savedMenu, and closing it puts
			// that value back with maxMenu 1. horMax 2 is temporary until the column loops set it.
			if (GUI.Button(new Rect(this.invCoord.x, this.invCoord.y, 260f, 60f), Localization.menu[8], this.skin.button) || (Input.GetAxis("Item") != 0f && !this.buttonCd) || (Input.GetAxis("Special") != 0f && !this.buttonCd && this.show))
			{
				this.ButtonCd();
				if (!this.show)
				{
					if (!this.shop && !this.book)
					{
						this.savedMenu = this.curMenu;
					}
					this.curMenu = 0;
					this.maxMenu = 3;
					this.horMenu = 0;
					this.horMax = 2;
				}
				else
				{
					this.curMenu = this.savedMenu;
					this.maxMenu = 1;
				}
				this.show = !this.show;
				this.book = false;
				this.shop = false;
			}
			GUI.DrawTexture(new Rect((float)(Screen.width / 2 - 196), 29f, 60f, 40f), this.bumper);
			// The book toggles on a click, on Dash, or on Special while it is open. It leaves
			// curMenu as it is.
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 130), 20f, 260f, 60f), Localization.menu[10], this.skin.button) || (Input.GetAxis("Dash") != 0f && !this.buttonCd) || (Input.GetAxis("Special") != 0f && !this.buttonCd && this.book))
			{
				this.ButtonCd();
				this.book = !this.book;
				this.shop = false;
				this.show = false;
			}
			if (this.rcc.GetComponent<Book>().unreadPagesCount > 0)
			{
				GUI.Label(new Rect((float)(Screen.width / 2 + 90), 52f, 40f, 40f), Convert.ToString(this.rcc.GetComponent<Book>().unreadPagesCount), this.skin.customStyles[16]);
			}
			if (this.shopUnlocked)
			{
				if (!this.shop)
				{
					this.shopCoord = new Vector2(215f, (float)(Screen.height - 70));
				}
				else
				{
					this.shopCoord = new Vector2(215f, (float)(Screen.height - 520));
				}
				GUI.DrawTexture(new Rect(this.shopCoord.x - 46f, this.shopCoord.y + 9f, 40f, 40f), this.buttonX);
				// Opening the shop cancels typing still pending and restarts it with a random
				// gossip. Closing cancels both pending Talk and AddChar and empties the phrase, so
				// no stray characters appear later.
				if (GUI.Button(new Rect(this.shopCoord.x, this.shopCoord.y, 260f, 60f), Localization.menu[9], this.skin.button) || (Input.GetAxis("Attack") != 0f && !this.buttonCd) || (Input.GetAxis("Special") != 0f && !this.buttonCd && this.shop))
				{
					this.ButtonCd();
					// A random gossip is picked on every toggle. Random.Range with int bounds
					// excludes the upper bound, so every index in the array can be chosen. On
					// close, the line is replaced with an empty string.
					this.currentPhrase = this.gossips[UnityEngine.Random.Range(0, this.gossips.Length)];
					if (!this.shop && !this.show && !this.book)
					{
						this.savedMenu = this.curMenu;
					}
					this.shop = !this.shop;
					this.book = false;
					this.show = false;
					if (this.shop)
					{
						this.phrase = string.Empty;
						this.curChar = 0;
						base.CancelInvoke("AddChar");
						// horMax 1 gives the two shop rows: icons and the gem button.
						this.Talk();
						this.curMenu = 0;
						this.maxMenu = this.icons.Length - 1;
						this.horMenu = 0;
						this.horMax = 1;
					}
					else
					{
						this.currentPhrase = string.Empty;
						this.phrase = string.Empty;
						this.curChar = 0;
						base.CancelInvoke("Talk");
						base.CancelInvoke("AddChar");
						this.curMenu = this.savedMenu;
						this.maxMenu = 1;
					}
				}
				// Set on every call, so the trader and its backdrop are visible exactly while the
				// shop is open.
				this.trader.GetComponent<SpriteRenderer>().enabled = this.shop;
				this.traderBack.GetComponentInChildren<SpriteRenderer>().enabled = this.shop;
			}
			if (this.show)
			{
				// Row counters start at -1 and go up before use, so the first visible entry is row
				// 0. Buttons sit at y = 110 + 70 * row, so row 2 is drawn at y = 250.
				int weaponRow = -1;
				int itemRow = -1;
				int consRow = -1;
				int mutRow = -1;
				this.weaponCount = (this.consCount = (this.itemCount = (this.mutCount = 0)));
				for (int i = 0; i < this.weapon.Length; i++)
				{
					// Index 0 is always listed; any other weapon needs its weaponAv key set to 1.
					if (i == 0 || PlayerPrefs.GetInt("weaponAv" + Convert.ToString(i)) == 1)
					{
						weaponRow++;
						this.weaponCount++;
						if (this.horMenu == weaponRow && this.curMenu == 0)
						{
							shownIndex = i;
						}
						// A click, or Jump on the highlighted row, equips that index by storing it
						// under weapon. The item and consumable columns work the same way.
						if (GUI.Button(new Rect((float)(Screen.width - 370), (float)(110 + 70 * weaponRow), 64f, 64f), new GUIContent(string.Empty, this.weapon[i], this.weaponDesc[i]), (this.horMenu == weaponRow && this.curMenu == 0) ? this.skin.customStyles[12] : this.skin.customStyles[0]) || (this.horMenu == weaponRow && this.curMenu == 0 && Input.GetAxisRaw("Jump") != 0f && !this.buttonCd))
						{
							this.ButtonCd();
							PlayerPrefs.SetInt("weapon", i);
						}
					}
				}
				for (int j = 0; j < this.item.Length; j++)
				{
					if (j == 0 || PlayerPrefs.GetInt("itemAv" + Convert.ToString(j)) == 1)
					{
						this.itemCount++;
						itemRow++;
						if (this.horMenu == itemRow && this.curMenu == 1)
						{
							shownIndex = j;
						}
						if (GUI.Button(new Rect((float)(Screen.width - 285), (float)(110 + 70 * itemRow), 64f, 64f), new GUIContent(string.Empty, this.item[j], this.itemDesc[j]), (this.horMenu == itemRow && this.curMenu == 1) ? this.skin.customStyles[12] : this.skin.customStyles[0]) || (this.horMenu == itemRow && this.curMenu == 1 && Input.GetAxisRaw("Jump") != 0f && !this.buttonCd))
						{
							this.ButtonCd();
							PlayerPrefs.SetInt("item", j);
						}
					}
				}
				for (int k = 0; k < this.cons.Length; k++)
				{
					if (k == 0 || PlayerPrefs.GetInt("consAv" + Convert.ToString(k)) == 1)
					{
						this.consCount++;
						consRow++;
						if (this.horMenu == consRow && this.curMenu == 2)
						{
							shownIndex = k;
						}
						if (GUI.Button(new Rect((float)(Screen.width - 200), (float)(110 + 70 * consRow), 64f, 64f), new GUIContent(string.Empty, this.cons[k], this.consDesc[k]), (this.horMenu == consRow && this.curMenu == 2) ? this.skin.customStyles[12] : this.skin.customStyles[0]) || (this.horMenu == consRow && this.curMenu == 2 && Input.GetAxisRaw("Jump") != 0f && !this.buttonCd))
						{
							this.ButtonCd();
							PlayerPrefs.SetInt("cons", k);
						}
					}
				}
				// Mutators have no default entry and use 1-based keys (mut1 for index 0). The
				// mutator key holds the active mutator as l + 1, and 0 means none.
				for (int l = 0; l < this.mut.Length; l++)
				{
					if (PlayerPrefs.GetInt("mut" + Convert.ToString(l + 1)) == 1)
					{
						this.mutCount++;
						mutRow++;
						if (this.horMenu == mutRow && this.curMenu == 3)
						{
							shownIndex = l;
						}
						// An inactive mutator uses the normal styles, and choosing it makes it the
						// only active one. The active mutator uses styles 20 and 21, and choosing
						// it again sets mutator to 0.
						if (PlayerPrefs.GetInt("mutator") != l + 1)
						{
							if (GUI.Button(new Rect((float)(Screen.width - 115), (float)(110 + 70 * mutRow), 64f, 64f), new GUIContent(string.Empty, this.mut[l], this.mutDesc[l]), (this.horMenu == mutRow && this.curMenu == 3) ? this.skin.customStyles[12] : this.skin.customStyles[0]) || (this.horMenu == mutRow && this.curMenu == 3 && Input.GetAxisRaw("Jump") != 0f && !this.buttonCd))
							{
								this.ButtonCd();
								Debug.Log("111");
								if (PlayerPrefs.GetInt("mutator") != l + 1)
								{
									AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("new_sounds/mut_on"), Camera.main.transform.position);
									PlayerPrefs.SetInt("mutator", l + 1);
								}
								else
								{
									AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("new_sounds/mut_off"), Camera.main.transform.position);
									PlayerPrefs.SetInt("mutator", 0);
								}
							}
						}
						else if (GUI.Button(new Rect((float)(Screen.width - 115), (float)(110 + 70 * mutRow), 64f, 64f), new GUIContent(string.Empty, this.mut[l], this.mutDesc[l]), (this.horMenu == mutRow && this.curMenu == 3) ? this.skin.customStyles[21] : this.skin.customStyles[20]) || (this.horMenu == mutRow && this.curMenu == 3 && Input.GetAxisRaw("Jump") != 0f && !this.buttonCd))
						{
							this.ButtonCd();
							if (PlayerPrefs.GetInt("mutator") != l + 1)
							{
								AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("new_sounds/mut_on"), Camera.main.transform.position);
								PlayerPrefs.SetInt("mutator", l + 1);
							}
							else
							{
								AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("new_sounds/mut_off"), Camera.main.transform.position);
								PlayerPrefs.SetInt("mutator", 0);
							}
						}
					}
				}
				// horMax becomes the visible count of the current column minus one, so three items
				// give rows 0..2. With no mutators it becomes -1, and VertButton then leaves
				// horMenu at 0.
				if (this.curMenu == 0)
				{
					this.horMax = this.weaponCount - 1;
				}
				else if (this.curMenu == 1)
				{
					this.horMax = this.itemCount - 1;
				}
				else if (this.curMenu == 2)
				{
					this.horMax = this.consCount - 1;
				}
				else if (this.curMenu == 3)
				{
					this.horMax = this.mutCount - 1;
				}
			}
			// Stays -1 only when every shop icon is bought; the default tooltip further down
			// checks for that.
			int shopRow = -1;
			if (this.shop)
			{
				for (int n = 0; n < this.icons.Length; n++)
				{
					// When the highlighted icon is already bought (and so hidden), the cursor
					// moves on in the direction MenuHor is held, so it does not stop on a missing
					// icon.
					if (this.curMenu == n && PlayerPrefs.GetInt(this.id[n]) == 1 && this.horMenu == 0)
					{
						if (Input.GetAxis("MenuHor") > 0f)
						{
							this.NextMenuButton(1f);
						}
						else if (Input.GetAxis("MenuHor") < 0f)
						{
							this.NextMenuButton(-1f);
						}
					}
					if (PlayerPrefs.GetInt(this.id[n]) != 1)
					{
						shopRow++;
						// Six icons per row, with integer division. Icon 7 is in row 1 at x = 35 +
						// 700 - 600 = 135, 100 px below row 0. Positions use n, so bought icons
						// leave gaps.
						int rowIndex = Mathf.FloorToInt((float)(n / 6));
						if (GUI.Button(new Rect((float)(35 + 100 * n - 600 * rowIndex), (float)(Screen.height - 350 + rowIndex * 100), 64f, 64f), new GUIContent(string.Empty, this.icons[n], this.description[n]), (this.curMenu == n && this.horMenu == 0) ? this.skin.customStyles[12] : this.skin.customStyles[0]) || (this.curMenu == n && this.horMenu == 0 && Input.GetAxisRaw("Jump") != 0f && !this.buttonCd))
						{
							this.ButtonCd();
							// A purchase needs coins of at least cost[n]; otherwise nothing
							// happens. id and cost must line up with icons. The achievement count
							// runs again because id keys can be the weaponAv/itemAv keys it
							// counts.
							if (PlayerPrefs.GetInt("coins") >= this.cost[n])
							{
								AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("new_sounds/new_buy"), Camera.main.transform.position);
								PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - this.cost[n]);
								PlayerPrefs.SetInt(this.id[n], 1);
								this.ItemAchievementCheck();
							}
						}
						GUI.DrawTexture(new Rect((float)(43 + 100 * n - 600 * rowIndex), (float)(Screen.height - 279 + 100 * rowIndex), 14f, 14f), this.coin);
						GUI.Label(new Rect((float)(60 + 100 * n - 600 * rowIndex), (float)(Screen.height - 287 + 100 * rowIndex), 48f, 48f), Convert.ToString(this.cost[n]), this.skin.label);
					}
				}
				// Integer division: a 1366-wide screen gives (1920 - 1366) / 5 = 110. The bubble
				// follows the trader's screen point, and y is flipped because GUI y grows
				// downward.
				float screenOffset = (float)((1920 - Screen.width) / 5);
				GUI.Box(new Rect(Camera.main.WorldToScreenPoint(this.trader.transform.position).x - 10f - screenOffset, (float)Screen.height - Camera.main.WorldToScreenPoint(this.trader.transform.position).y - 400f, 200f, 200f), this.phrase, this.skin.customStyles[8]);
				if (GUI.Button(new Rect(830f, (float)(Screen.height - 230), 335f, 60f), Localization.menu[19], (((this.curMenu == 1 || this.curMenu == 0) && this.horMenu == 1) ? this.skin.customStyles[10] : this.skin.button)) || ((this.curMenu == 1 || this.curMenu == 0) && this.horMenu == 1 && Input.GetAxisRaw("Jump") != 0f && !this.buttonCd))
				{
					this.ButtonCd();
					if (PlayerPrefs.GetInt("gems") != 0)
					{
						// Gems are deposited up to the next multiple of 15 at most. With progress
						// 20 and 12 gems: tier 1, 30 - 20 = 10 needed, so progress becomes 30 and
						// 2 gems remain. With 4 gems, progress becomes 24 and gems 0.
						int tier = Mathf.FloorToInt((float)(PlayerPrefs.GetInt("gemProgress") / 15));
						int gemsNeeded = 15 * (tier + 1) - PlayerPrefs.GetInt("gemProgress");
						if (PlayerPrefs.GetInt("gems") < gemsNeeded)
						{
							PlayerPrefs.SetInt("gemProgress", PlayerPrefs.GetInt("gemProgress") + PlayerPrefs.GetInt("gems"));
							PlayerPrefs.SetInt("gems", 0);
						}
						else if (PlayerPrefs.GetInt("gems") >= gemsNeeded)
						{
							PlayerPrefs.SetInt("gemProgress", PlayerPrefs.GetInt("gemProgress") + gemsNeeded);
							PlayerPrefs.SetInt("gems", PlayerPrefs.GetInt("gems") - gemsNeeded);
						}
						this.currentPhrase = Localization.menu[18];
						// Stops the old typing before the new phrase is built. The phrase and
						// curChar are reset further down, just before Talk.
						base.CancelInvoke("AddChar");
						// Each reward is granted once through its own key, and its text is added
						// to the reply. Progress 95 with 20 gems deposits 10, reaches 105, crosses
						// 100 and grants weaponAv3.
						if (PlayerPrefs.GetInt("gemProgress") >= 15 && PlayerPrefs.GetInt("bonusHp1") != 1)
						{
							PlayerPrefs.SetInt("bonusHp1", 1);
							this.currentPhrase = this.currentPhrase + Localization.menu[12];
						}
						if (PlayerPrefs.GetInt("gemProgress") >= 30 && PlayerPrefs.GetInt("itemAv6") != 1)
						{
							PlayerPrefs.SetInt("itemAv6", 1);
							this.currentPhrase = this.currentPhrase + Localization.menu[13];
						}
						if (PlayerPrefs.GetInt("gemProgress") >= 45 && PlayerPrefs.GetInt("itemAv7") != 1)
						{
							PlayerPrefs.SetInt("itemAv7", 1);
							this.currentPhrase = this.currentPhrase + Localization.menu[14];
						}
						if (PlayerPrefs.GetInt("gemProgress") >= 60 && PlayerPrefs.GetInt("bonusHp2") != 1)
						{
							PlayerPrefs.SetInt("bonusHp2", 1);
							this.currentPhrase = this.currentPhrase + Localization.menu[15];
						}
						if (PlayerPrefs.GetInt("gemProgress") >= 75 && PlayerPrefs.GetInt("itemAv3") != 1)
						{
							PlayerPrefs.SetInt("itemAv3", 1);
							this.currentPhrase = this.currentPhrase + Localization.menu[16];
						}
						if (PlayerPrefs.GetInt("gemProgress") >= 100 && PlayerPrefs.GetInt("weaponAv3") != 1)
						{
							PlayerPrefs.SetInt("weaponAv3", 1);
							this.currentPhrase = this.currentPhrase + Localization.menu[17];
						}
						AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("new_sounds/gem_cont"), Camera.main.transform.position);
						// Refreshes the bar width from the new progress.
						this.gemCount = PlayerPrefs.GetInt("gemProgress");
						this.phrase = string.Empty;
						this.curChar = 0;
						this.Talk();
					}
				}
			}
			// GUI.tooltip holds the tooltip of the control under the mouse. It counts for the shop
			// only on the left half of the screen and for the inventory only on the right half.
			if (GUI.tooltip != string.Empty)
			{
				if (this.shop)
				{
					if (Input.mousePosition.x < (float)(Screen.width / 2))
					{
						this.tool = GUI.tooltip;
					}
				}
				if (this.show)
				{
					if (Input.mousePosition.x > (float)(Screen.width / 2))
					{
						this.tool1 = GUI.tooltip;
					}
				}
			}
			if (this.shop)
			{
				// Without a hover, the shop shows the highlighted icon's description, unless every
				// icon is bought or the gem button is selected.
				if (this.tool == string.Empty && shopRow != -1 && this.horMenu != 1)
				{
					this.tool = this.description[this.curMenu];
				}
				GUI.Label(new Rect(350f, (float)(Screen.height - 140), 300f, 120f), this.tool, this.skin.customStyles[17]);
			}
			if (this.show)
			{
				// Without a hover, the inventory shows the description of the highlighted entry,
				// using shownIndex from the column loops.
				if (this.tool1 == string.Empty)
				{
					if (this.curMenu == 0)
					{
						this.tool1 = this.weaponDesc[shownIndex];
					}
					else if (this.curMenu == 1)
					{
						this.tool1 = this.itemDesc[shownIndex];
					}
					else if (this.curMenu == 2)
					{
						this.tool1 = this.consDesc[shownIndex];
					}
					else
					{
						this.tool1 = this.mutDesc[shownIndex];
					}
				}
				GUI.Label(new Rect((float)(Screen.width - 380), 645f, 340f, 120f), this.tool1, this.skin.customStyles[17]);
			}
			if (this.achievementIcon != null)
			{
				GUI.Box(new Rect(30f, 30f, 260f, 130f), Localization.menu[11], this.skin.box);
				GUI.DrawTexture(new Rect(291f, 30f, 130f, 130f), this.achievementIcon);
			}
		}
	}

	/// <summary>
	/// Queues one AddChar per character, 0.03 s apart, so a 40-character phrase finishes at 1.17 s.
	/// Callers reset phrase and curChar first, so each AddChar appends the next character in order.
	/// </summary>
	private void Talk()
	{
		for (int i = 0; i < this.currentPhrase.Length; i++)
		{
			base.Invoke("AddChar", 0.03f * (float)i);
		}
		this.anim.SetBool("talk", true);
	}

	/// <summary>
	/// Indexes currentPhrase by curChar. Callers cancel pending AddChar calls before replacing the
	/// phrase, so the index matches the phrase being typed.
	/// </summary>
	private void AddChar()
	{
		this.phrase = this.phrase + this.currentPhrase[this.curChar];
		this.curChar++;
	}

	/// <summary>
	/// Thresholds 100, 500 and 1300 each unlock once through their own flag. If several pass at
	/// once, the last icon is shown. AchReset is scheduled even when nothing unlocks.
	/// </summary>
	private void AchievementCheck(int amount)
	{
		if (amount >= 100 && PlayerPrefs.GetInt("achievCoins") != 1)
		{
			this.achievementIcon = Resources.Load<Texture2D>("ach/coins1");
			Steam_Events.UnlockAchive("ACH_COINS_100");
			PlayerPrefs.SetInt("achievCoins", 1);
		}
		if (amount >= 500 && PlayerPrefs.GetInt("achievCoins1") != 1)
		{
			this.achievementIcon = Resources.Load<Texture2D>("ach/coins2");
			Steam_Events.UnlockAchive("ACH_COINS_500");
			PlayerPrefs.SetInt("achievCoins1", 1);
		}
		if (amount >= 1300 && PlayerPrefs.GetInt("achievCoins2") != 1)
		{
			this.achievementIcon = Resources.Load<Texture2D>("ach/coins3");
			Steam_Events.UnlockAchive("ACH_COINS_ALL");
			PlayerPrefs.SetInt("achievCoins2", 1);
		}
		base.Invoke("AchReset", 3f);
	}

	/// <summary>
	/// Same pattern as AchievementCheck for gems, with thresholds 15, 50 and 100.
	/// </summary>
	private void Golovan(int amount)
	{
		if (amount >= 15 && PlayerPrefs.GetInt("achievGems") != 1)
		{
			this.achievementIcon = Resources.Load<Texture2D>("ach/gems1");
			Steam_Events.UnlockAchive("ACH_GEMS_15");
			PlayerPrefs.SetInt("achievGems", 1);
		}
		if (amount >= 50 && PlayerPrefs.GetInt("achievGems1") != 1)
		{
			this.achievementIcon = Resources.Load<Texture2D>("ach/gems2");
			Steam_Events.UnlockAchive("ACH_GEMS_50");
			PlayerPrefs.SetInt("achievGems1", 1);
		}
		if (amount >= 100 && PlayerPrefs.GetInt("achievGems2") != 1)
		{
			this.achievementIcon = Resources.Load<Texture2D>("ach/gems3");
			Steam_Events.UnlockAchive("ACH_GEMS_ALL");
			PlayerPrefs.SetInt("achievGems2", 1);
		}
		base.Invoke("AchReset", 3f);
	}

	public Texture2D coin;

	public Texture2D[] weapon;

	/// <summary>
	/// ApplyLocalization overwrites this at Start; only its length from the Inspector carries over.
	/// </summary>
	[TextArea]
	public string[] weaponDesc;

	public Texture2D[] item;

	[TextArea]
	public string[] itemDesc;

	public Texture2D[] cons;

	[TextArea]
	public string[] consDesc;

	public Texture2D[] mut;

	[TextArea]
	public string[] mutDesc;

	/// <summary>
	/// Inventory mode. Each OnGUI toggle among show, shop and book clears the other two.
	/// </summary>
	public bool show;

	public GameObject current;

	public GUISkin skin;

	public bool shop;

	public Texture2D[] icons;

	[TextArea]
	public string[] description;

	/// <summary>
	/// PlayerPrefs key per shop icon. A value of 1 marks the icon as bought and hides it.
	/// </summary>
	public string[] id;

	/// <summary>
	/// Coin price per icon, at the same index as icons and id.
	/// </summary>
	public int[] cost;

	public string[] gossips;

	private string currentPhrase;

	public GameObject trader;

	public Texture2D notebook;

	public RectTransform cover;

	public bool book;

	public string text;

	private string notes;

	public GameObject shopPlate;

	public GameObject invPlate;

	private Animator anim;

	private Vector2 shopCoord;

	private int curChar;

	private Vector2 invCoord;

	public RectTransform rcc;

	public int allCoins;

	public int allGems;

	/// <summary>
	/// Highest curMenu value: 1 on the map (difficulty row), 3 in the inventory (columns),
	/// icons.Length - 1 in the shop.
	/// </summary>
	public int maxMenu = 1;

	public int curMenu;

	public int curState;

	/// <summary>
	/// Second cursor: the row within an inventory column, or the shop row (0 icons, 1 gem button).
	/// </summary>
	private int horMenu;

	public int horMax;

	/// <summary>
	/// While true, further axis input and Jump presses are ignored; ResetCd clears it.
	/// </summary>
	public bool buttonCd;

	private float screenMod;

	private Texture2D buttonX;

	private Texture2D buttonY;

	private int weaponCount;

	private int itemCount;

	private int consCount;

	private int mutCount;

	private Texture2D bumper;

	/// <summary>
	/// Map entries in travel order. Null entries are skipped when moving between levels.
	/// </summary>
	public GameObject[] levels;

	public int curLevel;

	private bool lvlSetup;

	public Texture2D lefa;

	public Texture2D righta;

	/// <summary>
	/// True when the camera shows the half with entries 10 and above.
	/// </summary>
	private bool rightHalf;

	public GameObject burning;

	public GameObject temple;

	public string tool;

	public string tool1;

	/// <summary>
	/// Non-null while the achievement banner is drawn; AchReset clears it.
	/// </summary>
	private Texture2D achievementIcon;

	private PlayerCamera playerCamera;

	/// <summary>
	/// The map's curMenu, kept while a panel is open and restored when the inventory or shop
	/// closes.
	/// </summary>
	private int savedMenu;

	private bool shopUnlocked;

	private Texture2D gemBar;

	public int gemCount;

	private string state = string.Empty;

	/// <summary>
	/// The part of currentPhrase typed so far by AddChar; the speech bubble shows it.
	/// </summary>
	private string phrase = string.Empty;

	private GameObject traderBack;
}
