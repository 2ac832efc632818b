using UnityEngine;

public class River : MonoBehaviour {
	// back - array of river background objects

	public GameObject[] back;
	// backSpeed - speeds

	public float[] backSpeed;
	// turnPoint - point to return motional background objects (mountains, skies, etc)

	public float[] turnPoint;
	// startPoint - point to move background objects to on turn

	public float[] startPoint;
	// stone - array of boulders

	public GameObject[] stone;
	// carapace - turtle

	public GameObject carapace;
	// piranha - fish

	public GameObject piranha;
	// bubbles - bubbles around the fish's spawn point

	public GameObject bubbles;
	// splash - being spawned during jumps 

	public GameObject splash;
	// salt - falling boulders

	public GameObject salt;
	// fallingStone - exactly that. what else can it be?

	public GameObject[] fallingStone;
	// target - player fix point
	public GameObject target;
	// pos - target position saved for bubbles
	private Vector3 pos;
	// stonePos - target position saved for the falling stone
	private Vector3 stonePos;
	// bat & crocodile (crocodile)
	public GameObject bat;
	public GameObject crocodile;
	// duration - level duration monitoring var
	public float duration;
	// count - level count through checkpoints
	private float count;
	// cam - game camera
	public GameObject cam;
	// coin - addition to score
	public GameObject coin;

	public GUISkin skin;
	// end - victory statement
	private bool end;
	// baclground - slowly moving background layers
	public GameObject[] baclground;

	public Texture2D progress;

	public Texture2D head;
	// coinCount - coins taken
	private int coinCount;
	// player - character GO
	public GameObject player;
	// mountain - mountain moved in with the falling boulders
	public GameObject mountain;
	// hard - difficulty
	[Header("Hard Mode")]
	public bool hard;
	public GameObject[] log;
	public GameObject karas;
	public GameObject toucan;
	public GameObject gex;
	public GameObject gem;
	// dropsound - sound of the falling boulders

	public AudioClip dropsound;
    // button icons for the end screen
    private Texture2D buttonA;
    private Texture2D buttonB;
    // newEntryIcon - new entry texture
    private Texture2D newEntryIcon;
	// victory run through cutscene started

	private bool victoryStarted;
	// falseCrocodile - false crocodile
	private GameObject falseCrocodile;
    // carpPos - point where the carp jumps out
    private Vector3 carpPos;

    // lasteckiSpeed - velocity of lastecki
    private float lasteckiSpeed;

	// lastecki - body moved during the ending
	public Rigidbody2D lastecki;
	public Texture2D pokaz;

	// loads the level texts
	private void OnEnable() { Localization.ReadLevelsData(); }

	// moves the mountain in
	public void Mountain()
	{
		mountain.transform.position = new Vector3(4.27f, mountain.transform.position.y, mountain.transform.position.z);
		mountain.GetComponent<Rigidbody2D>().velocity = new Vector2(backSpeed[0], 0);
	}

	// false croco 1
	void Gex1(){
		falseCrocodile = Instantiate(gex, new Vector3(-10.75f, 14.47f, 0f), Quaternion.identity);
		// Gets the same name as the normal crocodile so the victory code finds it too.
		falseCrocodile.name = "croco";
		falseCrocodile.GetComponent<Rigidbody2D>().velocity = new Vector2(1.6f, 0);
		Invoke ("Gex2", 2f);
	}

	// false croco 2
	void Gex2(){
		falseCrocodile.GetComponent<Rigidbody2D>().velocity = new Vector2(0.75f, 0);
	}

	void SteamCoins(){
		// Pushes the achCoins count to the COINS stat, only when it is larger than the stored one.
		float totalCoins = PlayerPrefs.GetInt ("achCoins");
		if (totalCoins > Steam_Events.GetStats("COINS")) {
			Steam_Events.SetStats ("COINS", totalCoins, false);
		}
	}

