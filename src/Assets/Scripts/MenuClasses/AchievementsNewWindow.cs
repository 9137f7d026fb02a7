/*
 * Shows one newly earned achievement at a time, taken from the front of the shared progress queue.
 * Back reopens the window for the next queued achievement. When the queue is empty, back hides the
 * window and finishes the game on the menu it came from.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsNewWindow : BaseMenu {
	public Sprite[] achievementSprites;

	public Image icon;
	public Text caption;
	public Text description;
	public ButtonOnlyLeft[] postButtons;
	public WaitMenu waitMenu;

	private int _achievement = -1;


	public void Show(BaseMenu backMenu) {
		// newAchievements must not be empty here. Each Show consumes exactly one entry.
		_achievement = APvDZ_Progress.newAchievements[0];
		APvDZ_Progress.newAchievements.RemoveAt(0);

		AchievementDesc a = AchievementDesc.list[_achievement];
		string[] text = a.description[(int)Localization_APvDZ.language].Split('\n');
		caption.text = text[0];
		if (text.Length > 3) {
			description.text = text[3] + "\n" + text[4];
		}
		else {
			description.text = text[1] + "\n" + text[2];
		}
		icon.sprite = achievementSprites[_achievement];

		OpenWithBack(backMenu);

		if (APvDZ_Platform.social_link == null) {
			postButtons[0].gameObject.SetActive(false);
			postButtons[1].gameObject.SetActive(false);
		}
	}
	public override void ClickBackButton() {
		if (APvDZ_Progress.newAchievements.Count > 0) {
			Show(_backMenu);
		}
		else {
			// The back menu must be a GameMenu for this call to work. The flag is true when the
			// game was not lost.
			SetActive(false);
			(_backMenu as GameMenu).GameOver(!GameLogic.isLose);
		}
	}
	public void PostFacebook() {
		// When offline, only a failure notice is shown through waitMenu.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			waitMenu.Show(LocalizedTexts.GetValue(TEXT_ID.PROC_FAIL), LocalizedTexts.GetValue(TEXT_ID.FB_NO_INTERNET_MASSAGE), false, true, false, this, result => {

            }); 
			return;
		}
		ACHIEVEMENT achievementID = (ACHIEVEMENT)_achievement;
        string[] text = AchievementDesc.list[_achievement].description[(int)Localization_APvDZ.language].Split('\n');
		string message = LocalizedTexts.GetValue(TEXT_ID.SOCIAL_DONE);
		message += " " + text[1];
		if (!string.IsNullOrEmpty(text[2])) {
			message += " " + text[2];
		}
		message += "\nin \"Zombie Harvest\"\n#zombieharvest";
	}
	public void PostTwitter() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			waitMenu.Show(LocalizedTexts.GetValue(TEXT_ID.PROC_FAIL), LocalizedTexts.GetValue(TEXT_ID.FB_NO_INTERNET_MASSAGE), false, true, false, this, result => {
                
            });
			return;
		}
		ACHIEVEMENT achievementID = (ACHIEVEMENT)_achievement;
        string[] text = AchievementDesc.list[_achievement].description[(int)Localization_APvDZ.language].Split('\n');
		string message = LocalizedTexts.GetValue(TEXT_ID.SOCIAL_DONE);
		message += " " + text[1];
		if (!string.IsNullOrEmpty(text[2])) {
			message += " " + text[2];
		}
		message += "\n#ZombieHarvest";
	}
	
}
