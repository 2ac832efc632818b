using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The map's diary. Page i (1-based) is line i-1 of the "diary" text; pages 1..3 are the opening
/// entries and page 3+g belongs to level g. While the notebook is open the page shown is marked
/// read, and the menu axis turns the pages.
/// </summary>
public class Book : MonoBehaviour
{
	public int unreadPagesCount;

	private List<int> pages = new List<int>();

	private string[] text;

	private int current;

	private bool buttonCd;

	private LevelManagement manager;

	/// <summary>
	/// A page is open when its pageUn key is set (pages 1..3 after a reset) or, for a level's
	/// page, when the level's page was found.
	/// </summary>
	public void GetPages()
	{
		pages.Clear();
		unreadPagesCount = 0;
		for (int i = 1; i < 23; i++)
		{
			if (PlayerPrefs.GetInt("pageUn" + Convert.ToString(i)) == 1 || (i > 3 && PlayerPrefs.GetInt("lvl" + Convert.ToString(i - 3) + "book") == 1))
			{
				pages.Add(i);
				if (PlayerPrefs.GetInt("page" + Convert.ToString(i)) != 1)
				{
					unreadPagesCount++;
				}
			}
		}
	}

	private void Start()
	{
		text = Localization.GetTextData("diary");
		manager = GameObject.Find("manager").GetComponent<LevelManagement>();
	}

	private void Update()
	{
		if (!manager.book || pages.Count == 0)
		{
			return;
		}
		if (Input.GetAxis("MenuHor") != 0f && !buttonCd)
		{
			// Stops at the first and the last open page.
			current += Input.GetAxis("MenuHor") > 0f ? 1 : -1;
			if (current >= pages.Count)
			{
				current = pages.Count - 1;
			}
			if (current < 0)
			{
				current = 0;
			}
			buttonCd = true;
			Invoke("ResetCd", 0.2f);
		}
		int page = pages[current];
		GetComponentInChildren<Text>().text = text[page - 1];
		if (PlayerPrefs.GetInt("page" + Convert.ToString(page)) != 1)
		{
			PlayerPrefs.SetInt("page" + Convert.ToString(page), 1);
			unreadPagesCount--;
		}
	}

	private void ResetCd()
	{
		buttonCd = false;
	}
}