	void Start () {
        // button linking for encounter
        buttonA = Resources.Load<Texture2D>("ButtonA");
        buttonB = Resources.Load<Texture2D>("ButtonB");
        for (int j=0; j < baclground.Length; j++){
			baclground[j].GetComponent<Rigidbody2D>().velocity = new Vector2(-0.05f-j*0.025f, 0);
		}
        // duration monitoring
		InvokeRepeating ("Dur", 0.1f, 0.1f);
        // spikes could be slower or faster
		if (!hard)
			InvokeRepeating ("Spike", 3, 3);
		else 
			InvokeRepeating ("Spike", 4, 4);
        // spawn with a 3 second delay
		Invoke ("Spawn", 3);

		for (int i = 0; i < back.Length; i++) {
			// startPoint is overwritten with each layer's starting x, so the inspector values are
			// replaced, and startPoint and backSpeed must be at least as long as back.
			startPoint[i] = back[i].transform.position.x;
			back[i].GetComponent<Rigidbody2D>().velocity = new Vector2(backSpeed[i], 0);
		}
		// player linking for the bonuses
		player = GameObject.Find ("plot");
		// restore the saved coins or gems
		if (!hard)
			player.GetComponent<HitPoints> ().coins = PlayerPrefs.GetInt ("lvl4coins");  
		else {
			player.GetComponent<HitPoints>().gem = PlayerPrefs.GetInt ("lvlhard4gems");    
		}
	}

	// just what it is
	void Dur () {
		// Dur adds 0.1 every 0.1 s, so duration tracks seconds and stops at 177; the progress bar
		// width and head position are drawn from this value.
		if (duration < 177)
			duration += 0.1f;
	}

	// resets the texture
    void Writing()
    {
        newEntryIcon = null;
    }

	// acknowledges surviving the level first time around
    void BookCheck()
    {
        // The first completion stores the flag and shows the new entry icon for 3 s; later
        // completions skip this.
        if (PlayerPrefs.GetInt("lvl5book") != 1)
        {
            PlayerPrefs.SetInt("lvl5book", 1);
            newEntryIcon = Resources.Load<Texture2D>("new_entry");
            CustomAudio.PlayClipAt(Resources.Load<AudioClip>("writing"), player.transform.position, 1f);
            Invoke("Writing", 3f);
        }
    }

	void SteamGems(){
		// The same for the achGems count and the GEMS stat.
		float totalGems = PlayerPrefs.GetInt ("achGems");
		if (totalGems > Steam_Events.GetStats("GEMS")) {
			Steam_Events.SetStats ("GEMS", totalGems, false);
		}
	}

	// draws textures and textons
	void OnGUI(){
		GUI.depth = -1;
		if (pokaz != null) {
			GUI.Box (new Rect (30f, 30f, 260f, 130f), Localization.menu[11], skin.box);
			GUI.DrawTexture (new Rect(300f, 30f, 130f, 130f), pokaz);
		}

        GUI.Box(new Rect(Screen.width- 450, 20, 185, 24), "", skin.customStyles[3]);

        // The bar fill is duration + 1 pixels wide, so at 177 it spans 178 of the 185 pixel frame.
        GUI.Box(new Rect(Screen.width - 445, 25, duration + 1, 12), "", skin.customStyles[4]);

		if (newEntryIcon != null){
			GUI.Box (new Rect (Screen.width - 170, 100, 150, 60), Localization.menu[25], skin.box);
			GUI.DrawTexture(new Rect(Screen.width - 250, 100, 64, 48), newEntryIcon);
		}
		// The head icon moves 0.95 pixels per second of duration, reaching about 168 pixels along
		// at the end.
		GUI.DrawTexture (new Rect (Screen.width - 450 + duration*0.95f, 15, 32, 32), head);
		if (end){
			// show lvl completion state
			GUI.Box(new Rect(Screen.width/2-200, Screen.height/2-100, 470, 260), "" , skin.customStyles[2]);
			GUI.Label(new Rect(Screen.width/2-175, Screen.height/2-90, 420, 60), Localization.menu[26], skin.customStyles[9]);
			if (!hard){
				GUI.DrawTexture(new Rect(Screen.width/2-5, Screen.height/2, 48, 48), Resources.Load<Texture2D>("effects/coins/coin_text"));
				// The tick shows whether the saved level best reaches the 60 coin quota; this runs
				// after Update has saved the new best.
				if (PlayerPrefs.GetInt("lvl4coins") >= 60){
					GUI.DrawTexture(new Rect(Screen.width/2+15, Screen.height/2+22, 32, 32), Resources.Load<Texture2D>("check"));       
				} else {
					GUI.DrawTexture(new Rect(Screen.width/2+15, Screen.height/2+22, 32, 32), Resources.Load<Texture2D>("nocheck"));   
				}
			} else {
				GUI.DrawTexture(new Rect(Screen.width/2-5, Screen.height/2, 48, 48), Resources.Load<Texture2D>("interface/gem"));
				if (PlayerPrefs.GetInt("lvlhard4gems") >= 6){
					GUI.DrawTexture(new Rect(Screen.width/2+15, Screen.height/2+22, 32, 32), Resources.Load<Texture2D>("check"));      
				} else {
					GUI.DrawTexture(new Rect(Screen.width/2+15, Screen.height/2+22, 32, 32), Resources.Load<Texture2D>("nocheck"));    
				}
			}

            GUI.DrawTexture(new Rect(Screen.width / 2 - 170, Screen.height / 2 + 72, 34, 34), buttonA);
            GUI.DrawTexture(new Rect(Screen.width / 2 - 170, Screen.height / 2 + 112, 34, 34), buttonB);

            GUI.Label(new Rect(Screen.width/2-120, Screen.height/2+70, 420, 60), Localization.menu[30] + CustomInput.keys[8] + Localization.menu[31] , skin.customStyles[24]);
			GUI.Label(new Rect(Screen.width/2-120, Screen.height/2+110, 420, 60), Localization.menu[30] + CustomInput.keys[6] + Localization.menu[32] , skin.customStyles[24]);
		}
	}


