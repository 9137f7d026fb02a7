/*
 * Fills the seven powerup slots from ShopDesc entries 14-20, locks each slot by level progress,
 * and stacks them as a foldable list in a fixed display order. OnEnable ends with Foldout(-1),
 * which collapses every slot and recomputes the layout. Awake makes Foldout the click callback of
 * every slot.
 */
using UnityEngine;

public class ShopPowerupsTab : MonoBehaviour {
    public ShopPowerupsSlot[] slots = null;
    public Sprite[] backSprites = null;
    public RectTransform content = null;
    public Sprite[] foldoutSprites = null;

    private int _selectedSlot = -1;

    public void OnEnable() {

        for (int i = 0; i < slots.Length; i++) {
            ShopPowerupsSlot slot = slots[i];
            string[] texts = ShopDesc.list[14 + i].description[(int)Localization_APvDZ.language].Split(new char[] { '\n' });
            slot.caption.text = texts[0];
            slot.description[0].text = texts[1];
            slot.description[1].text = texts[2];
            slot.price.text = ShopDesc.list[14 + i].price;

            bool isDisabled = false;
            // Each pair of slots unlocks once its level has points or is the current location.
            // Slot 6, the set, needs all three. A locked pair shows the number after its level,
            // for example 17 for 16.
            switch (i) {
                case 0:
                case 1: // FIRST REQUIRED
                    if (APvDZ_Progress.GetLevelPoints(0, 16) <= 0 && GameLogic.levelLocationNumber != 16) {
                        isDisabled = true;
                        slot.description[0].text = LocalizedTexts.GetValue(TEXT_ID.AVAILABLE_FROM).Replace("#", "17");
                    }
                    break;

                case 2:
                case 3: // SECOND REQUIRED
                    if (APvDZ_Progress.GetLevelPoints(0, 12) <= 0 && GameLogic.levelLocationNumber != 12) {
                        isDisabled = true;
                        slot.description[0].text = LocalizedTexts.GetValue(TEXT_ID.AVAILABLE_FROM).Replace("#", "13");
                    }
                    break;

                case 4:
                case 5: // THIRD REQUIRED
                    if (APvDZ_Progress.GetLevelPoints(0, 23) <= 0 && GameLogic.levelLocationNumber != 23) {
                        isDisabled = true;
                        slot.description[0].text = LocalizedTexts.GetValue(TEXT_ID.AVAILABLE_FROM).Replace("#", "24");
                    }
                    break;

                case 6:
                    if ((APvDZ_Progress.GetLevelPoints(0, 16) <= 0 && GameLogic.levelLocationNumber != 16) ||
                         (APvDZ_Progress.GetLevelPoints(0, 12) <= 0 && GameLogic.levelLocationNumber != 12) ||
                         (APvDZ_Progress.GetLevelPoints(0, 23) <= 0 && GameLogic.levelLocationNumber != 23)) {
                        isDisabled = true;
                    }
                    break;
            }

            foreach (GameObject obj in slot.toDisable) {
                obj.SetActive(!isDisabled);
            }

            // Locked slots use the second background and cannot be clicked or folded.
            slot.back.sprite = backSprites[isDisabled ? 1 : 0];
            slot.GetComponent<ButtonOnlyLeft>().interactable = !isDisabled;
            slot.foldout.gameObject.SetActive(!isDisabled);
        }

        Foldout(-1);
    }

    public void Awake() {
        for (int i = 0; i < slots.Length; i++) {
            slots[i].foldoutCallbak = Foldout;
        }
    }

    public void Foldout(int index) {
        if (_selectedSlot == index) {
            _selectedSlot = -1;
        } else {
            _selectedSlot = index;
        }

        float yPos = 0;

        // Display order puts slots 2 and 3 first. It has seven entries, so at most seven slots are
        // laid out, and each index in it must exist in slots.
        int[] order = new int[] { 2, 3, 0, 1, 4, 5, 6 };

        for (int i = 0; i < slots.Length; i++) {
            ShopPowerupsSlot slot = slots[order[i]];
            if (slot.gameObject.activeInHierarchy) {
                slot.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -yPos);

                // Uses the plants tab's sizes: 188 collapsed, 332 expanded, 8 spacing. Only
                // description[1] is toggled here.
                yPos += (slot.GetComponent<RectTransform>().sizeDelta = new Vector2(0, _selectedSlot != slot.index ? 188 : 332)).y + 8;
                
                for (int j = 1; j < 2; j++) {
                    slot.description[j].gameObject.SetActive(_selectedSlot == slot.index);
                }
                slot.toDisable[0].SetActive(_selectedSlot == slot.index);

                slot.foldout.sprite = foldoutSprites[_selectedSlot != slot.index ? 0 : 1];
            }
        }

        content.sizeDelta = new Vector2(0, yPos + 8);
    }
}
