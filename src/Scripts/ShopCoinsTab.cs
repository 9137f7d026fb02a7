using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each time the tab is enabled, fills its slots from ShopDesc entries starting at startIndex in
/// the current language. It then shows or hides slots and stacks the visible ones from the top with
/// 8-unit gaps, resizing the scroll content to fit them.
/// </summary>
public class ShopCoinsTab : MonoBehaviour
{
	public ShopCoinsSlot[] slots;

	public RectTransform content;

	public SHOP_ITEM startIndex = SHOP_ITEM.COINS_FREE;

	public void OnEnable()
	{
		for (int i = 0; i < slots.Length; i++)
		{
			ShopCoinsSlot slot = slots[i];
			// Each description must hold at least two lines: the caption, then the first
			// description line.
			string[] lines = ShopDesc.list[(int)(startIndex + i)].description[(int)Localization_APvDZ.language].Split('\n');
			slot.caption.text = lines[0];
			slot.description[0].text = lines[1];
			if (startIndex == SHOP_ITEM.COINS_10)
			{
				// In the COINS_10 tab, slot 5 takes its text from entry 34 and shows "OK", but the
				// SetActive below hides every slot from index 5 on.
				if (i != 5)
				{
					slot.price.text = ShopDesc.list[(int)(startIndex + i)].price;
				}
				else
				{
					lines = ShopDesc.list[34].description[(int)Localization_APvDZ.language].Split('\n');
					slot.caption.text = lines[0];
					slot.description[0].text = lines[1];
					slot.price.text = "OK";
				}
				slot.gameObject.SetActive(i < 5);
			}
			else if (i == 0)
			{
				// Slot 0 is hidden on this one platform. Slots 1 and 2 are hidden once their
				// PlayerPrefs flag exists, and other slots keep their current active state.
				if (APvDZ_Platform.current == PLATFORM.AndroidAmazone)
				{
					slot.gameObject.SetActive(false);
				}
			}
			else if (i == 1)
			{
				slot.gameObject.SetActive(!PlayerPrefs.HasKey("apvdz_fb_like"));
			}
			else if (i == 2)
			{
				slot.gameObject.SetActive(!PlayerPrefs.HasKey("apvdz_tw_follow"));
			}
		}
		float height = 0f;
		for (int j = 0; j < slots.Length; j++)
		{
			ShopCoinsSlot slot = slots[j];
			if (slot.gameObject.activeInHierarchy)
			{
				// Stacks the slots downward. Three active slots 100 high land at 0, -108 and -216,
				// and the content height becomes 324 + 8 = 332.
				slot.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f - height);
				height += slot.GetComponent<RectTransform>().sizeDelta.y + 8f;
			}
		}
		content.sizeDelta = new Vector2(0f, height + 8f);
	}
}