	// slows the river down
	void SlowDown(){
		// Speeds are raised in steps of 0.2 each 0.1 s until the first layer is slower than -0.2;
		// every layer except index 5 slows this way, while layer 5 is pushed the other way.
		if (back[0].GetComponent<Rigidbody2D> ().velocity.x < -0.2f) {
			for (int i=0; i < backSpeed.Length; i++){
				if (i != 5)
					back[i].GetComponent<Rigidbody2D>().velocity += new Vector2(0.2f, 0f);
				else 
					back[i].GetComponent<Rigidbody2D>().velocity -= new Vector2(0.06f, 0f);
			}
		}

		if (lasteckiSpeed < -0.2f)
			lasteckiSpeed +=0.2f;
	}

	// moves the player to the ending point
	void Poihali(){
		for (int i=0; i < baclground.Length; i++){
			baclground[i].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		}
		lasteckiSpeed = -7f;
		float targetX = -2f;
		// Players already right of 2.5 are sent to -12 instead of -2.
		if (player.transform.position.x > 2.5f)
			targetX = -12f;
		// Velocity is set so the player covers the gap to the target over about 4 s in x and 5 s
		// in y, but Hvatit stops the move after 2.5 s, so only part of the distance is travelled.
		player.GetComponent<Rigidbody2D> ().velocity = new Vector2 ((targetX-player.transform.position.x)/4, (14.80f-player.transform.position.y)/5);
		Invoke ("Hvatit", 2.5f);
	}

	// stops the player
	void Hvatit(){
		player.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
	}

