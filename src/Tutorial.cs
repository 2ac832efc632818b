/*
 * Shows tutorial hints in OnGUI based on where the player stands. Each x range builds a sentence
 * from localized text and the key bindings in CustomInput.keys, and draws it in a box with a
 * controller icon; the third range also needs y above 1.6. The ranges do not overlap, so at most
 * one hint appears at a time, and none appears while playerCamera.fata is set. Start must run
 * first to load the icons and text.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
    public GUISkin skin;
    public string phrase;

    private Texture2D buttonX;
    private Texture2D buttonA;
    private Texture2D up;
    private Texture2D down;
    private Texture2D left;
    private Texture2D right;
    private Texture2D shift;

    public GameObject player;
    private PlayerCamera playerCamera;

    private string[] text;

    void Start() {
        // PlayerCamera must sit on the same object, and the player field is replaced by the scene
        // object named player.
        playerCamera = GetComponent<PlayerCamera>();
        player = GameObject.Find("player");
        // Icons are loaded by name from a Resources folder, and a missing one comes back null.
        buttonX = Resources.Load<Texture2D>("ButtonX");
        buttonA = Resources.Load<Texture2D>("ButtonA");
        up = Resources.Load<Texture2D>("StickUp");
        down = Resources.Load<Texture2D>("StickDown");
        left = Resources.Load<Texture2D>("StickLeft");
        right = Resources.Load<Texture2D>("StickRight");
        shift = Resources.Load<Texture2D>("BumperRight");
        // Entries up to index 12 are read, so the localized data needs at least 13 strings.
        Localization.ReadData();
        text = Localization.GetTextData("tutorial");
    }

    void OnGUI() {
        // OnGUI can run several times per frame, and phrase is rebuilt on every pass.
        if (!playerCamera.fata) {
            if (player.transform.position.x > -2.26f) {
                if (player.transform.position.x < 9.5f) {
                    phrase = text[0] + CustomInput.keys[2] + "/" + CustomInput.keys[3] + text[1] + ".\n \n" + text[0] + CustomInput.keys[4] + text[2];
                    // An unset alwaysRun reads as 0, so text[3] is the default ending.
                    if (PlayerPrefs.GetInt("alwaysRun") == 0) {
                        phrase += text[3];
                    } else {
                        phrase += text[4];
                    }
                    // The 610 px box starts 310 px left of center, and the label starts 60 px
                    // further right to clear the 48 px icon at 295. At a screen width of 1280 the
                    // box is at 330, the icon at 345 and the label at 390.
                    GUI.Box(new Rect(Screen.width / 2 - 310, 80, 610, 150), "", skin.box);
                    // skin.customStyles needs at least 24 entries.
                    GUI.Label(new Rect(Screen.width / 2 - 250, 80, 550, 150), phrase, skin.customStyles[23]);
                    GUI.DrawTexture(new Rect(Screen.width / 2 - 295, 99, 48, 48), left);
                    GUI.DrawTexture(new Rect(Screen.width / 2 - 295, 160, 48, 48), shift);
                }
            }

            // Gaps between ranges, such as 9.5 to 10.5, draw nothing.
            if (player.transform.position.x > 10.5f) {
                if (player.transform.position.x < 21.4f) {
                    phrase = text[5] + CustomInput.keys[8] + text[6] + ". \n \n" + text[7];
                    GUI.Box(new Rect(Screen.width / 2 - 310, 80, 610, 150), "", skin.box);
                    GUI.Label(new Rect(Screen.width / 2 - 250, 80, 550, 150), phrase, skin.customStyles[23]);
                    GUI.DrawTexture(new Rect(Screen.width / 2 - 295, 105, 48, 48), buttonA);
                }
            }

            if (player.transform.position.x > 23.3f) {
                if (player.transform.position.x < 27.1f) {
                    if (player.transform.position.y > 1.6f) {
                        phrase = text[0] + CustomInput.keys[0] + text[8] + ". \n \n" + text[0] + CustomInput.keys[1] + text[12];
                        GUI.Box(new Rect(Screen.width / 2 - 310, 80, 610, 150), "", skin.box);
                        GUI.Label(new Rect(Screen.width / 2 - 250, 80, 550, 150), phrase, skin.customStyles[23]);
                        GUI.DrawTexture(new Rect(Screen.width / 2 - 295, 130, 48, 48), up);
                    }
                }
            }

            if (player.transform.position.x > 29.5f) {
                if (player.transform.position.x < 37f) {
                    phrase = text[5] + CustomInput.keys[1] + text[9];
                    GUI.Box(new Rect(Screen.width / 2 - 310, 80, 610, 150), "", skin.box);
                    GUI.Label(new Rect(Screen.width / 2 - 250, 80, 550, 150), phrase, skin.customStyles[23]);
                    GUI.DrawTexture(new Rect(Screen.width / 2 - 295, 130, 48, 48), down);
                }
            }

            if (player.transform.position.x > 41f) {
                if (player.transform.position.x < 49f) {
                    phrase = text[10];
                    GUI.Box(new Rect(Screen.width / 2 - 310, 80, 610, 150), "", skin.box);
                    GUI.Label(new Rect(Screen.width / 2 - 310, 80, 550, 150), phrase, skin.customStyles[23]);
                }
            }

            // This last range has no upper bound, so its hint stays for every x beyond 55.8.
            if (player.transform.position.x > 55.8f)
            {
                phrase = text[5] + CustomInput.keys[5] + text[11];
                GUI.Box(new Rect(Screen.width / 2 - 310, 80, 610, 150), "", skin.box);
                GUI.Label(new Rect(Screen.width / 2 - 250, 80, 560, 150), phrase, skin.customStyles[23]);
                GUI.DrawTexture(new Rect(Screen.width / 2 - 295, 130, 48, 48), buttonX);
            }
        }
    }    
}
