/*
 * Loads the current language's text resources as arrays of lines, with the language taken from
 * player preferences and defaulting to English. ReadLevelsData has to run before levels, menu or
 * main are read.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Localization
{

    public static string[] levels;
    public static string[] menu, main;
    public static string language = "ru";

    public static string[] GetTextData(string fileName)
    {
        string data = Resources.Load<TextAsset>("Localization/" + language + "/" + fileName).text;
        // Drops whitespace-only lines together with their line breaks, so blank lines in the file
        // take no array slot.
        data = Regex.Replace(data, @"^\s*$[\r\n]*", string.Empty, RegexOptions.Multiline);
        return data.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
    }

    public static void ReadLevelsData()
    {
        ReadData();
        levels = GetTextData("levels");

        menu = GetTextData("map");

        main = GetTextData("menu");

    }

    public static void ReadData()
    {
        string lang = PlayerPrefs.GetString("language");
        // An unset preference reads as empty, so a first run stores English.
        if (lang == string.Empty)
        {
            lang = "en";
            PlayerPrefs.SetString("language", "en");
        }
        language = lang;
    }

    public static int LangValue(string lang)
    {
        // Any unknown code maps to 0, the same as "en"; LangName reverses this.
        switch (lang)
        { 
            case "en":
                return 0;
            case "ru":
                return 1;
            default:
                return 0;
        }
    }

    public static string LangName(int lang)
    {
        switch (lang)
        {
            case 0:
                return "en";
            case 1:
                return "ru";
            default:
                return "en";
        }
    }
}
