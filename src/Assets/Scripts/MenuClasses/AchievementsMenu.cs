/*
 * Drives the achievements menu. Start wires the tab once and may remove the social buttons. Each
 * OnEnable refreshes the tab's slots and resets the click counter.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AchievementsMenu : BaseMenu {
	public AchievementsTab achievementsTab;
	public GameObject[] socialButtons;
	public GameObject[] adsButtons;

	private int _clickCount;

	public void PostFacebook(int value) {
	}

	public void PostTwitter(int value) {
	}
	public void Start() {
		achievementsTab.Init();
		// Social buttons are destroyed unless the platform reports Game Center, and also on
		// NewApple even when it does.
		if (!APvDZ_Platform.isGameCenter || APvDZ_Platform.current == PLATFORM.NewApple) {
			foreach (var button in socialButtons) Destroy(button);
		}

	}
	public void OnEnable() {
		achievementsTab.Setup();
		ResetAds();
	}
	public void OpenAchievements() {
		switch(APvDZ_Platform.current) {
		case PLATFORM.AndroidPlayMarket:
			break;
		case PLATFORM.AndroidAmazone:
			break;
		}
	}
	public void OpenLeaderboards() {
		switch(APvDZ_Platform.current) {
		case PLATFORM.AndroidPlayMarket:
			break;
		case PLATFORM.AndroidAmazone:
			break;
		}
	}
	public void ShowAds() {
		if (--_clickCount > 0) return;
	}
	public void ResetAds() {
		_clickCount = 5;
	}
	public void ShowAds(int index) {
		// The label must hold two lines, a caption and a number, or int.Parse throws. The number
		// is incremented and padded to three digits, so "X\n007" becomes "X\n008". index 0 edits
		// adsButtons[1].
		var label = adsButtons[index + 1].transform.GetChild(0).GetComponent<Text>();
		if (label != null) {
			string[] text = label.text.Split('\n');
			label.text = text[0] + "\n" + (int.Parse(text[1]) + 1).ToString("000");
		}
		switch (index) {
		case 0:
			break;
		case 1:
			break;
		}
	}

}
