/*
 * Builds the achievement page of the main menu. Start reads saved PlayerPrefs flags to choose each
 * tiered goal, fill the "#" in descriptions, count progress and mask locked entries. OnGUI then
 * draws two columns per page with arrow paging. images, imagesGrey, vars, text, counting and
 * conditions are parallel arrays indexed by achievement number. SetupText must run before the tier
 * replacements because it overwrites text.
 */
using System;
using UnityEngine;

public class Achievements : MonoBehaviour
{
	public Texture2D[] images; // вебки ачивок
	public string[] vars; // сейв переменные
	public string[] text; // описания ачивок
	public bool[] counting; // показать сколько сделал
	public Texture2D[] imagesGrey; // вебки ачивок теневые
	private MainMeny scr; // ссылка на главное меню
	public GUISkin skin; // скин гуи
	private Texture2D border;
	private Texture2D bar;
	private float resolutionRatio;
	public Texture2D[] coinsTier; // 500, 1300
	public Texture2D[] gemsTier; // 50 , 100
	private int items;
	private int completedCount;
	private int speedRunCount;
	private int coinGoal = 100;
	private int gemGoal = 15;
	private int bookCount = 3;
	public string[] conditions;
	private int rowsPerColumn;       //количество достижений на странице
	private int currentPage;      //номер текущей страницы(начиная с 0)
	private int maxPages;		  //количество страниц всего
	public Texture2D lefa;   //кнопка стрелки влево
	public Texture2D righta; //кнопка стрелки вправо
	private bool buttonCd;    //перк против дрыганья
	public string[] dataText;

	// сброс перка
	void ResetCd() {
		buttonCd = false;
	}

	//перевод
	public void SetupText()
	{
		// Copies localized strings by index, so dataText must hold at least as many entries as
		// text.
		for (int i = 0; i < text.Length; i++)
			text[i] = dataText[i];
	}

