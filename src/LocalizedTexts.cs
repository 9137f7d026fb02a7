using System;
using UnityEngine;

// The game's texts by TEXT_ID, read from Resources/Texts.txt: "NAME<TAB>English text", "\n" for a line break.
public static class LocalizedTexts
{
	public static LocalizedText[] values = Load();

	static LocalizedText[] Load()
	{
		LocalizedText[] texts = new LocalizedText[(int)TEXT_ID.ALL];
		foreach (string line in Resources.Load<TextAsset>("Texts").text.Split('\n'))
		{
			int tab = line.IndexOf('\t');
			TEXT_ID id;
			if (tab > 0 && Enum.TryParse(line.Substring(0, tab), out id))
			{
				texts[(int)id] = new LocalizedText(line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n"));
			}
		}
		return texts;
	}

	public static string GetValue(TEXT_ID id)
	{
		return values[(int)id].values[(int)Localization_APvDZ.language];
	}
}
