/*
 * Lays out the achievements list as an accordion. Init hooks each slot's fold toggle to Foldout.
 * Setup fills every slot from current progress, then collapses all slots. Foldout restacks the
 * active slots and gives the open one extra height.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsTab : MonoBehaviour {
	public AchievementsSlot[] slots;
	public RectTransform content;
	public Sprite[] foldoutSprites;

	private int _selectedSlot = -1;

	public void Init() {
		for (int i = 0; i < slots.Length; ++i) slots[i].foldoutCallbak = Foldout;
	}
	public void Setup() {
		_selectedSlot = -1;
		for (int i = 0; i < slots.Length; ++i) {
			AchievementsSlot slot = slots[i];
			// Progress arrives as a percentage. 45 becomes 0.45, so the two fill icons show 0.45
			// and 0.55.
			float progress = 0.01f * APvDZ_Progress.GetAchievementProgress(slot.index);
			string[] texts = AchievementDesc.list[slot.index].description[(int)Localization_APvDZ.language].Split('\n');
			if (progress < 1.0f) {
				slot.icons[0].color = Color.gray;
				slot.icons[1].fillAmount = progress;
				slot.icons[2].fillAmount = 1.0f - progress;
				slot.icons[1].gameObject.SetActive(true);
				slot.icons[2].gameObject.SetActive(true);
				slot.icons[3].gameObject.SetActive(false);
				slot.description[0].text = texts[1];
				slot.description[1].text = texts[2];
			}
			else {
				slot.icons[0].color = Color.white;
				slot.icons[1].gameObject.SetActive(false);
				slot.icons[2].gameObject.SetActive(false);
				slot.icons[3].gameObject.SetActive(true);
				slot.description[0].text = texts[3];
				slot.description[1].text = texts[4];
			}
			slot.caption.text = texts[0];
		}
		content.sizeDelta = new Vector2(0.0f, 196 * slots.Length + 8);
		Foldout(-1);
	}
	public void Foldout(int index) {
		// Tapping the open slot again closes it. -1 means no slot is open.
		if (_selectedSlot == index) _selectedSlot = -1;
		else _selectedSlot = index;

		float pos = 0.0f;

		for (int i = 0; i < slots.Length; ++i) {
			AchievementsSlot slot = slots[i];
			if (slot.gameObject.activeInHierarchy) {
				slot.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -pos);
				// The open slot is 296 tall and the others 188, each followed by an 8 gap. Three
				// slots with one open give pos 304+196+196=696 and a content height of 704.
				Vector2 size = new Vector2(0.0f, _selectedSlot == slot.index ? 296 : 188);
				slot.GetComponent<RectTransform>().sizeDelta = size;
				pos += size.y + 8;
				int btn = 0;
				foreach (var j in slot.toDisable)
				{
                    if (j.GetComponent<ButtonOnlyLeft>() != null) continue;
					// Children with ButtonOnlyLeft are skipped. The rest show only in the open
					// slot. The first two always show there, and later ones only when the
					// achievement is complete and a social link exists.
					j.SetActive(_selectedSlot == slot.index && (btn++ < 2 || APvDZ_Progress.GetAchievementProgress(slot.index) >= 100 && APvDZ_Platform.social_link != null));
				}
				slot.foldout.sprite = foldoutSprites[_selectedSlot == slot.index ? 1 : 0];
			}
		}
		content.sizeDelta = new Vector2(0.0f, pos + 8);
	}
}