	// начало
	void Start ()
	{
		// вклчючение курсора
		Cursor.visible = true;
		dataText = Localization.GetTextData("achievements");
		SetupText();
		// (Screen.height - 240) / 130 is integer division before CeilToInt, so it rounds down: a
		// 1080-pixel screen gives 840 / 130 = 6 rows.
		rowsPerColumn = Mathf.CeilToInt((Screen.height - 240) / 130);
		// Also integer division, giving the last page index: 13 images with 6 rows give 13 / 12 =
		// 1, so pages 0 and 1.
		maxPages = Mathf.FloorToInt((images.Length) / (2 * rowsPerColumn));
		// ссылка на главное меню
		scr = GetComponent<MainMeny>();
		// проверка сейва
		if (PlayerPrefs.GetInt("achievCoins1") == 1)
			text[0] = (text[0]).Replace("#", "1300");
		// Replace swaps every "#", so after the first match the later replacements do nothing;
		// checking the 1300 tier first gives the order 1300, then 500, then the 100 default on
		// 127.
		if (PlayerPrefs.GetInt("achievCoins") == 1)
			text[0] = (text[0]).Replace("#", "500");
		// Reaching a tier moves vars[0] to the next tier's save key, so the icon stays grey until
		// that tier is earned, and raises coinGoal for the bar.
		if (PlayerPrefs.GetInt("achievCoins") == 1)
		{
			coinGoal = 500;
			vars[0] = "achievCoins1";
			images[0] = (coinsTier[0]);
			text[0] = (text[0]).Replace("#", "500");
			imagesGrey[0] = (Resources.Load<Texture2D>("ach/coins2_0"));
		}
		// Runs after the 500 block, so the top tier overrides its goal, key and icon.
		if (PlayerPrefs.GetInt("achievCoins1") == 1)
		{
			coinGoal = 1300;
			vars[0] = "achievCoins2";
			images[0] = (coinsTier [1]);
			imagesGrey[0] = (Resources.Load<Texture2D>("ach/coins3_0"));
		}
		text[0] = (text[0]).Replace("#", "100");

		// Gems use the same order: 100, then 50, then the 15 default.
		if (PlayerPrefs.GetInt("achievGems1") == 1)
			text[1] = (text[1]).Replace("#", "100");
		if (PlayerPrefs.GetInt("achievGems") == 1)
			text[1] = (text[1]).Replace("#", "50");
		if (PlayerPrefs.GetInt("achievGems") == 1)
		{
			gemGoal = 50;
			vars[1] = "achievGems1";
			text[1] = (text[1]).Replace("#", "50");
			images[1] = (gemsTier[0]);
			imagesGrey[1] = (Resources.Load<Texture2D>("ach/gems2_0"));
		}
		if (PlayerPrefs.GetInt("achievGems1") == 1)
		{
			gemGoal = 100;
			vars[1] = "achievGems2";
			text[1] = (text[1]).Replace("#", "100");
			images[1] = (gemsTier[1]);
			imagesGrey[1] = (Resources.Load<Texture2D>("ach/gems3_0"));
		}
		text[1] = (text[1]).Replace("#", "15");

		// Starts at 1 and adds one per owned weapon (3 keys), item (7), consumable (6) and
		// mutation (4), so 1+3+7+6+4 = 21 matches the default bar max.
		items = 1;
		// подсчет оружия
		for (int j = 1; j < 4; j++)
		{
			if (PlayerPrefs.GetInt ("weaponAv" + Convert.ToString (j)) == 1)
				items++;
		}
		// подсчет предметов
		for (int j = 1; j < 8; j++)
		{
			if (PlayerPrefs.GetInt ("itemAv" + Convert.ToString (j)) == 1)
				items++;
		}
		// подсчет наркотиков
		for (int j = 1; j < 7; j++)
		{
			if (PlayerPrefs.GetInt ("consAv" + Convert.ToString (j)) == 1)
				items++;
		}
		// подсчет мутаций
		for (int j = 1; j < 5; j++)
		{
			if (PlayerPrefs.GetInt ("mut" + Convert.ToString (j)) == 1)
				items++;
		}
		// подсчет книг
		for (int j = 1; j < 21; j++)
		{
			if (PlayerPrefs.GetInt ("lvl" + Convert.ToString (j) + "book") == 1)
				bookCount++;
		}
		completedCount = 0;
		speedRunCount = 0;
		// подсчет уровней
		for (int i = 1; i < 20; i++) {
			if (PlayerPrefs.GetInt ("lvl" + Convert.ToString (i) + "comp") == 1)
				completedCount++;
			if (PlayerPrefs.GetInt ("lvlhard" + Convert.ToString (i) + "comp") == 1)
				completedCount++;
			if (PlayerPrefs.GetInt ("lvl" + Convert.ToString (i) + "speed") == 1)
				speedRunCount++;
			if (PlayerPrefs.GetInt ("lvlhard" + Convert.ToString (i) + "speed") == 1)
				speedRunCount++;
		}
		// замена вебок
		for (int i = 0; i < vars.Length; i++) {
			// An entry with a non-empty condition key gets placeholder text and the locked icon
			// until that key is saved as 1; conditions must be at least as long as vars.
			if (conditions[i] != String.Empty)
			{
				if (PlayerPrefs.GetInt (conditions[i]) != 1) {
					text[i] = "?????? ??????";
					imagesGrey[i] = (Resources.Load<Texture2D> ("ach/achievLocked"));
				}
			}
		}
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.F2))
		{
			for (int i = 1; i < 20; i++)
				Debug.Log("lvl" + Convert.ToString(i) + "comp: " + PlayerPrefs.GetInt("lvlhard" + Convert.ToString(i) + "speed"));
		}
	}

	void OnGUI ()
	{
		if (scr.state == 10)
		{
			// A click, or a stick push past 0.8, turns the page; buttonCd, cleared by ResetCd
			// after 0.2 s, stops a held stick from flipping pages every frame.
			if (currentPage < maxPages)
				if (GUI.Button(new Rect(Screen.width - 100, Screen.height / 2 - 40, 120,120), righta, skin.customStyles[15]) || (Input.GetAxis("MenuHor") > 0.8f && !buttonCd))
				{
					buttonCd = true;
					Invoke("ResetCd", 0.2f);
					currentPage++;
				}

			if (currentPage != 0)
				if (GUI.Button(new Rect(0, Screen.height / 2 - 40, 120,120), lefa, skin.customStyles[15]) || (Input.GetAxis("MenuHor") < -0.8f && !buttonCd))
				{
					buttonCd = true;
					Invoke("ResetCd", 0.2f);
					currentPage--;
				}

			int apPerColumn = rowsPerColumn;
			// A page holds two columns of rowsPerColumn entries; imax is clipped on the last page,
			// e.g. 13 images, 6 rows, page 1: start 12, imax 1.
			int start = currentPage * rowsPerColumn * 2;
			int imax = rowsPerColumn * 2;
			if (start + imax >= images.Length)
				imax = images.Length - start;

			for (int i = 0; i < imax; i++)
			{
				int j = i + start;
				// i / apPerColumn is an integer column 0 or 1 that shifts x by 650, and y restarts
				// in each column: with 6 rows, i = 7 sits in column 1 at y = 20 + 1050 - 900 =
				// 170.
				GUI.Box(new Rect(Screen.width / 2 - 600 + Mathf.FloorToInt(i / apPerColumn) * 650, 20 + 150 * i - Mathf.FloorToInt(i / apPerColumn) * 150 * apPerColumn, 400, 130), text[j], counting[j] == true ? skin.customStyles[18] : skin.customStyles[22]);
				GUI.DrawTexture(new Rect(Screen.width / 2 - 200 + Mathf.FloorToInt(i /apPerColumn) * 650, 20 + 150 * i - Mathf.FloorToInt(i / apPerColumn) * 150 * apPerColumn, 130, 130), PlayerPrefs.GetInt(vars[j]) == 1 ? images[j] : imagesGrey[j]);
				// если показывать прогресс
				if (counting[j] == true)
				{
					// определение параметров
					int cur = 0;
					// Counted entries without their own branch below, index 2 included, use max
					// 21.
					int max = 21;
					if (j == 0)
					{
						cur = PlayerPrefs.GetInt("achCoins");
						max = coinGoal;
					}
					if (j == 1)
					{
						cur = PlayerPrefs.GetInt("achGems");
						max = gemGoal;
					}
					if (j == 2)
						cur = items;
					if (j == 3)
					{
						cur = completedCount;
						max = 38;
					}
					if (j == 4)
					{
						cur = speedRunCount;
						max = 38;
					}
					if (j == 12)
					{
						cur = bookCount;
						max = 21;
					}

					//Бар
					GUI.Box(new Rect(Screen.width / 2 - 600 + Mathf.FloorToInt(i /apPerColumn) * 650+ 15, 20 + 150 * i - Mathf.FloorToInt(i / apPerColumn) * 150 * apPerColumn + 86, ((float)cur / (float)max) * 355, 32), string.Empty, skin.customStyles[4]);
					// The fill drawn just before is cur / max * 355 wide, e.g. 250 of 500 coins
					// gives 177.5; this frame is drawn after it, on top.
					GUI.Box(new Rect(Screen.width / 2 - 600 + Mathf.FloorToInt(i /apPerColumn) * 650+ 10, 20 + 150 * i - Mathf.FloorToInt(i / apPerColumn) * 150 * apPerColumn + 80, 380, 40), string.Empty, skin.customStyles[3]);

					//Уровень бара
					GUI.Label(new Rect(Screen.width / 2 - 600 + Mathf.FloorToInt(i /apPerColumn) * 650 + 165, 27 + 150 * i - Mathf.FloorToInt(i / apPerColumn) * 150 * apPerColumn + 80, 380, 30), Convert.ToString(cur) + " / " + max.ToString(), skin.label);
				}
			}
		}
	}
}
