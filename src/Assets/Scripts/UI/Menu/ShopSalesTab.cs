/*
 * Builds the sales tab from the current deals and progress. Every slot is hidden first, then each
 * one with something to sell is shown and filled by Setup, and Foldout restacks the visible slots.
 * Setup picks plant or pack icons and texts for one slot, while OnEnable decides which slots
 * appear.
 */
using UnityEngine;

public class ShopSalesTab : MonoBehaviour {
	
	public static UPGRADE_ENTITY[] adapter = new UPGRADE_ENTITY[] {
		UPGRADE_ENTITY.SUNFLOWER, 
		UPGRADE_ENTITY.TOMATO, 
		UPGRADE_ENTITY.PUMPKIN, 
		UPGRADE_ENTITY.PEAS, 
		UPGRADE_ENTITY.CUCUMBER, 
		UPGRADE_ENTITY.CORN, 
		UPGRADE_ENTITY.PEPPER
	};

    public ShopPowerupsSlot[] slots = null;
	public Sprite[] backSprites = null;
	public Sprite[] backIconSprites = null;
	public Sprite[] frontIconSprites = null;
	public Sprite[] powerupsSprites = null;
	public Sprite[] coinsSprites = null;
    
    public Sprite[] backPlantIconSprites = null;
	public Sprite[] frontPlantIconSprites = null;
	public Sprite[] plantIconSprites = null;
    public RectTransform content = null;
    public Sprite[] foldoutSprites = null;

    private int _selectedSlot = -1;

	// index: the item of ShopDesc for the texts and price (-1: set by the caller); icons 0-2 a plant (back and front by
	// its level), 3 a coin pack or powerup set.
	private void Setup(ShopPlantsSlot plantsSlot, int index, int coinIndex, int powerupIndex, int plantIndex, int plantValue, string description = null) {
		plantsSlot.gameObject.SetActive(true);
		if (index >= 0) {
			string[] texts = ShopDesc.list[index].description[(int)Localization_APvDZ.language].Split(new char[] { '\n' });
			plantsSlot.caption.text = texts[0];
			plantsSlot.description[0].text = texts[1];
			plantsSlot.description[1].text = texts[2];
			plantsSlot.price.text = ShopDesc.list[index].price;
		}
		if (!string.IsNullOrEmpty(description)) {
			plantsSlot.description[0].text = description;
		}

		// Icons 0 and 2 show a plant's back and front when plantValue is set. Icon 1 shows a plant
		// picture when plantIndex is set. Icon 3 shows otherwise.
		plantsSlot.icons[0].gameObject.SetActive(plantValue >= 0);
		plantsSlot.icons[1].gameObject.SetActive(plantIndex >= 0);
		plantsSlot.icons[2].gameObject.SetActive(plantValue >= 0);
		plantsSlot.icons[3].gameObject.SetActive(plantValue < 0);
		if (plantValue >= 0) {
			// With a plant picture, the level sprites come from the plant sets. Otherwise they
			// come from the plain back and front sets.
			plantsSlot.icons[0].sprite = plantIndex >= 0 ? backPlantIconSprites[plantValue] : backIconSprites[plantValue];
			plantsSlot.icons[2].sprite = plantIndex >= 0 ? frontPlantIconSprites[plantValue] : frontIconSprites[plantValue];
		}
		if (plantIndex >= 0) {
			plantsSlot.icons[1].sprite = plantIconSprites[plantIndex];
		}
		if (coinIndex >= 0) {
			plantsSlot.icons[3].sprite = coinsSprites[coinIndex];
		}
		// If both pack indices are given, the powerup sprite wins because it is set last.
		if (powerupIndex >= 0) {
			plantsSlot.icons[3].sprite = powerupsSprites[powerupIndex];
		}

		// Sales slots are always drawn as available.
		plantsSlot.back.sprite = backSprites[0];
		plantsSlot.soldOut.gameObject.SetActive(false);
	}

	// The sales that Upgrade.GetSaleCount counts, in its order: slots 0-1 the hot deals, 2 double coins, 3 the powerup set
	// (ShopPowerupsTab's slot 6), 4 the complete plant set (ShopPlantsTab's slot 7); a slot with nothing to sell is hidden.
    public void OnEnable() {
		// Hiding every slot first keeps slots with nothing to sell out of the layout.
		for (int i = 0; i < slots.Length; i++) {
			slots[i].gameObject.SetActive(false);
		}

		// A missing deal list counts as empty, and only the first two deals are shown.
		Discount[] deals = Discount.list ?? new Discount[0];
		for (int i = 0; i < deals.Length && i < 2; i++) {
			Discount deal = deals[i];
			ShopPlantsSlot slot = (ShopPlantsSlot)slots[i];
			int description = deal.slots[0].description;
			if (deal.type == Discount.TYPE.COINS) {
				// A coin deal with description 0 shows coinsSprites[1] and the price
				// Discount.prices[4].
				Setup(slot, -1, description + 1, -1, -1, -1, "-" + deal.value.ToString() + "%");
				slot.price.text = Discount.prices[4 + description];
			} else {
				// Other deals show plant picture number description with level-2 icons, priced at
				// the deal type's index.
				Setup(slot, -1, -1, -1, description, 2, "-" + deal.value.ToString() + "%");
				slot.price.text = Discount.prices[(int)deal.type];
			}
			// The caption id is DISCOUNT_PARTIAL offset by the deal type.
			slot.caption.text = LocalizedTexts.GetValue((TEXT_ID)((int)TEXT_ID.DISCOUNT_PARTIAL + (int)deal.type));
		}

		// Double coins stays on offer until it is owned.
		if (!Upgrade.doubleCoins) {
			Setup((ShopPlantsSlot)slots[2], 35, 5, -1, -1, -1);
		}

		if ((APvDZ_Progress.GetLevelPoints(0, 16) > 0 || GameLogic.levelLocationNumber == 16) &&
			(APvDZ_Progress.GetLevelPoints(0, 12) > 0 || GameLogic.levelLocationNumber == 12) &&
			(APvDZ_Progress.GetLevelPoints(0, 23) > 0 || GameLogic.levelLocationNumber == 23)) {
			Setup((ShopPlantsSlot)slots[3], 20, -1, 6, -1, -1);
		}

		// The complete set appears once GetLevelPoints(0, 2) is positive and while some plant is
		// below level 2, the same test as ShopPlantsTab's slot 7.
		if (APvDZ_Progress.GetLevelPoints(0, 2) > 0) {
			for (int i = 0; i < 7; i++) {
				if (Upgrade.GetValue((UPGRADE_ENTITY)i) < 2) {
					Setup((ShopPlantsSlot)slots[4], 26, -1, -1, -1, 2);
					break;
				}
			}
		}

		Foldout(-1);
	}

    /// <summary>
    /// Toggles the selected index but keeps each slot's own height. Visible slots are stacked with
    /// 8 between, and the content is sized to the stack plus 8.
    /// </summary>
    public void Foldout(int index) {
        
        if (_selectedSlot == index) {
            _selectedSlot = -1;
        } else {
            _selectedSlot = index;
        }

        float yPos = 0;

        for (int i = 0; i < slots.Length; i++) {
            ShopPowerupsSlot slot = slots[i];
            if (slot.gameObject.activeInHierarchy) {
                slot.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -yPos);

                yPos += slot.GetComponent<RectTransform>().sizeDelta.y + 8;
            }
        }

        content.sizeDelta = new Vector2(0, yPos + 8);
    }
}
