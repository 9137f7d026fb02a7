public enum PLATFORM
{
	/// <summary>
	/// Declaration order fixes the int values 0, 1, 2, so reordering changes any stored or cast
	/// value.
	/// </summary>
	NewApple,
	AndroidPlayMarket,
	AndroidAmazone
}
