/*
 * Refreshes the plant shop slots from upgrade levels and progress, and lays them out as a foldable
 * list. Slots 0-6 each show one plant through adapter, slot 7 shows the complete set and slot 8
 * the damage upgrade. OnEnable fills texts, sprites and button states, then calls Foldout(-1) to
 * collapse every slot and restack them. Foldout is also each slot's click callback, wired in
 * Awake.
 */
using UnityEngine;

public class ShopPlantsTab : MonoBehaviour {
	
	/// <summary>
	/// Maps each slot index to the plant entity whose level it shows and sells. ShopMenu uses the
	/// same map for prices.
	/// </summary>
	public static UPGRADE_ENTITY[] adapter = new UPGRADE_ENTITY[] {
		UPGRADE_ENTITY.SUNFLOWER, 
		UPGRADE_ENTITY.TOMATO, 
		UPGRADE_ENTITY.PUMPKIN, 
		UPGRADE_ENTITY.PEAS, 
		UPGRADE_ENTITY.CUCUMBER, 
		UPGRADE_ENTITY.CORN, 
		UPGRADE_ENTITY.PEPPER
	};
	
	public ShopPlantsSlot[] slots = null;
	public Sprite[] backSprites = null;
	public Sprite[] backIconSprites = null;
	public Sprite[] frontIconSprites = null;
    public RectTransform content = null;
    public Sprite[] foldoutSprites = null;

    /// <summary>
    /// The slot.index of the expanded slot, or -1 when all slots are collapsed.
    /// </summary>
    private int _selectedSlot = -1;

    public void Awake() {
        for(int i = 0; i < slots.Length; i++) {
            slots[i].foldoutCallbak = Foldout;
        }
    }

    public void OnEnable() {
        
        // Plant level: below 0 is locked, 0 and 1 are buyable, and 2 or more is sold out.
        for (int i = 0; i < 7; i++) {
			int plantState = Upgrade.GetValue(adapter[i]);
			// Shows the text of the next purchase: level 0 or locked reads entry i*2, and level 1
			// and up reads i*2+1.
			int idx = i * 2 + Mathf.Min(Mathf.Max(plantState, 0), 1);

            ShopPlantsSlot slot = slots[i];

            string[] texts = ShopDesc.list[idx].description[(int)Localization_APvDZ.language].Split(new char[] { '\n' });
            slot.caption.text = texts[0];
			slot.description[0].text = texts[1];
			if (plantState < 0) {
				// Locked plants show the level number they open at, taken from a fixed list per
				// slot.
				slot.description[0].text = LocalizedTexts.GetValue(TEXT_ID.AVAILABLE_FROM).Replace("#", new string[] {"1", "3", "7", "32", "36", "39", "62"}[i]);
			}
			slot.description[1].text = texts[2];
			slot.description[2].text = texts[3];

			slot.price.text = ShopDesc.list[idx].price;

			// A locked plant uses the level-0 icons.
			slot.icons[0].sprite = backIconSprites[Mathf.Max(plantState, 0)];
			slot.icons[1].sprite = frontIconSprites[Mathf.Max(plantState, 0)];

            bool isGray = (plantState < 0 || plantState >= 2);
            slot.back.sprite = backSprites[isGray ? 1 : 0];
			foreach (GameObject obj in slot.toDisable) {
				obj.SetActive(!isGray);
			}
			slot.soldOut.gameObject.SetActive(plantState >= 2);
			slot.GetComponent<ButtonOnlyLeft>().interactable = !isGray;
			slot.foldout.gameObject.SetActive(!isGray);
        }

		for (int i = 7; i < 9; i++) {
			int idx = 0;
			if (i == 7) idx = 26;
			else if (i == 8) idx = 27;
			ShopPlantsSlot slot = slots[i];
			string[] texts = ShopDesc.list[idx].description[(int)Localization_APvDZ.language].Split(new char[] { '\n' });
			slot.caption.text = texts[0];
			slot.description[0].text = texts[1];
			slot.description[1].text = texts[2];
			slot.price.text = ShopDesc.list[idx].price;
			if (i == 7) {
				// The complete set needs points from GetLevelPoints(0, 2) and at least one plant
				// below level 2. If the level has no points, the slot is grayed. If every plant is
				// maxed, it is marked sold out.
				bool levelCompleted = APvDZ_Progress.GetLevelPoints(0, 2) > 0;
				if (!levelCompleted) {
					slot.back.sprite = backSprites[1];
					foreach (GameObject obj in slot.toDisable) {
						obj.SetActive(false);
					}
					slot.soldOut.gameObject.SetActive(false);
					slot.GetComponent<ButtonOnlyLeft>().interactable = false;
					slot.foldout.gameObject.SetActive(false);
				} else {
					bool upgradeAvaliable = false;
					for (int j = 0; j < 7; j++) {
						if (Upgrade.GetValue((UPGRADE_ENTITY)j) < 2) {
							upgradeAvaliable = true;
							break;
						}
					}
					slot.back.sprite = backSprites[upgradeAvaliable ? 0 : 1];
					foreach (GameObject obj in slot.toDisable) {
						obj.SetActive(upgradeAvaliable);
					}
					slot.soldOut.gameObject.SetActive(!upgradeAvaliable);
					slot.GetComponent<ButtonOnlyLeft>().interactable = upgradeAvaliable;
					slot.foldout.gameObject.SetActive(upgradeAvaliable);
				}
			} else if (i == 8) {
				// The damage upgrade stays available until Upgrade.IsAddDamage returns true.
				bool upgradeAvaliable = !Upgrade.IsAddDamage();
				slot.back.sprite = backSprites[upgradeAvaliable ? 0 : 1];
				foreach (GameObject obj in slot.toDisable) {
					obj.SetActive(upgradeAvaliable);
				}
				slot.soldOut.gameObject.SetActive(!upgradeAvaliable);
				slot.GetComponent<ButtonOnlyLeft>().interactable = upgradeAvaliable;
				slot.foldout.gameObject.SetActive(upgradeAvaliable);
			}
		}

        Foldout(-1);
    }

    /// <summary>
    /// Clicking the expanded slot collapses it, and clicking another slot expands that one instead.
    /// Foldout(-1) collapses all. Active slots are stacked top-down at 188 units, or 332 when
    /// expanded, with 8 between. Only the expanded slot shows its extra descriptions, its first
    /// toggled object and the open arrow sprite.
    /// </summary>
    public void Foldout(int index) {
        if(_selectedSlot == index) {
            _selectedSlot = -1;
        }else {
            _selectedSlot = index;
        }

        float yPos = 0;

        for (int i = 0; i < slots.Length; i++) {
            ShopPlantsSlot slot = slots[i];
            if (slot.gameObject.activeInHierarchy) {
                slot.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -yPos);
                yPos += (slot.GetComponent<RectTransform>().sizeDelta = new Vector2(0, _selectedSlot != slot.index ? 188 : 332)).y + 8;

                for(int j = 1; j < 3; j++) {
                    slot.description[j].gameObject.SetActive(_selectedSlot == slot.index);
                }
                slot.toDisable[0].SetActive(_selectedSlot == slot.index);

                slot.foldout.sprite = foldoutSprites[_selectedSlot != slot.index ? 0 : 1];
            }
        }

        // Content height is the stack plus 8. Three slots with one expanded give 188+8+332+8+188+8
        // = 732, so 740.
        content.sizeDelta = new Vector2(0, yPos + 8);
    }
}
