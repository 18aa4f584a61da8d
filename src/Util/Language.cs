using UnityEngine;

namespace Util
{
	public static class Language
	{
		/// <summary>A SystemLanguage name, as SaveData stores it; anything else is English.</summary>
		public static SystemLanguage StringToSystemLanguage(string lang)
		{
			SystemLanguage l;
			return global::System.Enum.TryParse(lang, out l) ? l : SystemLanguage.English;
		}
	}
}
