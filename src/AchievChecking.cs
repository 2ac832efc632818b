using UnityEngine;

public static class AchievChecking //Скрипт для проверки достижений по которым нет триггеро/вызовов
{

    public static int blood = 0; //Увечь 10 раз
    public static int heal = 0; //Вылечись 8 раз
    public static int run = 0;
    public static int hip = 0;

    static int achCoin1;
    static int achCoin2;
    /// <summary>
    /// Must run before the checks each session, since the achievement flags start at zero and only
    /// this loads the saved progress.
    /// </summary>
    public static void Clear() //Обнуляем переменные при запуске файла и отправляем в переменную значения нашего прогресса выполнения из ПК
    {
        hip = 0;
        run = 0;
        heal = 0;
        blood = 0;
        achCoin1 = PlayerPrefs.GetInt("achievCoin1");
        achCoin2 = PlayerPrefs.GetInt("achievCoin2");
          
    }

    public static bool BloodCheck(string enemy) //Вызывается при получении урона
    {
        // Damage from spikes and brambles does not count.
        if (!enemy.Contains("spikes") && !enemy.Contains("brambles"))
            blood++;
        // The saved flag makes the unlock fire once across sessions.
        if (blood>=10  && achCoin1!=1)
        {
            achCoin1 = 1;
            PlayerPrefs.SetInt("achievCoin1",1);
            Steam_Events.UnlockAchive("ACH_CURSED_COIN_0");
            return true;
        }
        return false;
    }
    public static bool HealCheack(int amount)//Вызывается при лечении
    {
        heal++;
     
      Debug.Log("RWwr");
       if (heal>=8 && achCoin2 != 1)
        {
           
            return true;
        }
        return false;
    }
}
