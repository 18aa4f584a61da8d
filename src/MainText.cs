/// <summary>
/// The packaged texts (UserText), kept in the language the player picks.
/// </summary>
public static class MainText
{
	private static UnityEngine.SystemLanguage language_;

	public static void Init()
	{
		language_ = CommonData.Language;
	}

	public static void OnDestroy()
	{
	}

	/// <summary>Reads the texts again when the language has changed.</summary>
	public static void ChangeLanguage()
	{
		if (language_ != CommonData.Language)
		{
			language_ = CommonData.Language;
			UserText.Init();
		}
	}
}
