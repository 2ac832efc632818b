using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static store of in-game texts and of gems collected per level name; Init must run before
/// WriteGem.
/// </summary>
public static class GameData
{
    public static string[] text; //тексты

    public static float maxSpeed = 15.0f; //максимальная скорость

    public static List<string> gems; //храбилище самоцветов
    public static List<int> gemsCount; //количество поднятых самоцветов
    public static string levelName; //название уровня

    public static List<string> freeGems; //Самоцветы, которым бонусом дали сапоги

    public static bool block;


    //Инициализация
    public static void Init()
    {
        text = Localization.GetTextData("ingame");

        //блок для выключения выстрела при выборе локализации/зарядников
        block = false;

        //сбор самоцветов
        gems = new List<string>();
        gemsCount = new List<int>();

        freeGems = new List<string>();
    }

    //запись в массив количество поднятых самоцветов по названию уровня
    public static void WriteGem(string parentName)
    {
        // gems and gemsCount are parallel lists, so they must always be added to together.
        int index = gems.FindIndex(x => x == parentName);

        if (index == -1)
        {
            gems.Add(parentName);
            gemsCount.Add(1);
        }
        else
        {
            gemsCount[index]++;
        }
    }
}