	void Update () {
		lastecki.velocity = new Vector2 (lasteckiSpeed, 0f);

		if (end) {
			// go back to the menu
			if(Input.GetKey(CustomInput.keys[8]) || Input.GetAxis("Jump") != 0){
				Camera.main.GetComponent<PlayerCamera>().Fade(1);
				Camera.main.GetComponent<PlayerCamera>().Invoke("Menuha", 1.25f);
				enabled = false;
			}
		}

		// restart the level
		if (end) {
			if(Input.GetKey(CustomInput.keys[6]) || Input.GetAxis("Special") != 0){
				Camera.main.GetComponent<PlayerCamera>().Reload(false);
				enabled = false;
			}
		}

		// background motion
		for (int i=0; i < back.Length; i++) {
			// A layer wraps to its start point once it passes its turn point in its direction of
			// travel; backSpeed's sign picks which side of turnPoint counts as passed, so a zero
			// speed never wraps.
			if (((backSpeed[i] > 0 && back[i].transform.position.x > turnPoint[i])) || ((back[i].transform.position.x < turnPoint[i]) && backSpeed[i] < 0)) {
				back[i].transform.position = new Vector3(startPoint[i], back[i].transform.position.y, 0f);
			}
		}

		// victory
		if (duration >= 170 && !victoryStarted) {
			// liberate player from duties
			player.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			player.GetComponent<HitPoints> ().CancelInvoke ();
			player.GetComponent<HitPoints> ().invul = true;
			player.GetComponent<RiverControl>().enabled = false;
			// CancelInvoke here stops Dur, Spike and every pending wave and spawn call on this
			// component, which is why Dur is restarted two lines later so duration can still reach
			// 177 and end the level.
			CancelInvoke ();
			InvokeRepeating ("SlowDown", 0, 0.1f);
			victoryStarted = true;
			InvokeRepeating ("Dur", 0.1f, 0.1f);
			Invoke ("Poihali", 1.5f);
			// ...and the hungry crocodile
			if (GameObject.Find("croco"))
				GameObject.Find("croco").GetComponent<HitPoints>().TakeDamage(100f, 0f, 13314, 0, "");
		}

		// level completed
		if (!end && duration >= 177) {
			BookCheck();
			end = true;
			PlayerPrefs.SetInt ("unlocked5", 1);
			if (!hard) {
				// saving progress
				PlayerPrefs.SetInt ("lvl4comp", 1);
				PlayerPrefs.SetInt ("lvl4speed", 1);
			} else {
				PlayerPrefs.SetInt ("lvlhard4comp", 1);
				PlayerPrefs.SetInt ("lvlhard4speed", 1);
			}
			// check all bonuses and coins/gems statistics
			if (player.gameObject.GetComponent<HitPoints>().coins > PlayerPrefs.GetInt("lvl4coins")){
				// Only the coins gained beyond the saved best for this level are added to the
				// totals, so replaying with the same or fewer coins adds nothing. Example: saved
				// best 40, this run 55, so 15 are added to achCoins and coins.
				PlayerPrefs.SetInt ("achCoins", PlayerPrefs.GetInt("achCoins")+player.gameObject.GetComponent<HitPoints>().coins - PlayerPrefs.GetInt("lvl4coins"));
				AchievementCheck(PlayerPrefs.GetInt("achCoins"));
				SteamCoins ();
				PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins")+player.gameObject.GetComponentInParent<HitPoints>().coins - PlayerPrefs.GetInt("lvl4coins"));
				// The level best is written last because the two lines above read the old value to
				// work out the gain.
				PlayerPrefs.SetInt ("lvl4coins", player.gameObject.GetComponent<HitPoints>().coins);
			}
			if (player.GetComponent<HitPoints>().gem > PlayerPrefs.GetInt("lvlhard4gems")){
				PlayerPrefs.SetInt ("achGems", PlayerPrefs.GetInt("achGems")+player.gameObject.GetComponentInParent<HitPoints>().gem - PlayerPrefs.GetInt("lvlhard4gems"));
				Golovan (PlayerPrefs.GetInt ("achGems"));
				SteamGems ();
				PlayerPrefs.SetInt ("gems", PlayerPrefs.GetInt ("gems")+player.GetComponent<HitPoints>().gem - PlayerPrefs.GetInt("lvlhard4gems"));
				// Same order as the coin block: the old lvlhard4gems is read for the gain before
				// it is overwritten.
				PlayerPrefs.SetInt ("lvlhard4gems", player.GetComponent<HitPoints>().gem); 
			}
			// A run with 60 or more coins sets lvl4hardon.
			if (player.gameObject.GetComponent<HitPoints>().coins >= 60)
				PlayerPrefs.SetInt ("lvl4hardon", 1);
			// maintain invulnerable state and cancel invokes
			player.GetComponent<HitPoints> ().invul = true;
			player.GetComponent<HitPoints> ().CancelInvoke ();
				
		}
	}

