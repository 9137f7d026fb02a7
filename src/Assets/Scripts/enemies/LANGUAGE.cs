// Index in LocalizedText values
public enum LANGUAGE
{
	ENGLISH,
	GERMAN,
	FRENCH,
	SPANISH,
	ITALIAN,
	RUSSIAN,
	KOREAN = 7,
	JAPANESE,
	CHINESE
}
