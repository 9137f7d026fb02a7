/*
 * Sets the language column that LocalizedTexts.GetValue reads from every LocalizedText, computed
 * once by FromSystem when the class is first used.
 */
using UnityEngine;

// The language of the texts: the device's, where LANGUAGE has it; English otherwise.
public static class Localization_APvDZ
{
	public static LANGUAGE language = FromSystem();

	static LANGUAGE FromSystem()
	{
		switch (Application.systemLanguage)
		{
			case SystemLanguage.German: return LANGUAGE.GERMAN;
			case SystemLanguage.French: return LANGUAGE.FRENCH;
			case SystemLanguage.Spanish: return LANGUAGE.SPANISH;
			case SystemLanguage.Italian: return LANGUAGE.ITALIAN;
			case SystemLanguage.Russian: return LANGUAGE.RUSSIAN;
			case SystemLanguage.Korean: return LANGUAGE.KOREAN;
			case SystemLanguage.Japanese: return LANGUAGE.JAPANESE;
			// All three Chinese variants share one column; English, Unknown and any unlisted
			// language reach the default.
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.ChineseTraditional: return LANGUAGE.CHINESE;
			default: return LANGUAGE.ENGLISH;
		}
	}
}
