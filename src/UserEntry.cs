/*
 * Controls the order in which the game's systems start and stop. Init sets up systems that don't
 * need installed data, then launches StartUp. InitAfterInstall sets up data-dependent systems once
 * resources exist and then raises Ready. OnDestroyAfterInstall and OnDestroy release systems
 * roughly in reverse order.
 */
using UnityEngine;

public class UserEntry
{
    public static bool Ready = false;

	public static void Init()
	{
        Ready = false;

		UserUpdate.Create();

		GameManager.Init();
		Popup.System.Init();
		ErrorMessage.Init();
		Web.System.Init();
		AdsManager.Init();

		CommonData.Init();
		ShopEffect.System.Init();
		SaveData.Init();

        // Loaded here so the boot popups have text, and loaded again after install.
        UserText.Init();

        FBase.Create();

		StartUp.Start();
	}

	public static void InitAfterInstall()
    {
        Ready = false;

        DataManager.Init();
        Loader.System.Init();

        UserText.Init();
        OriginData.Init();
        MainData.Init();
        SoundSystem.Init();
        UnsentData.Init();
        QuestUnsentData.Init();
        LanguageManager.Init();

        Garrimex.Touch.Enable = true;
        // Set last, so StartUp's AFTER_INSTALL state sees it only after every system is up.
        Ready = true;
    }

    public static void OnDestroyAfterInstall()
    {
        Garrimex.Touch.Enable = false;

        LanguageManager.OnDestroy();
        SoundSystem.OnDestroy();
        MainData.OnDestroy();

        QuestUnsentData.OnDestroy();

        OriginData.OnDestroy();
        UserText.OnDestroy();
        
        Loader.System.OnDestroy();
        DataManager.OnDestroy();
    }

    public static void OnDestroy()
	{
		SaveData.OnDestroy();
		UnsentData.OnDestroy();

        // Post-install teardown runs after SaveData and UnsentData are released.
        OnDestroyAfterInstall();

        FBase.Destroy();
        
        ShopEffect.System.OnDestroy();
        CommonData.OnDestroy();

		AdsManager.Destroy();
		Web.System.OnDestroy();
		ErrorMessage.OnDestroy();
		Popup.System.OnDestroy();
		GameManager.OnDestroy();

		UserUpdate.Destroy();
	}
}