	// spawns the waves
	void Spawn(){
		// first wave
		if (count == 0) {
			for (int j = 0; j < 2; j++)
				Invoke("Stone", 5*j);
			// 'next run'
			count++;
			Invoke("Spawn", 11);
		}
		// the middle road
		else if (count == 1){
			// number of spawned piranhas
			for (int i = 0; i < 6; i++){
				Invoke ("Piranha", 2.5f*i);
			}
			if (hard)
				for (int i = 0; i < 3; i++)
					Invoke ("KarasPrepare", 4*i+4);
			count++;
			Invoke ("Spawn", 16);
		} 
		// hard road?
		else if (count == 2){
			Mountain();
			// spawns boulders at the same position
				for (int i = 0; i < 4; i++){
					Invoke ("Fall", 1+4*i);
					if (hard & i != 3){
						Invoke ("Fall", 1+4*i+1.2f);
						Invoke ("Fall", 1+4*i+2.4f);
					}
				}
			count++;
			Invoke ("Spawn", 12);
		}
		// flappy bat (and crocodile, rawrrrr)
		else if (count == 3){
			// bat instantiating
			for (int i = 0; i < 5; i++){
				Invoke ("Bat", 3*i);
			}
			// toucan
			if (hard)
			for (int i = 0; i < 5; i++){
				Invoke ("Tuc", 3+2.5f*i+Random.Range(-0.5f, 0.5f));
			}
			count++;
			Invoke ("Spawn", 15);
		}
		// crocodile
		else if (count == 4){
			// because he spawns one time in the level
			for (int i = 0; i < 1; i++){
				if (hard)
					Invoke ("Gex1", 1);
				else 
					Invoke ("Croco", 1f);
			}
			count++;
			Invoke ("Spawn", 10f);
		}
		// CLASSIC SPAWN CYCLE
		else if (count < 8 || (hard && count < 9)){
			// spawn boulders that will be of use, not only of aesthetics :^)
			for (int j = 0; j < 3; j++)
				Invoke("Stone", 4*j);
			// delay until the next spawn
			float nextSpawnDelay = 15f;
			// Random.Range with ints excludes the upper bound, so this picks 0 to 3.
			switch (Random.Range (0, 4)) {
			// FISHES!!!
			case 0:
				for (int i = 0; i < 5; i++){
					Invoke ("Piranha", 2.5f*i);
				}
				if (hard)
					for (int i = 0; i < 3; i++)
						Invoke ("KarasPrepare", 4*i+4);
				break;
			case 1:
				// longer wait
				nextSpawnDelay = 16.5f;
				Mountain();
				// spawns boulders at the same position
				for (int i = 0; i < 4; i++){
					Invoke ("Fall", 1+4*i);
					if (hard & i != 3){
						Invoke ("Fall", 1+4*i+1.2f);
						Invoke ("Fall", 1+4*i+2.4f);
					}
				}
				break;
			case 2:
				// bats spawning
				for (int i = 0; i < 3; i++){
					Invoke ("Bat", 3.5f*i);
				}
				// toucans attacking too
				if (hard)
					for (int i = 0; i < 5; i++){
						Invoke ("Tuc", 3+2.5f*i+Random.Range(-0.5f, 0.5f));
					}
				break;
			case 3:
				if (hard)
					Invoke ("Gex1", 1);
				else 
					Invoke ("Croco", 1f);
				break;
			}
			if (!hard)
				Invoke ("Coin", 12);
			else 
				Invoke ("Coin", 13.5f);
			Invoke ("Spawn", nextSpawnDelay);
			count++;
		}
		// mixed waves, two at a time
		else{
			for (int j = 0; j < 3; j++)
				Invoke("Stone", 4*j);
			int previousSpawn = -1;
			// delay until the next spawn
			float nextSpawnDelay = 15f;
			for (int i=0; i<2; i++){
				int randomSpawn = 0;
				// Before count 11 all four wave kinds can be picked; from 11 on, kind 3 (the
				// mountain and falling boulders) is excluded from the draw.
				if (count < 11)
					randomSpawn = Random.Range (0, 4); 
				else 
					randomSpawn = Random.Range (0, 3); 
				// prevents two times in a row spawn issues
				if (randomSpawn != previousSpawn) {
					previousSpawn = randomSpawn;
				} else {
					if (count < 11) {
					if (randomSpawn != 3)
						randomSpawn++;
					else 
						randomSpawn--; }
					else{ 
						if (randomSpawn != 2)
							randomSpawn++;
						else 
							randomSpawn--; }
					previousSpawn = randomSpawn;
				}

				switch (previousSpawn) {
				case 0:
					// spawnin' fish
					for (int j = 0; j < 5; j++){
						Invoke ("Piranha", 2.5f*j);
					}
					if (hard)
						for (int j = 0; j < 3; j++)
							Invoke ("KarasPrepare", 4*j+4);
					break;
				case 3:
					// long boi
					nextSpawnDelay = 16.5f;
					Mountain();
					// spawns boulders at the same position
					for (int j = 0; j < 4; j++){
						Invoke ("Fall", 1+4*j);
						if (hard & j != 3){
							Invoke ("Fall", 1+4*j+1.2f);
							Invoke ("Fall", 1+4*j+2.4f);
						}
					}
					break;
				case 2:
					for (int j = 0; j < 3; j++){
						Invoke ("Bat", 3.5f*j);
					}
					if (hard)
						for (int j = 0; j < 5; j++){
							Invoke ("Tuc", 3+2.5f*j+Random.Range(-0.5f, 0.5f));
						}
					break;
				case 1:
					if (hard)
					Invoke ("Gex1", 1);
						else 
						Invoke ("Croco", 1f);
					break;
				}
			}
			if (!hard)
				Invoke ("Coin", 12);
			else 
				Invoke ("Coin", 13.5f);
			Invoke ("Spawn", nextSpawnDelay);
			count++;
		}
	}

