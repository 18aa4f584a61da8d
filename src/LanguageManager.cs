/*
 * ChangeLanguage refreshes MainText, in-game and out-game text only while the flag set by Init and
 * cleared by OnDestroy is on.
 */
using UnityEngine;

public static class LanguageManager
{
    private static bool ready_ = false;

    public static void Init()
    {
        MainText.Init();
        ready_ = true;
    }

    public static void OnDestroy()
    {
        ready_ = false;
        MainText.OnDestroy();
    }

    public static void ChangeLanguage()
    {
        if (ready_)
        {
            MainText.ChangeLanguage();
            InGame.ChangeLanguage();
            OutGame.ChangeLanguage();
        }
    }
}
