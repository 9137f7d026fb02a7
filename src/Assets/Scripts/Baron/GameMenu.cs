/*
 * Runs the in-game HUD. It shows wave markers and an eased progress bar, sets boss icons, shows
 * carrot kill checks and handles powerup buttons. It opens sub-menus (pause, win/lose, hints,
 * purchases, temporary upgrades) and pauses GameLogic while they are shown, unpausing in their
 * callbacks. SetBoss builds the carrot check row that SetCarrotKillCount later fills in order.
 * InitWaves resets the bar and the powerup buttons for a new level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameMenu : BaseMenu
{
	public PauseMenu pauseMenu;
	public WinLoseMenu winLoseMenu;

	public RectTransform toolbarWave;
	public Slider[] sliders;
	public Image[] progressIcons;
	public Sprite[] progressIconSprites;
	RectTransform[] _waves;
	public Image carrotCheck;
	public Sprite[] carrotCheckSprites;
	Image[] _carrotChecks;
	int _killCarrotNumber = 0;
	public HintMenu hintMenu;
	public PowerupButton[] powerupButton;
	public GameObject powerupHintBack;
	public BuyPowerupMenu buyPowerupMenu;
	public AdditionalLifeMenu additionalLifeMenu;
	public AchievementsNewWindow achievementsNewWindow;
	public TempUpgradeMenu tempUpgradeMenu;
	public Button earthQuakeButton;

	float _progressTarget = 1f;
	float _progressCurrent = 1f;

	/// <summary>
	/// Pausing is refused while any powerup hint is visible, since SetPowerupHint controls pause
	/// then.
	/// </summary>
	public void Pause()
	{
		bool canPause = true;
		foreach(var item in powerupButton) {
			if(item.hint.activeSelf) {
				canPause = false;
				break;
			}
		}
		if(canPause) {
			GameLogic.Pause();
			pauseMenu.OpenWithBack(this);
		}
	}

	public void PrepareGameOver(int points, int coins, bool newHighScore)
	{
		winLoseMenu.Setup(points, coins, newHighScore);
	}
	
	public void GameOver(bool win)
	{
		Debug.Log(win);
		winLoseMenu.OpenWithBack(this);
		if(win) {
			foreach(var item in powerupButton) {
				item.WinLevel();
			}
		}
	}

	public override void ClickBackButton()
	{
		// Reacts only when this menu is the active popup, or the active menu with no popup open.
		if((popup && _activePopupMenu == this) || (_activePopupMenu == null && !popup && _activeMenu == this)) {
			Pause();
		}
	}
	
	public void InitWaves(float[] waves)
	{
		toolbarWave.gameObject.SetActive(true);
		// Old markers are destroyed so repeated calls do not stack clones.
		if(_waves != null) {
			foreach(var item in _waves) {
				Destroy(item.gameObject);
			}
			_waves = null;
		}
		List<RectTransform> components = new List<RectTransform>();
		// The last wave value is the total and gets no marker; waves {10, 20, 40} place markers at
		// anchors 0.75 and 0.5 from the left.
		for(int i = 0; i < waves.Length - 1; i++) {
			RectTransform clone = Instantiate(toolbarWave);
			clone.parent = toolbarWave.parent;
			clone.localScale = Vector3.one;
			clone.anchorMax = clone.anchorMin = new Vector2(1f - waves[i] / waves[waves.Length - 1], 1f);
			clone.anchoredPosition = Vector2.zero;
			components.Add(clone);
		}
		_waves = components.ToArray();
		// The template stays hidden and only its clones are shown.
		toolbarWave.gameObject.SetActive(false);
		_progressTarget = 1f;
		_progressCurrent = 1f;

		foreach(var item in powerupButton) {
			item.Reset();
		}
	}
	
	public void SetProgress(float value)
	{
		// Stores the inverted clamped value; Update eases the bar toward it.
		value = 1f - Mathf.Clamp(value, 0f, 1f);
		_progressTarget = value;
	}

	public override void Update()
	{
		base.Update();
		float dif = _progressCurrent - _progressTarget;
		// The bar moves at most 0.1 per second, so going from 1 to 0.5 takes 5 seconds; sliders[1]
		// shows the complement.
		dif = Mathf.Clamp(dif, -0.1f * Time.deltaTime, 0.1f * Time.deltaTime);
		_progressCurrent -= dif;
		sliders[0].value = _progressCurrent;
		sliders[1].value = 1f - _progressCurrent;
	}

	public void SetBoss(BOSS_TYPE value)
	{
		int index = 0;
		sliders[0].gameObject.SetActive(false);
		sliders[1].gameObject.SetActive(false);
		// Each boss picks an icon sprite index; NONE shows the first slider only when boxPoints is
		// positive.
		switch(value) {
			case BOSS_TYPE.NONE:
			index = 13;
			if(GameLogic.boxPoints > 0f) {
				index = 7;
				sliders[0].gameObject.SetActive(true);
			} else
				sliders[1].gameObject.SetActive(true);
			break;
			case BOSS_TYPE.DEFAULT:
			index = 14;
			sliders[0].gameObject.SetActive(true);
			break;
			case BOSS_TYPE.TOMATO:
			index = 12;
			sliders[0].gameObject.SetActive(true);
			break;
			case BOSS_TYPE.CORN:
			index = 11;
			sliders[0].gameObject.SetActive(true);
			break;
			case BOSS_TYPE.EGGPLANT:
			index = 10;
			sliders[0].gameObject.SetActive(true);
			break;
			case BOSS_TYPE.ZOMBOPOLEON:
			index = 1;
			sliders[0].gameObject.SetActive(true);
			break;
			case BOSS_TYPE.DYSON:
			index = 8;
			sliders[0].gameObject.SetActive(true);
			break;
			case BOSS_TYPE.KING:
			index = 6;
			sliders[0].gameObject.SetActive(true);
			break;
			case BOSS_TYPE.PUMPKIN:
			index = 3;
			sliders[0].gameObject.SetActive(true);
			break;
			case BOSS_TYPE.CUCUMBER:
			index = 2;
			sliders[0].gameObject.SetActive(true);
			break;
			case BOSS_TYPE.PEPPER:
			index = 4;
			sliders[0].gameObject.SetActive(true);
			break;
			case BOSS_TYPE.PEAS:
			index = 16;
			sliders[0].gameObject.SetActive(true);
			break;
			case BOSS_TYPE.FROGGY:
			index = 5;
			sliders[0].gameObject.SetActive(true);
			break;
			case BOSS_TYPE.DRACULA:
			index = 9;
			sliders[0].gameObject.SetActive(true);
			break;
			case BOSS_TYPE.SECRET:
			index = 13;
			sliders[0].gameObject.SetActive(true);
			break;
		}
		for(int i = 0; i < progressIcons.Length; i++) {
			progressIcons[i].sprite = progressIconSprites[index];
		}
		if(_carrotChecks != null) {
			foreach(var item in _carrotChecks) {
				Destroy(item.transform.parent.gameObject);
			}
			_carrotChecks = null;
		}
		// The template row is enabled while cloning, so the clones start active, and is hidden
		// again afterwards.
		carrotCheck.transform.parent.gameObject.SetActive(true);
		_killCarrotNumber = 0;
		if(GameLogic.carrotKillCount > 0) {
			sliders[1].gameObject.SetActive(false);
			List<Image> components = new List<Image>();
			int carrotNumber = 0;
			// One check row is built per carrot appearance, each 160 units further left, with its
			// check image hidden until filled.
			foreach(var item in GameLogic.enemyAppearances) {
				if(item.enemyType == ENEMY_TYPE.CARROT) carrotNumber++;
			}
			for(int i = 0; i < carrotNumber; i++) {
				RectTransform clone = (RectTransform)Instantiate(carrotCheck.transform.parent);
				clone.parent = carrotCheck.transform.parent.parent;
				clone.localScale = Vector3.one;
				clone.anchoredPosition = -Vector2.right * 160f * i - Vector2.up * 36f;
				Image check = clone.GetChild(0).GetComponent<Image>();
				components.Add(check);
				check.gameObject.SetActive(false);
			}
			_carrotChecks = components.ToArray();
		}
		carrotCheck.transform.parent.gameObject.SetActive(false);
		// When levelLocationNumber is -31, both sliders stay hidden.
		if(GameLogic.levelLocationNumber == -31) {
			sliders[0].gameObject.SetActive(false);
			sliders[1].gameObject.SetActive(false);
		}
	}

	public void SetCarrotKillCount(bool kill)
	{
		// Fills checks left to right, using sprite 0 for a kill and 1 for a miss; calls must not
		// outnumber the rows built by SetBoss.
		_carrotChecks[_killCarrotNumber].gameObject.SetActive(true);
		_carrotChecks[_killCarrotNumber].sprite = !kill ? carrotCheckSprites[1] : carrotCheckSprites[0];
		_killCarrotNumber++;
	}

	public void SetHint(int index)
	{
		GameLogic.Pause();
		hintMenu.Show(index, this, delegate(bool result) {
			GameLogic.UnPause();
		});
	}

	public void UsePowerup(int value)
	{
		// Uses an extra charge from the button or an upgrade charge; if neither is available, the
		// purchase menu opens and a successful buy retries this method.
		if(powerupButton[value].UseExtra() || Upgrade.UseSpec(value)) {
			switch(value) {
				case 0:
				GameLogic.Annihilation();
				break;
				case 1:
				// Points scale with the number of enemies slowed.
				GameLogic.AddPoints(BaseEnemy.SlowdownAll() * CONST.SLOWDOWN_POINTS, "SLOWDOWN ENEMIES");
				GameLogic.TakeBonus(BONUS_TYPE.FROZE);
				Enemies.Untouchable();
				powerupButton[value].SetLockTime();
				break;
				case 2:
				GameLogic.AddPoints(Fertilizer.RestoreHealth() * CONST.FIRST_AID_POINTS, "RESTORE HEALTH");
				break;
			}
			// Closes any hint, which also unpauses the game.
			SetPowerupHint(-1);
		} else {
			GameLogic.Pause();
			buyPowerupMenu.Show(value, this, delegate(bool result) {
				if(result) UsePowerup(value);
				GameLogic.UnPause();
			});
		}
	}

	public void ShowAdditionalLife()
	{
		additionalLifeMenu.Open();
	}

	public void ShowGotAchievement()
	{
		achievementsNewWindow.Show(this);
	}

	public void ShowTempUpgrade(int index, int value)
	{
		GameLogic.Pause();
		tempUpgradeMenu.Show(index, value, string.Empty, this, delegate(bool obj) {
			GameLogic.UnPause();
		});
	}

	public void EarthQuake()
	{
		GameLogic.Earthquake();
	}

	public void SetPowerupHint(int index)
	{
		if(index < 0) {
			powerupHintBack.SetActive(false);
			foreach(var item in powerupButton) {
				item.hint.SetActive(false);
			}
			GameLogic.UnPause();
		} else {
			powerupHintBack.SetActive(true);
			powerupHintBack.transform.SetAsLastSibling();
			powerupButton[index].transform.SetAsLastSibling();
			powerupButton[index].hint.SetActive(true);
			// Showing a hint grants the button an extra charge and pauses until the powerup is
			// used.
			powerupButton[index].AddExtra();
			GameLogic.Pause();
		}
	}

	public override void SetActive(bool value)
	{
		base.SetActive(value);
		if(value) {
			foreach(var item in powerupButton) {
				item.Update();
			}
		}
	}
}