	// aight so, boulders functions
	void Stone(){
		int maxCount = 8;
		// hard mode
		if (hard)
			maxCount = 10;
		// The upper bound is re-rolled on every iteration, so the number of boulders is not a
		// single uniform draw from 6 to maxCount - 1.
		for (int i = 0; i < Random.Range(6, maxCount); i++) {
			// Each boulder gets its own 2-unit x band, 4.3 units apart, so boulders in one call do
			// not stack.
			GameObject tmp = Instantiate (stone [Random.Range (0, stone.Length)], new Vector2 (Random.Range (9f+i*4.3f, 11f+i*4.3f), Random.Range (13.5f, 15.8f)), Quaternion.identity);
			// decorative growth spirit
			tmp.transform.localScale *= Random.Range (1.1f, 1.5f);
			// speed accordance
			tmp.GetComponent<Rigidbody2D>().velocity = new Vector2(backSpeed[0], 0f);
		}
	}

	// spawns a toucan
	void Tuc(){
		GameObject tmp = Instantiate (toucan, new Vector2(Random.Range(7.5f, 8.5f), target.transform.position.y+Random.Range(-0.1f, 0.1f)), Quaternion.identity);
		tmp.transform.localScale *= Random.Range (1.1f, 1.2f);
		tmp.GetComponent<Rigidbody2D>().velocity = new Vector2(-12, 0);
	}

	// the big bad spawnig logs
	void Spike(){
		// hard mode regulation
		if (hard) {
			GameObject tmp = Instantiate (carapace, new Vector2 (Random.Range (9, 15), Random.Range (13.5f, 16.1f)), Quaternion.identity);
			tmp.transform.localScale *= Random.Range (1f, 1.4f);
			tmp.GetComponent<Rigidbody2D>().velocity = new Vector2(backSpeed[0], 0f);
		} else {
			GameObject tmp = Instantiate (log [Random.Range (0, log.Length)], new Vector2 (Random.Range (9, 15), Random.Range (14f, 15.9f)), Quaternion.identity);
			tmp.transform.localScale *= Random.Range (1f, 1.2f);
			tmp.GetComponent<Rigidbody2D>().velocity = new Vector2(backSpeed[0], 0f);
		}
	}

	// bubbles before the fish jumps
	void Piranha(){
		// these being the relative to the player positions
		float random_x = Random.Range (-3f, 3f);
		if (target != null) {
			float spawnY = target.transform.position.y;
			// The spawn height is capped at 16.2 so the bubbles and fish stay on the water.
			if (spawnY > 16.2f)
				spawnY = 16.2f;

			pos = new Vector3 (target.transform.position.x + random_x, spawnY, 0f);
		}
		// self explaining
		Instantiate (bubbles, pos, Quaternion.identity);
		// fish respawn can be a bit fast, so we're adding a little delay
		Invoke ("Pira", 0.7f);
	}

	// spawns the jumping fish
	void Pira(){

		GameObject tmp = Instantiate (piranha, pos, Quaternion.identity);
		if (hard)
			tmp.transform.localScale *= Random.Range (1.2f, 1.5f);
		// aims from 3d to 2d
		tmp.GetComponent<Isometric>().enabled = true;
		tmp.GetComponent<Isometric> ().dpoint = pos.y;
		tmp.GetComponent<Bullets> ().iso = 0.2f;
		// physics
		if (target.transform.position.x < pos.x) {
			tmp.GetComponent<Jumping> ().right = false;
			tmp.GetComponent<Jumping> ().speed = new Vector2(tmp.GetComponent<Jumping> ().speed.x * -1 + Random.Range (-1f, 1f), tmp.GetComponent<Jumping> ().speed.y + Random.Range (-1f, 1f));
		} else {
			tmp.GetComponent<Jumping> ().speed = new Vector2(tmp.GetComponent<Jumping> ().speed.x + Random.Range (-1f, 1f), tmp.GetComponent<Jumping> ().speed.y + Random.Range (-1f, 1f));
		}
		// aesthetics
		GameObject splashEffect = Instantiate (splash, pos + new Vector3(0,-0.25f,0), Quaternion.identity);
		// splash sized to the fish
		splashEffect.transform.localScale *= tmp.GetComponent<SpriteRenderer> ().bounds.size.x+0.5f;
	}
		

