// The language of the texts: nothing in the game changes it.
public static class Localization_APvDZ
{
	public static LANGUAGE language = LANGUAGE.ENGLISH;
}
