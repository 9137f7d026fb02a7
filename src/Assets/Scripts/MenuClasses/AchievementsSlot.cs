/*
 * One row of the achievements list. It holds the row's UI references and its achievement index,
 * and forwards fold clicks to the callback that the tab assigns. Its two posting actions check
 * connectivity first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AchievementsSlot : MonoBehaviour {
	public Text caption;
	public Text[] description;
	public Image back;
	public GameObject[] toDisable;
	public Image[] icons;
	public Image foldout;
	public int index;
	public Action<int> foldoutCallbak;

	public void Foldout() {
		// foldoutCallbak is set by AchievementsTab.Init. Calling Foldout before that invokes a
		// null delegate and throws.
		foldoutCallbak(index);
	}
	public void PostFacebook() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			// Offline feedback uses the main menu group's wait menu, tied to whichever menu is
			// currently active.
			MenuController.GetMenu<MainMenu>((int)MENU_GROUP.MAIN).waitMenu.Show(LocalizedTexts.GetValue(TEXT_ID.PROC_FAIL), LocalizedTexts.GetValue(TEXT_ID.FB_NO_INTERNET_MASSAGE), false, true, false, BaseMenu.activeMenu, result => {
				
			}); 
			return;
		}
		ACHIEVEMENT achievementID = (ACHIEVEMENT)index;
		// index doubles as the achievement id and as the key into AchievementDesc.list.
		string[] text = AchievementDesc.list[index].description[(int)Localization_APvDZ.language].Split('\n');
		string message = LocalizedTexts.GetValue(TEXT_ID.SOCIAL_DONE);
		message += " " + text[1];
		if (!string.IsNullOrEmpty(text[2])) {
			message += " " + text[2];
		}
		message += "\nin \"Zombie Harvest\"\n#zombieharvest";
	}
	public void PostTwitter() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			MenuController.GetMenu<MainMenu>((int)MENU_GROUP.MAIN).waitMenu.Show(LocalizedTexts.GetValue(TEXT_ID.PROC_FAIL), LocalizedTexts.GetValue(TEXT_ID.FB_NO_INTERNET_MASSAGE), false, true, false, BaseMenu.activeMenu, result => {

			}); 
			return;
		}
		ACHIEVEMENT achievementID = (ACHIEVEMENT)index;
		string[] text = AchievementDesc.list[index].description[(int)Localization_APvDZ.language].Split('\n');
		string message = LocalizedTexts.GetValue(TEXT_ID.SOCIAL_DONE);
		message += " " + text[1];
		if (!string.IsNullOrEmpty(text[2])) {
			message += " " + text[2];
		}
		message += "\n#ZombieHarvest";
	}

}