	void Fall(){
		// soundar
		CustomAudio.PlayClipAt(dropsound, transform.position, 1f);
		// mass assignment purpouses
		const int maxPieces = 8;

		// As in Stone, the loop bound is re-rolled each pass. All of these pieces fall above the
		// same target x, and stonePos keeps the last target position for Fall2 one second later.
		for (int i = 0; i < Random.Range (4, maxPieces); i++) {
			// spawns the falling salt above the player
			GameObject tmp = Instantiate (salt, new Vector3(target.transform.position.x + Random.Range (-0.3f, 0.3f), 22 + Random.Range(-0.5f, 3), 0),  Quaternion.identity);
			// to make him step
			tmp.GetComponent<Isometric>().dpoint = target.transform.position.y;
			// remember where the stone falls
			stonePos = target.transform.position;
		}

		if (!hard) {
			// 'shake of the earth
			cam.GetComponent<CameraShake>().shakeDuration = 1f;
		} else {
			cam.GetComponent<CameraShake>().shakeDuration = 1.6f;
		}
			
		Invoke ("Fall2", 1f);
	}

	// karasification
	void KarasPrepare(){
		carpPos = target.transform.position;
		// bubbles before the jump
		for (int i = 0; i < Random.Range(12, 16); i++) {
			Invoke ("Puz", i*0.04f);
		}
		Invoke("KarasGo", 0.7f);
	}

	// single bubble
	void Puz(){
		Instantiate (bubbles, new Vector3 (carpPos.x+Random.Range(-0.6f, 0.6f), carpPos.y+Random.Range(-0.3f, 0.3f), 0), Quaternion.identity);
	}

