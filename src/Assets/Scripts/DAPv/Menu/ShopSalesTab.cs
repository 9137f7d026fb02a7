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

	private void Setup(ShopPlantsSlot plantsSlot, int index, int coinIndex, int powerupIndex, int plantIndex, int plantValue, string description = null) {
	}

    public void OnEnable() {
	}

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
