/*
 * Offers a paid continue after a loss, with a countdown that ends the game as lost when it
 * expires.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdditionalLifeMenu : BaseMenu {
	public Image timer;
	public WaitMenu waitMenu;

	private float _time;

	public override void SetActive(bool value) {
		base.SetActive(value);
		// _time falls from 1 to 0 over ADDITIONAL_LIFE_TIME seconds while the timer fills from 0
		// to 1.
		if (value) _time = 1.0f;
	}
	public void Continue() {
		ApplicationStatistics.ClickBuyContinue(GameLogic.levelLocationNumber);
		// A continue costs one medal. Otherwise a video dialog is offered whose callback adds 10
		// medals but does not continue the game.
		if (Upgrade.SpendMedals(1)) {
			SetActive(false);
			ApplicationStatistics.BoughtContinue("Shop", GameLogic.levelLocationNumber);
			GameLogic.ContinueAfterGameOver();
		}
		else
        {
            if (DXAdTool.Instance != null)
            {
                DXAdTool.Instance.ShowVideoDia("奖章不足\n是否观看视频免费领取10奖章？", () => { Upgrade.AddMedals(10); });
            }
		}
	}
	public override void Update() {
		base.Update();
		if (_time > 0.0f) {
			_time -= Time.deltaTime / CONST.ADDITIONAL_LIFE_TIME;
			if (_time <= 0.0f) Lose();
			timer.fillAmount = 1.0f - _time;
		}
	}
	private void Lose() {
		SetActive(false);
		GameLogic.UnPause();
		GameLogic.GameOver(false);
	}
	public override void ClickBackButton() {

	}
}
