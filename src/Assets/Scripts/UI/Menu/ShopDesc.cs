using System;
using UnityEngine;

// The shop's items: 0-13 plants (slot * 2 + level), 14-20 powerups, 21-25 coin packs, 26 all plants, 27 +damage,
// 28-30 free coins, 31-33 medal packs, 34 restore, 35 double coins. Texts from Resources/ShopDesc.txt, one item a line.
public class ShopDesc
{
	public string[] description; // per language: "caption\nline1\nline2\nline3"
	public string price;
	public LocalizedText offerName;

	public static ShopDesc[] list = Load();

	static ShopDesc[] Load()
	{
		// Carriage returns and empty lines are dropped, so CRLF files and a trailing newline do
		// not add items. A blank line in the middle would shift every later item index.
		string[] lines = Resources.Load<TextAsset>("ShopDesc").text.Replace("\r", "").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		ShopDesc[] result = new ShopDesc[lines.Length];
		for (int i = 0; i < lines.Length; i++)
		{
			// A literal \n in the file becomes a line break, so one file line holds the caption
			// and the description lines.
			string text = lines[i].Replace("\\n", "\n");
			result[i] = new ShopDesc();
			result[i].description = new LocalizedText(text).values; // English for every language
			result[i].offerName = new LocalizedText(text.Split('\n')[0]);
			result[i].price = LocalizedTexts.GetValue(TEXT_ID.BUY_BUTTON);
		}
		// coin prices; store items keep the buy label, as when the store sends no prices
		for (int i = 0; i < 14; i++)
		{
			// Price row is level times 8 plus the plant entity. For example, i = 5 is slot 2 at
			// level 1, which gives PRICE_PLANT[8 + adapter[2]].
			result[i].price = CONST.PRICE_PLANT[i % 2 * 8 + (int)ShopPlantsTab.adapter[i / 2]].ToString();
		}
		for (int i = 0; i < 7; i++)
		{
			result[14 + i].price = CONST.PRICE_SPEC[i].ToString();
		}
		// Items 26 and 27 use the same (value - 7) * 8 + 7 entries that _BuyPlant charges.
		result[26].price = CONST.PRICE_PLANT[7].ToString();
		result[27].price = CONST.PRICE_PLANT[15].ToString();
		return result;
	}
}
