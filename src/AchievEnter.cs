using UnityEngine;

public class AchievEnter : MonoBehaviour
{
	public Texture2D pokaz; // показываемая ачивку
	public GUISkin skin; // скин

	// начало
	void Start()
	{
		// если награда уже была получена - отрубить
		if (PlayerPrefs.GetInt ("achievToad") == 1)
			Destroy(gameObject);
	}

	// коллизия с игроком
	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.tag == "player")
		{
			// присвоение ачивки
			pokaz = (Resources.Load<Texture2D>("ach/achievToad"));
			// разблок стим ачивки
			Steam_Events.UnlockAchive("ACH_TRIO");
			// сохранение факта
			PlayerPrefs.SetInt("achievToad", 1);
			// сброс пикчи
			Invoke("Sbros", 3f);
		}
	}

	// вывод ачивки
	void OnGUI()
	{
		// Lower depth draws above GUI with higher depth.
		GUI.depth = -2;
		if (pokaz != null)
		{
			GUI.Box(new Rect(30, 30,260,130), "Achievement Unlocked!", skin.box);
			GUI.DrawTexture(new Rect(300, 30, 130,130), pokaz);
		}
	}

	//сброс пикчи
	void Sbros()
	{
		// The picture shows for 3 s after pickup, then the object is removed.
		pokaz = null;
		Destroy (gameObject);
	}
}
