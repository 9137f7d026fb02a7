using System;
using UnityEngine;

// The achievements' texts, by ACHIEVEMENT. Texts from Resources/AchievementDesc.txt, one achievement a line.
public class AchievementDesc
{
	public string[] description; // per language: "caption\nlocked1\nlocked2\ndone1\ndone2"

	public static AchievementDesc[] list = Load();

	static AchievementDesc[] Load()
	{
		// CR is stripped first so CRLF files split the same as LF files. Blank lines are dropped,
		// so entry i is the i-th non-empty line, which is the index ACHIEVEMENT casts read.
		string[] lines = Resources.Load<TextAsset>("AchievementDesc").text.Replace("\r", "").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		AchievementDesc[] result = new AchievementDesc[lines.Length];
		for (int i = 0; i < lines.Length; i++)
		{
			result[i] = new AchievementDesc();
			// A literal backslash-n in the file becomes a real newline, which splits the entry
			// into its five parts.
			result[i].description = new LocalizedText(lines[i].Replace("\\n", "\n")).values; // English for every language
		}
		return result;
	}
}
