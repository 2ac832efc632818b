/*
 * Runs one level's goal object in a Unity 2D game: it times the run, decides when the level ends,
 * banks the run's coins, gems, times and unlocks into PlayerPrefs, fires achievements through
 * Steam_Events and draws the end-of-level panel. The level ends by the player touching this
 * object's trigger, or in survival mode by the player object being destroyed. In a boss fight the
 * goal stays hidden until the boss is gone. Once lvlEnd is set, the timer stops, OnGUI shows the
 * results and Update waits for a continue or restart key. Both end paths share the coin, time and
 * hard-mode bookkeeping, keyed by lvlName.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class GameLogic : MonoBehaviour {


	/// <summary>
	/// Coin target for the level; replaced on the first LateUpdate by the player's
	/// Interface.levelCoins.
	/// </summary>
	public int coins;

	/// <summary>
	/// Par time in seconds: in normal levels a best time at or under it counts as a goal; in
	/// survival, a best time at or over it does.
	/// </summary>
	public float time;


	/// <summary>
	/// Prefix for every per-level PlayerPrefs key, such as lvlName+"coins", lvlName+"time" and
	/// lvlName+"hardon".
	/// </summary>
	public string lvlName;

	public string nextLvl;

	/// <summary>
	/// Set once the level is over; it stops the timer, enables the end panel and makes Update
	/// listen for continue or restart.
	/// </summary>
	bool lvlEnd;


	/// <summary>
	/// Seconds since Start, advanced in 0.1 s steps by TimeUp.
	/// </summary>
	public float currentTime;


	public GUISkin skin;

	public string endText;
	
	public bool survival;

	public bool bossFight;

	public GameObject  player;

	public GameObject boss;


	public TextAsset text;

	public string gaga;
	/// <summary>
	/// Last coin and gem counts read from the player's HitPoints; they keep their values after the
	/// player object is destroyed, which survival scoring relies on.
	/// </summary>
	int playerCoins;

	int playerGems;

	[Header("Items")]
		public string itemUnlock;

		public Texture2D textureUnlock;
		
		/// <summary>
		/// Set when the level is finished after its boss was defeated; it then writes PlayerPrefs
		/// key itemUnlock as 1.
		/// </summary>
		public bool unlocked;

	/// <summary>
	/// Another object whose GameLogic values ebobo and achDest are copied into this one before it
	/// is destroyed at level end.
	/// </summary>
	public GameObject analog;

	Texture2D buttonA;

	Texture2D buttonB;

		/// <summary>
		/// Gem target, read once from Interface.levelGems; OnGUI compares the stored best against
		/// it.
		/// </summary>
		int gems;

	bool totalsRead;


	public GameObject poof;

	public GameObject lava;

	bool lavaStarted;


	/// <summary>
	/// Achievement badge shown by OnGUI while non-null; Sbros clears it 3 seconds after an unlock.
	/// </summary>
	public Texture2D pokaz;

	public string achVar;

	public bool tutorial;

	public string customNext;

	Texture2D newEntryIcon;

	/// <summary>
	/// Diary page this level awards; 0 means none, and BookCheck then does nothing.
	/// </summary>
	public int pageNum;

	public int ebobo;

	public int achDest;

	public string zarabotano = string.Empty;


	bool hadBoss;


	/// <summary>
	/// Registers this level as current and loads the localized level data.
	/// </summary>
	void OnEnable () {
			
			Localization.ReadLevelsData ();

			GameData.levelName = lvlName;

		}


	


		void Start () {
			buttonA = Resources.Load<Texture2D>("ButtonA");

			buttonB = Resources.Load<Texture2D>("ButtonB");

			player = GameObject.Find("player");




			// In a boss fight the goal is hidden and cannot be touched until the boss object is
			// gone, when Update reveals it again.
			if (boss != null && bossFight == true) {
				GetComponent <SpriteRenderer> ().enabled = false;
				GetComponent <BoxCollider2D> ().enabled = false;
				if (GetComponentInChildren <Light> ()) {
					GetComponentInChildren <Light> ().enabled = false;
				}
			}

			// Starts a 0.1 s tick, so after 100 ticks currentTime is about 10.0.
			InvokeRepeating("TimeUp", 0.1f,0.1f);


			endText = "Уровень пройден! Чтобы продолжить уровень, нажмите ПРОБЕЛ. Чтобы начать уровень заново, нажмите R";

			if (boss != null) {
				hadBoss = true;
			}


		}


	/// <summary>
	/// Adds 0.1 s per tick until the level ends; CancelInvoke without arguments cancels every
	/// pending Invoke on this component.
	/// </summary>
	void TimeUp() {
	if (lvlEnd == false) { currentTime += 0.1f;} else { CancelInvoke (); }

	}

		void LateUpdate() {
			// Runs only on the first LateUpdate, so the coin and gem targets come from the
			// player's Interface rather than the inspector.
			if (totalsRead != true) {
				totalsRead= true;
				coins = player.GetComponent <Interface>().levelCoins;
				gems = player.GetComponent <Interface>().levelGems;
			}



			// Lava starts rising once, after 27.5 s, by adding 0.3 upward velocity.
			if (currentTime >=  27.5f) {
				if (lava != null && lavaStarted == false) {	
				lava.GetComponent <Rigidbody2D > ().velocity += new Vector2 (0,0.3f);
				lavaStarted = true;
				}
			}
		}

		/// <summary>
		/// Reads the lifetime coin total and pushes it to the "COINS" stat only when it is higher
		/// than the stored stat, so the stat never goes down.
		/// </summary>
		void SteamCoins () {
					float total = PlayerPrefs.GetInt("achCoins");

				if (total > Steam_Events.GetStats ("COINS")) {
					Steam_Events.SetStats ("COINS",total,false);
				}
		}

		void SteamGems () {
					float total = PlayerPrefs.GetInt("achGems");

				if (total > Steam_Events.GetStats ("GEMS")) {
					Steam_Events.SetStats ("GEMS",total,false);
				}
		}

	void Update () {


		// Reads only while the player exists and is not this object itself, which BookCheck can
		// assign to player.
		if (player != null && player != gameObject) {
			playerCoins = player.GetComponent <HitPoints> ().coins;
			playerGems = player.GetComponent <HitPoints> ().gem;
		}


		if (survival == true) {
			// A survival run ends when the player object has been destroyed; lvlEnd keeps this
			// block from running twice.
			if (player == null && lvlEnd == false){
				
				lvlEnd = true;
				

				// Only the gain over the stored per-level best is banked: with a stored best of 12
				// and a run of 20, "coins" and "achCoins" each rise by 8. The best is overwritten
				// last, because both deltas read the old value.
				if (playerCoins > PlayerPrefs.GetInt(lvlName+"coins")) {
					PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + playerCoins - PlayerPrefs.GetInt(lvlName+"coins") );
					PlayerPrefs.SetInt("achCoins",PlayerPrefs.GetInt("achCoins") + playerCoins - PlayerPrefs.GetInt(lvlName+"coins") );
					SteamCoins ();
					AchievementCheck(PlayerPrefs.GetInt("achCoins"));
					PlayerPrefs.SetInt(lvlName+"coins", playerCoins);

					Debug.Log(Convert.ToString(PlayerPrefs.GetInt("achCoins")));
				}

				if (playerGems > PlayerPrefs.GetInt(lvlName+"gems")) {
					PlayerPrefs.SetInt("gems", PlayerPrefs.GetInt("gems") + playerGems - PlayerPrefs.GetInt(lvlName+"gems") );
					PlayerPrefs.SetInt("achGems", PlayerPrefs.GetInt("achGems") + playerGems - PlayerPrefs.GetInt(lvlName+"gems") );
					SteamGems ();
					Golovan(PlayerPrefs.GetInt("achGems"));
					PlayerPrefs.SetInt(lvlName+"gems", playerGems);
				}

				// Survival keeps the longest time; a stored 0 means there is no record yet.
				endText = endText + ". Вы продержались " + Convert.ToString(currentTime) + " секунд";
                if (currentTime > PlayerPrefs.GetFloat(lvlName + "time") || PlayerPrefs.GetFloat(lvlName + "time") == 0)
                {
                    PlayerPrefs.SetFloat(lvlName + "time", currentTime);
                }
					// Lasting more than 55 s completes the level, unlocks nextLvl and awards the
					// diary page.
					if (currentTime > 55) {
						BookCheck ();
						PlayerPrefs.SetInt(lvlName + "comp", 1);
						PlayerPrefs.SetInt ("unlocked" + nextLvl, 1);
					}


						// Hard mode opens when at least two goals are met and it is not already
						// open. In survival the goals are the coin target and a best time at or
						// over the par time.
						int goalsMet = 0;
				if (PlayerPrefs.GetInt(lvlName + "hardon") == 0) {
					if (PlayerPrefs.GetInt(lvlName+"coins") >= coins) {
						goalsMet += 1;
					}
					if ((survival == false) && (PlayerPrefs.GetFloat(lvlName+"time") <= time)) {
						goalsMet += 1;
					}
					if ((survival == true) && (PlayerPrefs.GetFloat(lvlName+"time") >= time)) {
						goalsMet += 1;
					}
					
						if (goalsMet >= 2) {
							PlayerPrefs.SetInt(lvlName+"hardon",1);
							endText += ". Открыта сложная версия уровня";
						}

					}
                
			}
		}

                    if (bossFight == true) {
                    
			// The disabled sprite marks a goal that has not been revealed yet, so this runs once,
			// on the first frame after the boss is gone while the player lives.
			if (boss == null && lvlEnd == false && player != null && GetComponent<SpriteRenderer>().enabled == false) {

				// Each boss achievement is stored once under its achVar key and mapped to its
				// Steam_Events id; the badge is cleared 3 s later.
				if (achVar != null && PlayerPrefs.GetInt(achVar) != 1)
				{
					PlayerPrefs.SetInt(achVar, 1);
					
					switch (achVar)
					{
 						case "achievFrog":  			Steam_Events.UnlockAchive("ACH_BOSSFROG");      break;
						case "achievSpider":  			Steam_Events.UnlockAchive("ACH_BOSSSPIDER");      break;
						case "achievShaman":  			Steam_Events.UnlockAchive("ACH_BOSSSHAMAN");      break;
						case "achievKong":  			Steam_Events.UnlockAchive("ACH_BOSSMONKEY");      break;
					}

					
					pokaz = Resources.Load<Texture2D>("ach/" + achVar);
					Invoke("Sbros", 3f);
				}



						// A separate achievement for beating a boss when the "item", "cons" and
						// "weapon" prefs are all 0.
						if (PlayerPrefs.GetInt("achievClear") != 1 && PlayerPrefs.GetInt("item") == 0 && PlayerPrefs.GetInt("cons") == 0 && PlayerPrefs.GetInt("weapon") == 0) {
						pokaz = Resources.Load<Texture2D>("ach/achievClear");
						Steam_Events.UnlockAchive("ACH_DEFAULT");
						PlayerPrefs.SetInt("achievClear", 1);
						Invoke("Sbros", 3f);
						}





				// Reveals the goal again, with its light if it has one, and spawns the poof effect
				// at it.
				GetComponent <SpriteRenderer> ().enabled = true;
				GetComponent <BoxCollider2D> ().enabled = true;
				if (GetComponentInChildren <Light> ()) {
					GetComponentInChildren <Light> ().enabled = true;
				}
				Instantiate(poof, transform.position, Quaternion.identity);
			}
                    
		}
		

			if (lvlEnd == true)
			{
				// After the end, the continue key (CustomInput.keys[8]) or Jump fades out, then
				// loads the menu, or the customNext scene when one is set, 1.25 s later.
				if (Input.GetKey(CustomInput.keys[8]) || Input.GetAxis ("Jump") != 0)
				{	
				Camera.main.GetComponent<PlayerCamera>().Fade(1);

					if (customNext ==string.Empty) {
					Camera.main.GetComponent<PlayerCamera>().Invoke("Menuha",1.25f);
					} else {
						Camera.main.GetComponent<PlayerCamera>().customNext = customNext;
						Camera.main.GetComponent<PlayerCamera>().Invoke("CustomScene", 1.25f);
					}

			

				// Disabling the component stops Update and OnGUI, so the key is handled once and
				// the end panel disappears.
				enabled = false;
				}
		}

			if (lvlEnd == true)
			{
				// The restart key (CustomInput.keys[6]) or Special reloads the level.
				if (Input.GetKey(CustomInput.keys[6]) || Input.GetAxis ("Special") != 0)
				{	
                Camera.main.GetComponent<PlayerCamera>().doNotReload = false;
				Camera.main.GetComponent<PlayerCamera>().Reload(false);

			
				
				enabled = false;
				}

		}
}

	/// <summary>
	/// Hides the new-diary-entry icon; BookCheck invokes it 3 s after showing the icon.
	/// </summary>
	void Writing (){
		newEntryIcon = null;
	}

	/// <summary>
	/// Runs only for a page not yet collected. When the player is destroyed, as at the end of
	/// survival, this object stands in as the sound position.
	/// </summary>
	void BookCheck () {
		if (PlayerPrefs.GetInt ("lvl"+Convert.ToString(pageNum)+"book") != 1 && pageNum != 0) {
			if (player == null) {
				player = gameObject;
			}

			PlayerPrefs.SetInt("lvl"+Convert.ToString(pageNum)+"book", 1);
			 newEntryIcon = Resources.Load <Texture2D>("new_entry");
			CustomAudio.PlayClipAt(Resources.Load <AudioClip> ("writing"), player.transform.position, 1);
			Invoke ("Writing", 3);
		// The count starts at 3 and scans pages 1 to 19, so it ranges from 3 to 22. Reaching 21
		// needs at least 18 of those pages.
		int pageCount = 3;
		for (int g = 1; g<20; g++) {
			if (PlayerPrefs.GetInt("lvl"+Convert.ToString(g)+"book") == 1) {
				pageCount += 1;
			}
		}

				float pageStat = pageCount;
				if (pageStat > Steam_Events.GetStats ("PAGES")) {
					Steam_Events.SetStats ("PAGES",pageStat,false);
				}

		if (pageCount >= 21) {
			pokaz = Resources.Load<Texture2D>("ach/achievDiary");
			PlayerPrefs.SetInt("achievDiary",1);
			Steam_Events.UnlockAchive("ACH_DIARY");
			Invoke("Sbros", 3f);
		}
		}
	}

	/// <summary>
	/// Checks the lifetime coin total against 100, 500 and 1300, unlocking each tier once. A first
	/// call with 600 unlocks two tiers, and the last one unlocked is the badge shown.
	/// </summary>
	void AchievementCheck (int amount) {

		if (amount >= 100 && PlayerPrefs.GetInt("achievCoins") != 1) {
			pokaz = Resources.Load<Texture2D>("ach/coins1");
			Steam_Events.UnlockAchive("ACH_COINS_100");
			PlayerPrefs.SetInt("achievCoins",1);
		}
		if (amount >= 500 && PlayerPrefs.GetInt("achievCoins1") != 1) {
			pokaz = Resources.Load<Texture2D>("ach/coins2");
			Steam_Events.UnlockAchive("ACH_COINS_500");
			PlayerPrefs.SetInt("achievCoins1",1);
		}
		if (amount >= 1300 && PlayerPrefs.GetInt("achievCoins2") != 1) {
			pokaz = Resources.Load<Texture2D>("ach/coins3");
			Steam_Events.UnlockAchive("ACH_COINS_ALL");
			PlayerPrefs.SetInt("achievCoins2",1);
		}

		// Scheduled on every call, so any badge on screen is cleared 3 s later.
		Invoke("Sbros", 3f);
	}

		/// <summary>
		/// Same tiering as AchievementCheck for lifetime gems, at 15, 50 and 100.
		/// </summary>
		void Golovan (int amount) {
		if (amount >= 15 && PlayerPrefs.GetInt("achievGems") != 1) {
			pokaz = Resources.Load<Texture2D>("ach/gems1");
			Steam_Events.UnlockAchive("ACH_GEMS_15");
			PlayerPrefs.SetInt("achievGems",1);
		}
		if (amount >= 50 && PlayerPrefs.GetInt("achievGems1") != 1) {
			pokaz = Resources.Load<Texture2D>("ach/gems2");
			Steam_Events.UnlockAchive("ACH_GEMS_50");
			PlayerPrefs.SetInt("achievGems1",1);
		}
		if (amount >= 100 && PlayerPrefs.GetInt("achievGems2") != 1) {
			pokaz = Resources.Load<Texture2D>("ach/gems3");
			Steam_Events.UnlockAchive("ACH_GEMS_ALL");
			PlayerPrefs.SetInt("achievGems2",1);
		}
			
		Invoke("Sbros", 3f);
}

	void OnTriggerEnter2D (Collider2D collision){
		// Only the object tagged "player" ends the level, and only once.
		if (collision.gameObject.tag == "player" && lvlEnd == false) {


			// Tutorial levels give their achievement, fade to the menu via Menuha2 and freeze the
			// player without setting lvlEnd, so no results panel is drawn.
			if (tutorial == true) {

				if (PlayerPrefs.GetInt("achievTutor") != 1) {
					PlayerPrefs.SetInt("achievTutor", 1);
					pokaz = Resources.Load<Texture2D>("ach/achievTutor");
					Steam_Events.UnlockAchive("ACH_TUTORIAL");
					Invoke("Sbros", 3f);
				}

						Camera.main.GetComponent<PlayerCamera>().Fade(1);
						Camera.main.GetComponent<PlayerCamera>().Invoke("Menuha2",1.25f);

						// Freezing the player means stopping its motion, turning off the walking
						// or minecart controller and attacks, making it invulnerable, cancelling
						// its HitPoints invokes and zeroing the animator speeds.
						collision.gameObject.GetComponent <Rigidbody2D>().velocity= Vector2.zero;

				if (collision.gameObject.GetComponent <PlatformerController> () != null) {
				collision.gameObject.GetComponent <PlatformerController> ().enabled = false;
				player.gameObject.GetComponent <MeleeAttack> ().enabled = false;
				player.gameObject.GetComponent <Consumables> ().enabled = false;
				}

				if (collision.gameObject.GetComponent <minecart2>() != null) {
					collision.gameObject.GetComponent <minecart2>().enabled = false;
					collision.gameObject.GetComponent <minecart2>().speed = 0;
					collision.gameObject.GetComponent <Rigidbody2D>().velocity= Vector2.zero;
				}
				collision.gameObject.GetComponent <HitPoints>().invul = true;
				collision.gameObject.GetComponent <HitPoints>().CancelInvoke();
				collision.gameObject.GetComponent <Animator>().SetFloat("Speed", 0);
				collision.gameObject.GetComponent <Animator>().SetFloat("vSpeed", 0);

			} else {

					// The unlock item is earned only on levels that began with a boss that is now
					// destroyed.
					if (hadBoss == true && boss == null){
						unlocked = true;
					}

					if (boss != null && boss.GetComponent <Broodmother>() != null) {
						boss.GetComponent <Broodmother>().enabled = false;
						boss.GetComponent <Broodmother>().CancelInvoke();
						boss.GetComponent <Rigidbody2D>().velocity= Vector2.zero;
					}

					if (analog != null) {

						// A non-zero achDest from the analog overrides a copied ebobo, because it
						// is assigned second.
						if (analog.GetComponent <GameLogic> ().ebobo != 0) {
							ebobo = analog.GetComponent <GameLogic> ().ebobo;
						}
						if (analog.GetComponent <GameLogic> ().achDest != 0) {
							ebobo = analog.GetComponent <GameLogic> ().achDest;
						}

						Destroy(analog);
					}
					int goalsMet = 0;

					if (lava != null) {
						lava.GetComponent <Rigidbody2D>().velocity = Vector2.zero;
					}
					collision.gameObject.GetComponent <Rigidbody2D>().velocity= Vector2.zero;

					if (collision.gameObject.GetComponent <PlatformerController> () != null) {
						player.gameObject.GetComponent <MeleeAttack> ().enabled = false;
						player.gameObject.GetComponent <Consumables> ().enabled = false;
						collision.gameObject.GetComponent <PlatformerController> ().enabled = false;
					}
					if (collision.gameObject.GetComponent <minecart2>() != null) {
						collision.gameObject.GetComponent <minecart2>().enabled = false;
						collision.gameObject.GetComponent <minecart2>().speed = 0;
						collision.gameObject.GetComponent <Rigidbody2D>().velocity= Vector2.zero;
					}
					collision.gameObject.GetComponent <HitPoints>().invul = true;
					collision.gameObject.GetComponent <HitPoints>().CancelInvoke();
					collision.gameObject.GetComponent <Animator>().SetFloat("Speed", 0);
					collision.gameObject.GetComponent <Animator>().SetFloat("vSpeed", 0);

					lvlEnd = true;
					


			
			if (zarabotano != string.Empty && PlayerPrefs.GetInt("mutator") == 4) {
				pokaz = Resources.Load<Texture2D>("ach/achievCoin2");
				Steam_Events.UnlockAchive("ACH_CURSED_COIN_1");
				PlayerPrefs.SetInt("achievCoin2", 1);
			}

			// ACH_NOCOINS unlocks when both ebobo and achDest are still 0 at the finish.
			if (ebobo == 0 && achDest == 0 && PlayerPrefs.GetInt("achievLow") != 1 ) {
						pokaz = Resources.Load<Texture2D>("ach/achievLow");
						Steam_Events.UnlockAchive("ACH_NOCOINS");
						PlayerPrefs.SetInt("achievLow",1);
					Invoke("Sbros", 3f);
			}

					BookCheck(); 
					Interface playerInterface = player.gameObject.GetComponent <Interface> ();
					// Marks each coin picked up on this level by its id, recorded up to playerInterface.koko.
					for (int j = 0; j < playerInterface.koko; j++) {
						PlayerPrefs.SetInt(lvlName+playerInterface.coins[j],1);
					}

					// Every key in GameData.freeGems is marked as collected.
					for (int j = 0; j < GameData.freeGems.Count; j++) {
						PlayerPrefs.SetInt(GameData.freeGems[j],1);
					}


			PlayerPrefs.SetInt(lvlName+"comp",1);
			PlayerPrefs.SetInt("unlocked"+nextLvl,1);

						// The same banking as in survival: only the gain over the stored best is
						// added to "achCoins" and "coins", before the per-level best is
						// overwritten.
						if (collision.gameObject.GetComponent <HitPoints>().coins > PlayerPrefs.GetInt(lvlName+"coins")) {
							PlayerPrefs.SetInt("achCoins",PlayerPrefs.GetInt("achCoins") + collision.gameObject.GetComponentInParent <HitPoints>().coins - PlayerPrefs.GetInt(lvlName+"coins") );
							AchievementCheck(PlayerPrefs.GetInt("achCoins"));
							SteamCoins ();
							PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + collision.gameObject.GetComponentInParent <HitPoints>().coins - PlayerPrefs.GetInt(lvlName+"coins") );
							PlayerPrefs.SetInt(lvlName+"coins", collision.gameObject.GetComponent <HitPoints>().coins);

							Debug.Log(Convert.ToString(PlayerPrefs.GetInt("coins")));
		}
						if (PlayerPrefs.GetInt(lvlName + "coins") >= coins) {
							endText += ". Вы собрали все монеты на уровне";
						}

						if (collision.gameObject.GetComponent <HitPoints>().gem > PlayerPrefs.GetInt(lvlName+"gems")) {
							PlayerPrefs.SetInt("achGems",PlayerPrefs.GetInt("achGems") + collision.gameObject.GetComponentInParent <HitPoints>().gem - PlayerPrefs.GetInt(lvlName+"gems") );
							SteamGems();
							Golovan(PlayerPrefs.GetInt("achGems"));
							PlayerPrefs.SetInt("gems", PlayerPrefs.GetInt("gems") + collision.gameObject.GetComponentInParent <HitPoints>().gem - PlayerPrefs.GetInt(lvlName+"gems") );
							PlayerPrefs.SetInt(lvlName+"gems", collision.gameObject.GetComponent <HitPoints>().gem);
						}
						// Raises stored per-type gem counts to this run's values.
						WriteGemsInfo ();

						// Cursed-coin achievement for a normal, non-boss level under mutator 3,
						// beaten under par time with AchievChecking.run at 0.
						if (survival==false && bossFight == false && PlayerPrefs.GetInt("mutator")==3 && currentTime < time && AchievChecking.run == 0 && PlayerPrefs.GetInt("achievCoin3") != 1 ) {
							pokaz = Resources.Load<Texture2D>("ach/achievCoin3");
							Steam_Events.UnlockAchive("ACH_CURSED_COIN_2");
							PlayerPrefs.SetInt("achievCoin3", 1);
						}

						if (PlayerPrefs.GetInt("mutator")==2 && AchievChecking.hip == 0 && PlayerPrefs.GetInt("achievCoin4") != 1 ) {
							pokaz = Resources.Load<Texture2D>("ach/achievCoin4");
							Steam_Events.UnlockAchive("ACH_CURSED_COIN_3");
							PlayerPrefs.SetInt("achievCoin4", 1);
						}

                    // A normal level keeps the lowest time and survival the highest, with 0
                    // meaning no record. A stored 42.3 and a run of 38.1 store 38.1.
                    if (survival == false)
                {
                    if (currentTime < PlayerPrefs.GetFloat(lvlName + "time") || PlayerPrefs.GetFloat(lvlName + "time") == 0)
                    {
                        PlayerPrefs.SetFloat(lvlName + "time", currentTime);
                    }
                }
                        else if (currentTime > PlayerPrefs.GetFloat(lvlName + "time") || PlayerPrefs.GetFloat(lvlName + "time") == 0)
                        {
PlayerPrefs.SetFloat(lvlName+"time", currentTime);
}



						if (PlayerPrefs.GetFloat(lvlName+"time") <= time) {
							endText += ". Вы прошли уровень за необходимое время";
						}

				if (PlayerPrefs.GetInt(lvlName + "hardon") == 0) {
				// Boss fights count the coin goal as met. On a normal level that meets the coin
				// target with a best of 38.1 against a par of 40, two goals are met and hard mode
				// opens.
				if (PlayerPrefs.GetInt(lvlName+"coins") >= coins || bossFight == true) {
						goalsMet += 1;
					}
				if ((survival == false) && (PlayerPrefs.GetFloat(lvlName+"time") <= time)) {
						goalsMet += 1;
					}
				if ((survival == true) && (PlayerPrefs.GetFloat(lvlName+"time") >= time)) {
						goalsMet += 1;
					}

					if (goalsMet >= 2) {
					PlayerPrefs.SetInt(lvlName+"hardon",1);
					endText += ". Открыта сложная версия уровня";
					}

				}

						if (unlocked == true) {
							PlayerPrefs.SetInt(itemUnlock, 1);
						}
			
		}
	}
	}

	void Sbros() {
		pokaz = null;
	}


	/// <summary>
	/// Raises each stored per-level count in GameData.gems to GameData.gemsCount at the same index,
	/// and never lowers it.
	/// </summary>
	void WriteGemsInfo () {
		for (int i = 0; i <GameData.gems.Count; i++) {
			Debug.Log(lvlName+GameData.gems[i]+" / "+PlayerPrefs.GetInt(lvlName+GameData.gems[i]));
			if (PlayerPrefs.GetInt(lvlName+GameData.gems[i]) < GameData.gemsCount[i]) {
				PlayerPrefs.SetInt(lvlName+GameData.gems[i],GameData.gemsCount[i]);
		}
	}
	}

	void OnGUI() {

		// A negative depth draws this GUI above GUI with a higher depth.
		GUI.depth = -2;

		if (pokaz != null) {
			GUI.Box (new Rect (30, 30, 260, 130), Localization.menu[11], skin.box);
			GUI.DrawTexture(new Rect (300, 30, 130, 130),pokaz);
		}

		if (newEntryIcon != null) {
			GUI.Box (new Rect (Screen.width - 170 , 100, 150, 60), Localization.menu[25], skin.box);
			GUI.DrawTexture(new Rect (Screen.width - 250 , 100, 64, 46),newEntryIcon);
		}

		if (lvlEnd == true)
		{
			GUI.Box (new Rect (Screen.width/2 - 200, Screen.height/2 - 100, 450, 260), string.Empty, skin.customStyles[2]);
			// With no unlock item shown, the three goal icons shift 40 px right to stay centred.
			int iconOffset = 0;
			if (textureUnlock != null) {
				GUI.DrawTexture(new Rect (Screen.width/2 + 110, Screen.height/2, 48,48), textureUnlock); 
				if (unlocked == true || PlayerPrefs.GetInt(itemUnlock) == 1)
				{ 
				GUI.DrawTexture(new Rect (Screen.width/2 + 135, Screen.height/2 + 22, 32,32),Resources.Load<Texture2D>("check")); 
				} else {
					GUI.DrawTexture(new Rect (Screen.width/2 + 135, Screen.height/2 + 22, 32,32),Resources.Load<Texture2D>("nocheck")); 
				}

			} else {
				iconOffset = 40;
			}

			// Survival shows the success heading only within 15 s of par: with a par of 60, a time
			// of 46 gets menu[26] and 45 gets menu[27].
			if (survival == false) {
				GUI.Label (new Rect (Screen.width/2 - 185, Screen.height/2 - 90, 420, 60), Localization.menu[26], skin.customStyles[9]);
				} else  if (currentTime >= time - 15) {
				GUI.Label (new Rect (Screen.width/2 - 185, Screen.height/2 - 90, 420, 60), Localization.menu[26], skin.customStyles[9]);
				} else {
				GUI.Label (new Rect (Screen.width/2 - 185, Screen.height/2 - 90, 420, 60), Localization.menu[27], skin.customStyles[9]);
				}

			GUI.DrawTexture(new Rect (Screen.width/2 - 130 + iconOffset, Screen.height/2, 48,48),Resources.Load<Texture2D>("effects/coins/coin_text")); 
			if (PlayerPrefs.GetInt (lvlName + "coins") >= coins) {
				GUI.DrawTexture (new Rect (Screen.width / 2 - 105 + iconOffset, Screen.height / 2 + 22, 32, 32), Resources.Load<Texture2D> ("check"));
			} else {
				GUI.DrawTexture (new Rect (Screen.width / 2 - 105 + iconOffset, Screen.height / 2 + 22, 32, 32), Resources.Load<Texture2D> ("nocheck"));
			}

			GUI.DrawTexture(new Rect (Screen.width/2 - 50 + iconOffset, Screen.height/2, 48,48),Resources.Load<Texture2D>("interface/gem")); 
			if (PlayerPrefs.GetInt(lvlName+"gems") >= gems) {
				GUI.DrawTexture(new Rect (Screen.width/2 - 25 + iconOffset, Screen.height/2 + 22, 32,32),Resources.Load<Texture2D>("check")); } else {
				GUI.DrawTexture(new Rect (Screen.width/2 - 25 + iconOffset, Screen.height/2 + 22, 32,32),Resources.Load<Texture2D>("nocheck")); }

			GUI.DrawTexture(new Rect (Screen.width/2 + 30 + iconOffset, Screen.height/2, 48,48),Resources.Load<Texture2D>("interface/clock_Final")); 
				// Drawing the time tick also writes lvlName+"speed" as 1 on every frame it shows.
				// In survival this needs a best of more than 60 s.
				if ((survival == false && PlayerPrefs.GetFloat(lvlName+"time") <= time) || (survival == true && PlayerPrefs.GetFloat(lvlName+"time") >= time)) {
						if (survival == false) {
							PlayerPrefs.SetInt (lvlName + "speed", 1);
						} else if (survival == true && PlayerPrefs.GetFloat (lvlName + "time") > 60) {
							PlayerPrefs.SetInt (lvlName + "speed", 1);
						}
						GUI.DrawTexture(new Rect (Screen.width/2 + 55 + iconOffset, Screen.height/2 + 22, 32,32),Resources.Load<Texture2D>("check")); } else {
				GUI.DrawTexture(new Rect (Screen.width/2 + 55 + iconOffset, Screen.height/2 + 22, 32,32),Resources.Load<Texture2D>("nocheck")); }
		
		if (survival == true) {
					GUI.Label (new Rect (Screen.width/2 - 150, Screen.height/2-36, 500, 66),Localization.menu[28]+currentTime.ToString("F1")+Localization.menu[29], skin.label);
				}
	// Button hints for continue and restart, naming the bound keys CustomInput.keys[8] and
	// keys[6].
	GUI.DrawTexture(new Rect (Screen.width/2 -170, Screen.height/2 + 72, 34, 34), buttonA);
	GUI.DrawTexture(new Rect (Screen.width/2 -170, Screen.height/2 + 112, 34, 34), buttonB);

				GUI.Label (new Rect (Screen.width/2 - 120, Screen.height/2 + 70, 420, 60), Localization.menu[30] + CustomInput.keys [8] + Localization.menu[31], skin.customStyles[24]);

				GUI.Label (new Rect (Screen.width/2 - 120, Screen.height/2 + 110, 420, 60), Localization.menu[30] + CustomInput.keys [6] + Localization.menu[32], skin.customStyles[24]);
}
	}

	}