	// actual spawnage
	void KarasGo(){
		GameObject splashEffect = Instantiate (splash, new Vector3 (carpPos.x, carpPos.y-0.3f, 0), Quaternion.identity);
		splashEffect.transform.localScale = new Vector3 (splashEffect.transform.localScale.x * 6, splashEffect.transform.localScale.y * 6, splashEffect.transform.localScale.z) ;
		GameObject tmp = Instantiate (karas, new Vector3 (carpPos.x, carpPos.y, 0), Quaternion.identity);
		tmp.transform.localScale *= Random.Range (1f, 1f);
		tmp.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 16);
		tmp.GetComponent<Isometric>().dpoint = carpPos.y;
	}

	// falling stone spawn
	void Fall2(){ 
		GameObject boulder = Instantiate (fallingStone [Random.Range (0, fallingStone.Length)], new Vector3 (stonePos.x, 22 + Random.Range(-0.5f, 3), 0), Quaternion.identity);
		boulder.transform.localScale *= Random.Range (1.1f, 1.8f);
		// isometric adjustment
		boulder.GetComponent<Isometric>().dpoint = stonePos.y;
	}

	// batty boi instantiatin
	void Bat(){
		int batCount = 1;
		for (int i = 0; i < batCount; i++) {
			// 'direction' changer
			float direction = 1;
			// 'chance' checkpoint
			if (Random.Range (0, 100) > 50)
				direction = -1;
			GameObject newBat = Instantiate (bat, new Vector3 (Random.Range (8, 10) * direction, Random.Range(17, 20), 0), Quaternion.identity);
			newBat.transform.localScale *= Random.Range (1.3f, 2.2f);
			if (direction == -1) {
				Vector3 tmp = newBat.transform.localScale;
				tmp.x *= -1;
				newBat.transform.localScale = tmp;
			}
			newBat.GetComponent<RiverSeek>().target = target;
			if (target != null) {
				// flapper, not 3d thing, but reference point is the player height
				newBat.GetComponent<Isometric>().dpoint = target.transform.position.y;
			}
			// grabbing the player is pretty darn fast
			newBat.GetComponent<Rigidbody2D>().velocity = new Vector2(6*direction*-1, 0f);
		}
	}

	// crocodile with a splash
	void Croco (){
	    float spawnX = Random.Range(5f, 6.6f);
	    // The arguments are reversed, which still gives a value between 13.4 and 15.7.
	    float spawnY = Random.Range(15.7f, 13.4f);
	        GameObject tmp = Instantiate(splash, new Vector3 (spawnX, spawnY ,0), Quaternion.identity);
			tmp.transform.localScale *= 2;
	    GameObject croc = Instantiate (crocodile, new Vector3 (spawnX, spawnY, 0), Quaternion.identity);
            // The name "croco" lets the victory code in Update find this crocodile and kill it.
            croc.name = "croco";
    }

	// spawns coins or gems and resets the spike timing
	void Coin(){
		// Each coin wave restarts Spike on a 3 s period, including in hard mode, which started
		// with 4 s.
		CancelInvoke ("Spike");
		InvokeRepeating ("Spike", 3, 3);
		if (count < 166) {

			if (hard == false) {
				// The int range gives 0 to 2, so the final else branch is never taken.
				int pattern = Random.Range (0, 3);
				float slope = 0;
				float Y = 0;
				if (pattern == 0){
					Y = UnityEngine.Random.Range(14, 16); 
				} else if(pattern == 1) { 
					Y = 14;
					slope = 1; 
				}
				else if(pattern == 2) { 
					Y = 16;
					slope = -1; 
				} else {
					Y = 15;
					slope = -0.5f; 
				}
				float X = Random.Range (9, 12);							
				int n = 11;
				// n takes the previous intake into account
				if (player.GetComponentInParent<Interface> ().levelCoins - player.GetComponent<HitPoints> ().coins > 0 && player.GetComponentInParent<Interface> ().levelCoins - player.GetComponent<HitPoints> ().coins < 11) {
					n = player.GetComponentInParent<Interface> ().levelCoins - player.GetComponent<HitPoints> ().coins;
				}
				if (player.GetComponentInParent<Interface> ().levelCoins - player.GetComponent<HitPoints> ().coins <= 0) {
					n = 0;
				}
				for (int i = 0; i < n; i++) {
					// coinCount is only read here, so it stays 0 and this check always passes.
					if (coinCount < 60) {
						GameObject tmp = Instantiate (coin, new Vector3 (X + i * 1.6f, Y +  0.2f * i * slope, 0), Quaternion.identity);
						tmp.GetComponent<Rigidbody2D>().velocity = new Vector2(backSpeed[0], 0f);
					}
				}
			} else {
				if (coinCount < 18 && player.GetComponentInParent<Interface> ().levelGems - player.GetComponent<HitPoints> ().gem > 0) {
					GameObject tmp = Instantiate (gem, new Vector3(9f+Random.Range(0f, 3f), Random.Range(14f, 16f), 0), Quaternion.identity);
					tmp.GetComponent<Rigidbody2D>().velocity = new Vector2(backSpeed[0], 0f);
				}
			}

		}
	}

	// coin achievements
	void AchievementCheck (int amount){
		// Each tier is stored in PlayerPrefs so it unlocks only once. If several tiers are reached
		// together, the last one checked sets the texture shown.
		if (amount >= 100 && PlayerPrefs.GetInt("achievCoins") != 1){
				pokaz = Resources.Load<Texture2D>("ach/coins1");
			Steam_Events.UnlockAchive("ACH_COINS_100");
			PlayerPrefs.SetInt("achievCoins", 1);
		}
		if (amount >= 500 && PlayerPrefs.GetInt("achievCoins1") != 1){
			pokaz = Resources.Load<Texture2D>("ach/coins2");
			Steam_Events.UnlockAchive("ACH_COINS_500");
			PlayerPrefs.SetInt("achievCoins1", 1);
		}
		if (amount >= 1300 && PlayerPrefs.GetInt("achievCoins2") != 1){
			pokaz = Resources.Load<Texture2D>("ach/coins3");
			Steam_Events.UnlockAchive("ACH_COINS_ALL");
			PlayerPrefs.SetInt("achievCoins2", 1);
		}
		// The achievement popup is cleared 3 s later whether or not anything unlocked.
		Invoke ("Sbros", 3f);
	}

	// gem achievements
	void Golovan (int amount){
		// for 15 gems
		if (amount >= 15 && PlayerPrefs.GetInt("achievGems") != 1){
			pokaz = Resources.Load<Texture2D>("ach/gems1");
			Steam_Events.UnlockAchive("ACH_GEMS_15");
			PlayerPrefs.SetInt("achievGems", 1);
		}
		if (amount >= 50 && PlayerPrefs.GetInt("achievGems1") != 1){
			pokaz = Resources.Load<Texture2D>("ach/gems2");
			Steam_Events.UnlockAchive("ACH_GEMS_50");
			PlayerPrefs.SetInt("achievGems1", 1);
		}
		if (amount >= 100 && PlayerPrefs.GetInt("achievGems2") != 1){
			pokaz = Resources.Load<Texture2D>("ach/gems3");
			Steam_Events.UnlockAchive("ACH_GEMS_ALL");
			PlayerPrefs.SetInt("achievGems2", 1);
		}
		Invoke ("Sbros", 3f);
	}
		
	// deletes texture
	void Sbros(){
		pokaz = null;
	}
}
