/*
 * Fills each coin slot's caption, first description line and price from ShopDesc when the tab
 * becomes enabled.
 */
using UnityEngine;
using System;

public class ShopFreeCoinsTab : MonoBehaviour {
    public ShopCoinsSlot[] slots;
   
    public void OnEnable() {
        
        for (int i = 0; i < slots.Length; i++) {
            ShopCoinsSlot slot = slots[i];
            // Slot i reads entry 21 + i, so slot 2 shows entry 23. Each text needs at least two
            // newline-separated lines.
            string[] texts = ShopDesc.list[21 + i].description[(int)Localization_APvDZ.language].Split(new char[] { '\n' });
            slot.caption.text = texts[0];
            slot.description[0].text = texts[1];
            slot.price.text =  ShopDesc.list[21 + i].price;
        }
    }
}
