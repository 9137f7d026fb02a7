// The store this build is for: Android, Google Play (package com.test.zwndjsw, the Android ad SDK).
public static class APvDZ_Platform
{
	// Upgrade.cs compares current with Market.GooglePlay, the shop tabs with PLATFORM values.
	public static class Market
	{
		public const PLATFORM GooglePlay = PLATFORM.AndroidPlayMarket;
	}

	public static PLATFORM current = Market.GooglePlay;
	public static string prefix = "APvDZ";
	public static bool isShopCoins = true;
	public static bool isGameCenter = false;
	public static string review_link = "https://play.google.com/store/apps/details?id=com.test.zwndjsw";
	public static string social_link = review_link;
	public static int[] review_level_numbers = { 5, 15, 30 };
}
