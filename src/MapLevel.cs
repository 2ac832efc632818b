/*
 * Shows one level's marker on a map and its details panel, and starts that level. At Start the
 * marker removes itself while the level is locked, then loads its localized title. Hovering or
 * selecting the marker drives the animator's "select" flag. A click makes it the LevelManagement's
 * current marker and opens its panel. OnGUI draws the saved coins, time and gems against this
 * marker's targets, adds a hard-mode section once that mode is unlocked, and loads the chosen
 * scene 1.25 s after a fade begins.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapLevel : MonoBehaviour {

	public string number;
	public string hardText= "Beat the best time and collect all coins to unlock the Hard Mode";
	public string showName;
	public string levelName;
	public string hardName;
	public int coins;
	public int hardCoins;
	public string time;
	public string hardTime;
	public bool survival;
	public float timeCheck;
	public float timeCheck2;
	public bool show;
	int minutes;
	int hardMinutes;
	public bool k; // mouseOver
	Animator anim;
	GameObject manager;

	public GUISkin skin;
	public Texture2D ok;
	LevelManagement levelManager;
	public int gems;
	public int gemsHard;
	PlayerCamera playerCamera;

	void Start(){
		playerCamera=(PlayerCamera)Camera.main.GetComponent(typeof(PlayerCamera));
		manager=GameObject.Find ("manager");
		levelManager=(LevelManagement)manager.GetComponent (typeof(LevelManagement));
		// A number of "0" is never removed. Destroy takes effect at the end of the frame, so the
		// rest of Start still runs for a locked marker.
		if (number!="0"&&PlayerPrefs.GetInt ("unlocked"+number)==0) {
			Destroy (gameObject);
		}
		anim=GetComponent<Animator> ();
		hardText=Localization.menu[7];
		// The object's name must parse as an integer from 1 up; for example, a name of "3" picks
		// levels[2]. A non-numeric name throws here.
		showName=Localization.levels[System.Convert.ToInt32(gameObject.name)-1];
	}
	
	// Update is called once per frame
	void Update () {
		// The marker is highlighted while either k (set by OnMouseEnter and cleared by
		// OnMouseExit) or show is true.
		if (k||show==true) {
			anim.SetBool("select", true);
		}
		else{
			anim.SetBool("select", false);
		}
	}

	void OnMouseDown(){
		// Hiding the previous marker's panel before taking its place keeps at most one panel open
		// through the shared current reference.
		if (manager.GetComponent<LevelManagement>().current!=null) {
			manager.GetComponent<LevelManagement>().current.GetComponent<MapLevel>().show=false;
		}
		manager.GetComponent<LevelManagement>().current=gameObject;
		show=true;
	}

	void OnMouseEnter(){
		k=true;
	}

	void OnMouseExit(){
		k=false;
	}

	void OnGUI(){
		if (playerCamera.fata==false) {
			if (show) {
				// The minutes are computed whenever the panel shows, however it was opened, and
				// subtracted below to show seconds. For example, a saved 135.4 shows "2:15.4".
				minutes=Mathf.FloorToInt(PlayerPrefs.GetFloat (levelName+"time")/60);
				hardMinutes=Mathf.FloorToInt(PlayerPrefs.GetFloat (hardName+"time")/60);
				GUI.Box (new Rect (35, 50, 230, 40), showName, skin.box);
				if (GUI.Button (new Rect (280, 52, 24, 24), " X", skin.customStyles[0])) {
					show=false;
				}
				GUI.Box (new Rect (50, 92, 200, 40), Localization.menu[0]+PlayerPrefs.GetInt (levelName+"coins")+"/"+System.Convert.ToString(coins), skin.customStyles[2]);
				// The tick appears only when the saved count equals the target exactly.
				if (PlayerPrefs.GetInt(levelName+"coins")==coins) {
					GUI.DrawTexture (new Rect (222, 92, 32, 32), ok);
				}
				// A target time of "-" means the level has no timed goal, so an alternative line
				// is shown instead of a time.
				if (time!="-") {
					GUI.Box (new Rect (50, 134, 200, 40), Localization.menu[1]+System.Convert.ToString(minutes)+":"
					         +(PlayerPrefs.GetFloat(levelName+"time")-60*minutes).ToString("F1")+" / "+time, skin.customStyles[2]);
				}
				else{
					GUI.Box (new Rect (50, 134, 200, 40), Localization.menu[2], skin.customStyles[2]);
				}
				if (survival==false) {
					// Saved time 0 is read as no run recorded. In normal levels a lower time is
					// better, so with a timeCheck of 60 a saved 55 earns the tick.
					if (PlayerPrefs.GetFloat(levelName+"time")<=timeCheck&&PlayerPrefs.GetFloat(levelName+"time")!=0f) {
						GUI.DrawTexture (new Rect (222, 132, 32, 32), ok);
					}
				}
				else{
					// In survival a longer time is better, so the comparison flips to at least
					// timeCheck.
					if (PlayerPrefs.GetFloat(levelName+"time")>=timeCheck&&PlayerPrefs.GetFloat(levelName+"time")!=0f) {
						GUI.DrawTexture (new Rect (222, 132, 32, 32), ok);
					}
				}
				GUI.Box (new Rect (50, 176, 200, 40), Localization.menu[3]+PlayerPrefs.GetInt (levelName+"gems")+"/"+System.Convert.ToString(gems), skin.customStyles[2]);
				if (PlayerPrefs.GetInt(levelName+"gems")==gems) {
					GUI.DrawTexture (new Rect (222, 176, 32, 32), ok);
				}
				// The button fires on a click, or on the Jump axis when curMenu is 0, no shop or
				// other overlay is open and levelManager.buttonCd is clear. The same condition
				// picks customStyles[10] to highlight it as the current choice.
				if (GUI.Button (new Rect (20, 218, 260, 60), Localization.menu[4], levelManager.curMenu==0&&!levelManager.shop&&!levelManager.show?skin.customStyles[10]:skin.button)
				    ||(levelManager.curMenu==0&&Input.GetAxisRaw("Jump")!=0&&!levelManager.buttonCd&&!levelManager.shop&&!levelManager.show)) {
					levelManager.ButtonCd();
					// number must be numeric here, because it is stored as an int.
					PlayerPrefs.SetInt("curLevel", System.Convert.ToInt32(number)); 
					Camera.main.GetComponent<PlayerCamera>().Fade(1);
					// The camera's Menuha and this marker's scene load are scheduled at the same
					// 1.25 s delay after the fade starts.
					Camera.main.GetComponent<PlayerCamera>().Invoke("Menuha", 1.25f);
					show=false;
					Invoke("Chacha1", 1.25f);
				}
				GUI.Box (new Rect (35, 300, 230, 40), Localization.menu[5], skin.box);
				// A "hardon" value of 0, which is also what an unset key returns, keeps hard mode
				// locked and shows only the unlock hint.
				if (PlayerPrefs.GetInt (levelName+"hardon")==0) {
					if (time!="-") {
						GUI.Box (new Rect (50, 352, 200, 120), hardText, skin.customStyles[2]);
					}
					else{
						GUI.Box (new Rect (50, 352, 200, 120), Localization.menu[6], skin.customStyles[2]);
					}
				}
				else {
					// The hard section reads hardName keys and checks hardCoins, timeCheck2 and
					// gemsHard, using the same rules as above. The survival flag is shared by both
					// modes.
					GUI.Box (new Rect (50, 342, 200, 40), Localization.menu[0]+PlayerPrefs.GetInt (hardName+"coins")+"/"+System.Convert.ToString(hardCoins), skin.customStyles[2]);
					if (PlayerPrefs.GetInt(hardName+"coins")==hardCoins) {
						GUI.DrawTexture (new Rect (222, 342, 32, 32), ok);
					}
					if (hardTime!="-") {
						GUI.Box (new Rect (50, 384, 200, 40), Localization.menu[1]+System.Convert.ToString(hardMinutes)+":"
						         +(PlayerPrefs.GetFloat(hardName+"time")-60*hardMinutes).ToString("F1")+" / "+hardTime, skin.customStyles[2]);
					}
					else{
						GUI.Box (new Rect (50, 384, 200, 40), Localization.menu[2], skin.customStyles[2]);
					}
					if (survival==false) {
						if (PlayerPrefs.GetFloat(hardName+"time")<=timeCheck2&&PlayerPrefs.GetFloat(hardName+"time")!=0f) {
							GUI.DrawTexture (new Rect (222, 384, 32, 32), ok);
						}
					}
					else{
						if (PlayerPrefs.GetFloat(hardName+"time")>=timeCheck2&&PlayerPrefs.GetFloat(hardName+"time")!=0f) {
							GUI.DrawTexture (new Rect (222, 384, 32, 32), ok);
						}
					}
					GUI.Box (new Rect (50, 426, 200, 40), Localization.menu[3]+PlayerPrefs.GetInt (hardName+"gems")+"/"+System.Convert.ToString(gemsHard), skin.customStyles[2]);
					if (PlayerPrefs.GetInt(hardName+"gems")==gemsHard) {
						GUI.DrawTexture (new Rect (222, 426, 32, 32), ok);
					}
					// This hard-mode button does not call levelManager.ButtonCd(), so it sets no cooldown
					// the way the normal button does.
					if (GUI.Button (new Rect (20, 468, 260, 60), Localization.menu[4], levelManager.curMenu==1&&!levelManager.shop&&!levelManager.show?skin.customStyles[10]:skin.button)
					    ||(levelManager.curMenu==1&&Input.GetAxisRaw("Jump")!=0&&!levelManager.buttonCd&&!levelManager.shop&&!levelManager.show)) {
						PlayerPrefs.SetInt("curLevel", System.Convert.ToInt32(number)); 
						Camera.main.GetComponent<PlayerCamera>().Fade(1);
						show=false;
						Camera.main.GetComponent<PlayerCamera>().Invoke("Menuha", 1.25f);
						Invoke("Chacha2", 1.25f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Chacha1 loads the normal scene by levelName, and Chacha2 loads the hard scene by hardName.
	/// </summary>
	void Chacha1(){
		SceneManager.LoadScene(levelName);
	}

	void Chacha2(){
		SceneManager.LoadScene(hardName);
	}

}
