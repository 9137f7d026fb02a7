using UnityEngine;
using UnityEngine.UI;

public class ShopCoinsTab : MonoBehaviour
{
	public ShopCoinsSlot[] slots;

	public RectTransform content;

	public SHOP_ITEM startIndex = SHOP_ITEM.COINS_FREE;

	public void OnEnable()
	{
		for (int i = 0; i < slots.Length; i++)
		{
			ShopCoinsSlot shopCoinsSlot = slots[i];
			string[] array = ShopDesc.list[(int)(startIndex + i)].description[(int)Localization_APvDZ.language].Split('\n');
			shopCoinsSlot.caption.text = array[0];
			shopCoinsSlot.description[0].text = array[1];
			if (startIndex == SHOP_ITEM.COINS_10)
			{
				if (i != 5)
				{
					shopCoinsSlot.price.text = ShopDesc.list[(int)(startIndex + i)].price;
				}
				else
				{
					array = ShopDesc.list[34].description[(int)Localization_APvDZ.language].Split('\n');
					shopCoinsSlot.caption.text = array[0];
					shopCoinsSlot.description[0].text = array[1];
					shopCoinsSlot.price.text = "OK";
				}
				shopCoinsSlot.gameObject.SetActive(i < 5);
			}
			else if (i == 0)
			{
				if (APvDZ_Platform.current == PLATFORM.AndroidAmazone)
				{
					shopCoinsSlot.gameObject.SetActive(value: false);
				}
			}
			else if (i == 1)
			{
				shopCoinsSlot.gameObject.SetActive(!PlayerPrefs.HasKey("apvdz_fb_like"));
			}
			else if (i == 2)
			{
				shopCoinsSlot.gameObject.SetActive(!PlayerPrefs.HasKey("apvdz_tw_follow"));
			}
		}
		float num = 0f;
		for (int j = 0; j < slots.Length; j++)
		{
			ShopCoinsSlot shopCoinsSlot2 = slots[j];
			if (shopCoinsSlot2.gameObject.activeInHierarchy)
			{
				shopCoinsSlot2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f - num);
				num += shopCoinsSlot2.GetComponent<RectTransform>().sizeDelta.y + 8f;
			}
		}
		content.sizeDelta = new Vector2(0f, num + 8f);
	}
}
