// A text in each LANGUAGE, given in the enum's order; a missing one is the English text.
public class LocalizedText
{
	public string[] values;

	public LocalizedText(params string[] texts)
	{
		values = new string[(int)LANGUAGE.CHINESE + 1];
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = i < texts.Length && !string.IsNullOrEmpty(texts[i]) ? texts[i] : texts[0];
		}
	}
}
