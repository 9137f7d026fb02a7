/// <summary>
/// Three values numbered 0 to 2 in order: NO, BONUS, EMENY.
/// </summary>
public enum PRIORITY
{
	NO,
	BONUS,
	EMENY
}
