/*
 * Builds the level map from saved progress: it marks each level button as locked or shows its
 * stars, places the player and boss avatars, and shows or hides the lock overlays on locations.
 * When needMove is set, Setup rewinds the state by one step and starts a timed run (_time counts
 * down from 1) that Update plays out. In that run the avatar follows a Bezier curve from the
 * previous button to the current one, the stars fill in, a boss walks to its next level or pops
 * away, and a newly opened location's balloon lifts off. The map scroll is centred in Setup and
 * again for two frames after activation. The menu also routes to the shop, hot deals, briefing,
 * life refills and location purchases, and keeps discount icons and a shop badge in sync through
 * events it unsubscribes in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class LevelSelectMenu : CurrencyMenu
{
	public ShopMenu shopMenu;
	public LocationMapNew locationMapNew;
	public ScrollRect mapScroll;
	/// <summary>
	/// When true at Setup, the avatar and stars animate from the previous level instead of being
	/// placed at once; it is cleared when that run ends.
	/// </summary>
	public static bool needMove;

	public LevelButtonNew[] buttons;
	public Sprite[] buttonBackSprites;
	public RawImage myAvatar;
	public RawImage hole;
	public FriendAvatar[] friendAvatars;
	public RectTransform[] bossAvatars;
	public Flags flags;
	public LocationLock[] locationLocks;


	/// <summary>
	/// UI for one lockable location; Setup's loop starts at index 1, so entry 0 is never touched
	/// there.
	/// </summary>
	[Serializable]
	public class LocationLock
	{
		public Text starLabels;
		public GameObject unlockButton;
		public RectTransform baloon;
		public RawImage dark;
	}

	/// <summary>
	/// Run progress, counting from 1 down to 0 at 1/2.75 per second, so a full run lasts about 2.75
	/// s; while above 0 it keeps lockInput on.
	/// </summary>
	float _time = 0f;
	LevelButtonNew currButton = null;
	LevelButtonNew prevButton = null;
	/// <summary>
	/// Boss avatar being animated; _bossMoveTo is the button it walks to, or -1 when it shrinks
	/// away instead.
	/// </summary>
	Transform _bossMove = null;
	int _bossMoveTo;

	RectTransform _openBaloon = null;
	RawImage _openLocationDark = null;

	public GameObject lockInput;
	/// <summary>
	/// Update calls that still re-centre the map; set to 2 on activation, so two frames run (2→1,
	/// 1→0).
	/// </summary>
	int _scroll;
	public BriefingMenu briefingMenu;

	/// <summary>
	/// Setup clears _openBaloon, so it must run before the lock fields are assigned below. A
	/// locationNumber of 0 or less only reruns Setup.
	/// </summary>
	public void OpenLocation(int locationNumber, bool hideBoss = true, bool needScroll = false)
	{
		needMove = true;
		Setup(needScroll);

		// Passing hideBoss false keeps the boss animation that Setup just prepared.
		if(_bossMove != null && hideBoss)
		{
			_bossMove.gameObject.SetActive(false);
			_bossMove = null;
		}

		if(locationNumber > 0)
		{
			LocationLock lock_ = locationLocks[locationNumber];

			_openBaloon = lock_.baloon;
			_openLocationDark = lock_.dark;

			if(lock_.baloon.gameObject.activeSelf == false)
			{
				lock_.baloon.gameObject.SetActive(true);
			}
			lock_.dark.gameObject.SetActive(true);
			// An overlay x of 0 matches f = 1 in Update's balloon step, where x = f-1, so the
			// slide starts from this state.
			lock_.dark.material.mainTextureOffset = Vector2.right*0f;
			Rect temp = lock_.dark.uvRect;
			temp.x = 0f;
			lock_.dark.uvRect = temp;


		}


	}

	public override void SetActive(bool value)
	{
		// Only a switch from inactive rebuilds the map, so a repeated SetActive(true) does not
		// restart anything.
		bool needSetup = !gameObject.activeInHierarchy;
		base.SetActive(value);
		if(value && needSetup)
		{
			Setup(true);
			// With no run pending, discounts are handled now; otherwise Update handles them when
			// the run ends.
			if(!needMove)
			{
				Discount.StartNext();
				Discount.RemoveUnavailable();
				if(Discount.isNew)
				{
					Discount.isNew = false;
					OpenHotDeal(Discount.list.Length - 1);
				}
			}
			_scroll = 2;
		}
	}

	public void Setup(bool needScroll = true)
	{
		_openBaloon = null;

		for(int i = 0; i < buttons.Length; ++i)
		{
			// Buttons hold 30 levels per location: i = 47 gives location 1, level 17.
			int m = i/30;
			int n = i%30;

			LevelButtonNew button = buttons[i];

			// A level is reachable if it is the first one, has points, or the level before it has
			// points; for n = 0 that is level 29 of the previous location, so i = 30 checks (0,
			// 29).
			if(i == 0 || APvDZ_Progress.GetLevelPoints(m, n) > 0 || 
				(i > 0 && ((n > 0 && APvDZ_Progress.GetLevelPoints(m, n-1) > 0) ||
					(n == 0 && APvDZ_Progress.GetLevelPoints(m-1, 29) > 0) )))
			{
				if(m < 3)
				{
				GameLogic.SetLevelLocationNumber(n, m);
				}
				// A reachable level with no points shows 0 stars; -1 marks it as locked.
				button.SetStarCount(APvDZ_Progress.GetLevelPoints(m, n) <= 0 ? 0 : APvDZ_Progress.GetLevelStars(m, n));
			}
			else
			{
				button.SetStarCount(-1);
			}
		}

		// The index read back after the loop picks the current button; the previous one is null at
		// index 0.
		int index = GameLogic.levelLocationNumber;
		currButton = buttons[index];
		index--;
		prevButton = index < 0 ? null : buttons[index];

		if(flags != null)
		{
			flags.ShowFlag(index);
		}

		// index1 is the current level's location. If it is still locked, below 3 and affordable in
		// stars, it opens itself through OpenLocation, which reruns Setup; the return stops this
		// pass from repeating that work.
		int index1 = (index + 1)/30;
		if(Upgrade.WasLocationUnlocked(index1) == false && index1 < 3 &&
			APvDZ_Progress.GetStarCount() >= CONST.LOCATION_START_PRICE[index1])
		{
			needMove = true;
			OpenLocation(Upgrade.UnlockNextLocation(true), false, true);
			return;
		}

		Upgrade.CheckUnlock();

		// The current level lies in a locked location, so it stays hidden and the avatar sits on
		// the previous button. With needMove, currButton is cleared, so Update animates only the
		// boss and balloon.
		if(Upgrade.WasLocationUnlocked((index+1)/30) == false)
		{
			currButton.SetStarCount(-1);
			myAvatar.GetComponent<RectTransform>().anchorMax =
				myAvatar.GetComponent<RectTransform>().anchorMin = prevButton.GetComponent<RectTransform>().anchorMax;
			myAvatar.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

			if(needMove)
			{
				_time = 1f;
				currButton = null;
				index--;
			}
		}
		else if(needMove && prevButton != null)
		{
			// Rewinds one step: the previous button shows 0 stars to be filled in, and the current
			// one stays hidden until _time drops to 0.25.
			_time = 1f;
			currButton.SetStarCount(-1);
			prevButton.SetStarCount(0);
			myAvatar.GetComponent<RectTransform>().anchorMax =
				myAvatar.GetComponent<RectTransform>().anchorMin = prevButton.GetComponent<RectTransform>().anchorMax;
			myAvatar.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			// Lowering index makes the boss check below start at the level just completed (a =
			// index+1) rather than the current one.
			index--;
		}
		else
		{
			myAvatar.GetComponent<RectTransform>().anchorMax =
				myAvatar.GetComponent<RectTransform>().anchorMin = currButton.GetComponent<RectTransform>().anchorMax;
			myAvatar.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		}

		_bossMove = null;
		_bossMoveTo = -1;
		// Order must match bossAvatars.
		BOSS_TYPE[] bosses = new BOSS_TYPE[]{BOSS_TYPE.DEFAULT, BOSS_TYPE.DRACULA, BOSS_TYPE.ZOMBOPOLEON, BOSS_TYPE.DYSON, BOSS_TYPE.KING};
		for(int i = 0; i < 5; ++i)
		{
			int a = index+1;
			if(CONST.MUST_BOSS_DIE(bosses[i], a/30, a%30) || CONST.MUST_BOSS_RETIRE(bosses[i], a/30, a%30))
			{
				// A boss standing on a completed level below 88 is animated from there;
				// _bossMoveTo becomes its next die-or-retire level below 120, or stays -1 so
				// Update shrinks it.
				if(APvDZ_Progress.GetLevelPoints(a/30, a%30) > 0 && a < 88)
				{
					bossAvatars[i].gameObject.SetActive(true);
					bossAvatars[i].GetComponent<RectTransform>().anchorMax =
						bossAvatars[i].GetComponent<RectTransform>().anchorMin =
						buttons[a].GetComponent<RectTransform>().anchorMax;
					bossAvatars[i].GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
					_bossMove = bossAvatars[i];

					a++;
					for(; a < 30*4; ++a)
					{
						if(CONST.MUST_BOSS_DIE(bosses[i], a/30, a%30) || CONST.MUST_BOSS_RETIRE(bosses[i], a/30, a%30))
						{
							_bossMoveTo = a;
							break;
						}
					}

					continue;
				}
			}
			// Otherwise the avatar is put on the boss's next die-or-retire level at or after a.
			for(; a < 30*4; ++a)
			{
				if(CONST.MUST_BOSS_DIE(bosses[i], a/30, a%30) || CONST.MUST_BOSS_RETIRE(bosses[i], a/30, a%30))
				{
					bossAvatars[i].gameObject.SetActive(true);
					bossAvatars[i].GetComponent<RectTransform>().anchorMax =
						bossAvatars[i].GetComponent<RectTransform>().anchorMin =
						buttons[a].GetComponent<RectTransform>().anchorMax;
					bossAvatars[i].GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

					break;
				}
			}
			// Hidden when that level is at index 90 or later (this also covers a search that ran
			// out at 120) or already has points.
			if(a >= 30*3 || APvDZ_Progress.GetLevelPoints(a/30, a%30) > 0)
			{
				bossAvatars[i].gameObject.SetActive(false);
			}
		}

		for(int i = 1; i < locationLocks.Length; ++i)
		{
			LocationLock lock_ = locationLocks[i];

			// The unlock button appears once the last level of the previous location has points.
			lock_.unlockButton.SetActive(!(APvDZ_Progress.GetLevelPoints(i-1, 29) <= 0));

			lock_.starLabels.text = APvDZ_Progress.GetStarCount() + "/" + 
				CONST.LOCATION_START_PRICE[i];

			// Only locations 1 and 2 get balloon handling; for a locked one the overlay x is 0 if
			// the previous location is open and 1 if not.
			if(i < 3)
			{
			if(Upgrade.WasLocationUnlocked(i))
			{
				lock_.baloon.gameObject.SetActive(false);
				lock_.dark.gameObject.SetActive(false);
			}
			else
			{
				if(lock_.baloon.gameObject.activeSelf == false)
				{
					lock_.baloon.gameObject.SetActive(true);
				}
					lock_.dark.gameObject.SetActive(true);

					Rect temp = lock_.dark.uvRect;
					temp.x = Upgrade.WasLocationUnlocked(i-1) ? 0f : 1f;
					lock_.dark.uvRect = temp;
			}
			lock_.baloon.anchoredPosition = Vector2.zero;
			}
			else
			{
				lock_.baloon.gameObject.SetActive(false);
			}


		}

		// needMove stays true only if a branch above started a run by setting _time to 1.
		needMove = _time > 0;
		if(needScroll)
		{
			float scr = (float)(Screen.width) / (float)Screen.height;
			float f;
			if(currButton != null)
			{
				f = currButton.GetComponent<RectTransform>().anchorMin.x;
				if(prevButton != null)
				{
					f = 0.5f * (f + prevButton.GetComponent<RectTransform>().anchorMin.x);
				}
			}
			else
			{
				f = prevButton.GetComponent<RectTransform>().anchorMin.x;
			}

			f *= 1.3333334f;
			// Example: anchor 0.3 at a 16:9 screen (scr≈1.778): 0.3·1.3333 = 0.4, 0.4·24/22.22 ≈
			// 0.432, minus 0.037 gives about 0.395.
			f = Mathf.Clamp01(f*24f/(24f-scr) - 0.5f*scr/24f);

			Vector2 v = f*Vector2.right;
			mapScroll.normalizedPosition = v;
			ScrollMap(v);
		}

		// On the first level while CameraHorFOV.needAnim is set, a hole reveal plays and then
		// opens that level's briefing.
		if(currButton == buttons[0] && CameraHorFOV.needAnim == true)
		{
			hole.gameObject.SetActive(true);

			Material material = hole.material;
			material.SetFloat("_Cutoff", 0f);

			StartCoroutine(Hole(1f));
		}
	}

	/// <summary>
	/// Waits two frames, then drives _Cutoff from 1-EaseOutCubic(time) while time counts down. When
	/// it ends, it hides the hole, clears needAnim and opens the briefing for level 0.
	/// </summary>
	IEnumerator Hole(float time)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		Material material = hole.material;
		material.SetFloat("_Cutoff", 0f);

		while(time > 0f)
		{
			time -= Time.deltaTime;
			material.SetFloat("_Cutoff", 1f-Easing.EaseOutCubic(time));

			yield return new WaitForEndOfFrame();
		}

		hole.gameObject.SetActive(false);
		CameraHorFOV.needAnim = false;
		PlayLevel(0);
	}

	public override void Update()
	{
		base.Update();

		lockInput.SetActive(_time > 0f);

		if(--_scroll >= 0)
		{
			float scr = (float)(Screen.width) / (float)Screen.height;
			float f;
			if(currButton != null)
			{
				f = currButton.GetComponent<RectTransform>().anchorMin.x;
				if(prevButton != null)
				{
					f = 0.5f * (f + prevButton.GetComponent<RectTransform>().anchorMin.x);
				}
			}
			else
			{
				f = prevButton.GetComponent<RectTransform>().anchorMin.x;
			}

			f *= 1.3333334f;
			f = Mathf.Clamp01(f*24f/(24f-scr) - 0.5f*scr/24f);

			Vector2 v = f*Vector2.right;
			mapScroll.normalizedPosition = v;
			ScrollMap(v);
		}

		if(_time > 0f)
		{
			_time -= Time.deltaTime/2.75f;
			// Button index of the level just played: location·30 + level − 1.
			int lvl = GameLogic.locationNumber * 30 + GameLogic.levelNumber - 1;

			if(_time <= 0.25f && currButton != null)
			{
				currButton.SetStarCount(0);
			}
			if(_bossMove != null)
			{
				if(_bossMoveTo >= 0)
				{
					// The boss covers four levels over the run, and smoothstep is applied twice to
					// the fraction. At _time 0.5, f = lvl+2 and the eased value is 1, which puts
					// it exactly on buttons[lvl+2].
					float f = lvl + 4f*(1f-_time);
					LevelButtonNew button = buttons[Mathf.FloorToInt(f+1f)], 
						button2 = buttons[Mathf.FloorToInt(f)];
					f = 1f-f%1f;
					f = (3f-2f*f)*f*f;
					f = (3f-2f*f)*f*f;
					_bossMove.position = CalculateBezier(button.transform.position, button2.transform.position,
						button.inTangent.transform.position, button2.outTangent.transform.position, f);
				}
				else
				{
					float f = 1f-_time;
					// The scale starts at 1, peaks at 1.5 when f = 0.1 and reaches 0 near f ≈
					// 0.27; Max clamps it there.
					f = 10f*f-50f*f*f + 1f;
					_bossMove.localScale = (Vector3.up + Vector3.right)*Mathf.Max(f, 0f) + Vector3.forward;
				}
			}

			if(_openBaloon != null)
			{
				// Triple smoothstep of _time: the balloon rises to 1300 as _time nears 0, while
				// the overlay's x slides from 0 to -1 and it hides at f = 0.
				float f = Mathf.Max(_time, 0f);
				f = (3f-2f*f)*f*f;
				f = (3f-2f*f)*f*f;
				f = (3f-2f*f)*f*f;
				_openBaloon.anchoredPosition = Vector3.up*1300f*(1f-f);

				_openLocationDark.gameObject.SetActive(f > 0f);
				Rect temp = _openLocationDark.uvRect;
				temp.x = f-1f;
				_openLocationDark.uvRect = temp;
			}

			// A run with no current button (locked location) ends early, once _time drops below
			// 0.725.
			if(_time <= 0f || (_time < 0.25f + 0.475f && currButton == null))
			{
				_time = 0f;
				needMove = false;

				if(currButton != null)
				{
					Discount.StartNext();
					Discount.RemoveUnavailable();
					if(Discount.isNew)
					{
						Discount.isNew = false;
						OpenHotDeal(Discount.list.Length - 1, () => { } );
					}
				}

				if(_bossMove != null)
				{
					if(_bossMoveTo >= 0)
					{
						// The walking boss snaps onto its target, and a shrinking boss is hidden.
						_bossMove.position = buttons[_bossMoveTo].transform.position;
					}
					else
					{
						_bossMove.gameObject.SetActive(false);
					}
				}
			}

			if(currButton != null)
			{
				// Stars fill as min(earned, (1-_time)·5): at _time 0.6 that is at most 2. A
				// location's last level with no boss moving shows them all at once.
				if((lvl+1) % 30 == 0 && _bossMove == null)
				{
					prevButton.SetStarCount(APvDZ_Progress.GetLevelStars(lvl/30, lvl%30));
				}
				else
				{
					prevButton.SetStarCount(Mathf.Min(APvDZ_Progress.GetLevelStars(lvl/30, lvl%30), (int)((1f - _time)*5f)));
				}

				LevelButtonNew button = currButton, button2 = prevButton;
				float f = _time;
				// Smoothstep of _time: 1 puts the avatar on the previous button and 0 on the
				// current one. The curve is shifted left by 0.75, scaled by screen height/1280 and
				// the canvas scale factor.
				f = (3f-2f*f)*f*f;
				myAvatar.transform.position = CalculateBezier(button.transform.position, button2.transform.position,
					button.inTangent.transform.position, button2.outTangent.transform.position, f) -
					Vector3.right*0.75f/(Screen.height / 1280f / CanvasScalerAM.scaleFactor);
					
				float f2 = 1f-f;
				// Weights f⁸ and (1-f)⁸ pull the avatar exactly onto a button at either end
				// without the shift; at f = 0.5 each weight is about 0.004.
				f *= f; f *= f; f *= f;
				f2 *= f2; f2 *= f2; f2 *= f2;
				myAvatar.transform.position = myAvatar.transform.position*(1f-f2-f) + f2*button.transform.position + f*button2.transform.position;
			}
		}
	}

	public void OnEnable()
	{
		locationMapNew.gameObject.SetActive(true);
	}

	/// <summary>
	/// The map is shown and hidden together with this menu; the null check allows for the map being
	/// gone already.
	/// </summary>
	public void OnDisable()
	{
		if(locationMapNew != null)
		{
			locationMapNew.gameObject.SetActive(false);
		}
	}

	public void OpenShop(int tab)
	{
		shopMenu.OpenWithBack(this);
		shopMenu.OpenTab(tab);
	}

	public void ScrollMap(Vector2 value)
		{
		float scr = (float)(Screen.width) / (float)Screen.height;
		// Turns the normalized x into the map's own offset: value 0 at scr≈1.778 gives
		// (−0.889+0.5)·10.24 ≈ −3.98.
		float f = (value.x*(scr-24f) - 0.5f*scr + 0.5f)*10.24f;
		locationMapNew.Scroll(f);
		}

	public void PlayLevel(int number)
	{
		Debug.Log("PlayLevel "+number);
		briefingMenu.Setup(number);
		briefingMenu.OpenWithBack(this);
	}

	/// <summary>
	/// Cubic Bezier through outPoint at value 0 and inPoint at value 1, with the two tangents as
	/// the inner control points.
	/// </summary>
	static Vector3 CalculateBezier(Vector3 outPoint, Vector3 inPoint, Vector3 outTangent, Vector3 inTangent, float value)
	{
		float f = 1f-value;
		return f*f*f*outPoint + 3f*(f*f*value*outTangent + f*value*value*inTangent) + value*value*value*inPoint;
	}

	public WaitMenu healthMenu;
	public WaitMenu waitMenu;

	public void ShowLifes()
	{
		// On confirm, 2 medals refill lives; if medals fall short, a video dialog grants 10 medals
		// and does not refill.
		healthMenu.Show(string.Empty, string.Empty, false, false, true, this, (result) => 
			{
				if(result)
				{
					if(Upgrade.SpendMedals(2))
		{

					Upgrade.SetMaxLifes();

				}
				else
				{
						DXAdTool.Instance?.ShowVideoDia("奖章不足\n是否观看视频免费领取10奖章？", () => {
							Upgrade.AddMedals (10);
						}, null, "确定", "不了", "提示");
				}
				}
			});
	}

	public override void Awake()
	{
		// Subscribing first and then calling OnChange shows the current discounts straight away.
		base.Awake();

		Discount.onChange += OnChange;
		OnChange(Discount.list);
	}

	public MainMenu mainMenu;
	public override void ClickBackButton()
	{
		// Acts only when this is the top popup, or the active non-popup menu with no popup open.
		if((popup && _activePopupMenu == this) ||
			(_activePopupMenu == null && !popup && _activeMenu == this))
		{
			mainMenu.Open();
		}
	}

	public Image[] buttonIcons;
	public Sprite[] buttonIconSprites;

	void OnChange(Discount[] discounts)
{
		Debug.Log(discounts.Length);
		// Up to two discount slots: a slot shows an icon chosen by its discount type, and a slot
		// with no discount is hidden.
		for(int i = 0; i < 2; ++i)
		{
			if(discounts.Length >= i+1)
			{
				buttonIcons[i].transform.parent.gameObject.SetActive(true);
				buttonIcons[i].sprite = buttonIconSprites[(int)(discounts[i].type)];
			}
			else
			{
				buttonIcons[i].transform.parent.gameObject.SetActive(false);
			}
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		Discount.onChange -= OnChange;
		Upgrade.onChangeCoins -= OnChangeCoins;
	}

	public HotDealMenu hotDealMenu;

	public void OpenHotDeal(int index)
	{
		OpenHotDeal(index, null);
	}

	public void OpenHotDeal(int index, Action callback)
	{
		hotDealMenu.Show(index, this, callback);
	}

	public WaitMenu openLocationWindow;

	/// <summary>
	/// A call with a single int picks this overload over the one with optional parameters; the
	/// caption comes from localized entry index+93.
	/// </summary>
	public void OpenLocation(int index)
	{
		openLocationWindow.Show(
			LocalizedTexts.values[index + 93].values[(int)Localization_APvDZ.language],
			APvDZ_Progress.GetStarCount() + "/" + CONST.LOCATION_START_PRICE[index],
			false, true, true, this, (result) => 
				{
					if(result)
					{
						BuyUnlock();
					}
				});
	}

	/// <summary>
	/// Returns false when coins fall short; otherwise it unlocks the next location and plays its
	/// balloon animation.
	/// </summary>
	bool _BuyUnlock()
	{
		int price = CONST.PRICE_SPEC[8];

		if(Upgrade.SpendCoins(price))
		{
			OpenLocation(Upgrade.UnlockNextLocation(false), true, false);
			return true;
		}

		return false;
	}

	void BuyUnlock()
	{
		if(!_BuyUnlock())
		{
				// The video reward only adds 5000 coins; the purchase is not retried.
				DXAdTool.Instance?.ShowVideoDia("金币不足\n是否观看视频免费领取5000金币？", () => {
					Upgrade.AddCoins (5000);
			}, null, "确定", "不了", "提示");
		}
	}

	void BuyPlantOrPowerup(int price, Func<bool> buyFunc)
	{
		// n is the coin shortfall. The first of packs 0–4 whose amount covers it is offered, and
		// if none does, nothing is shown.
		int n = price - Upgrade.GetCoins();
		for(int i = 0; i <= 4; ++i)
		{
			if(n <= CONST.PRICE_COINS[i])
			{
				int item = i;
				// The localized text is split on newlines into four parts, and the shortfall and
				// pack size are placed between them.
				string[] texts = LocalizedTexts.GetValue(TEXT_ID.NOT_ENOUGH_TEXT).Split(new char[]{'\n'});
				waitMenu.Show(LocalizedTexts.GetValue(TEXT_ID.NOT_ENOUGH_CAPTION), texts[0] + n + texts[1] + "\n" +
					texts[2] + CONST.PRICE_COINS[i] + texts[3],
					false, true, true, this, (ok) =>
						{
							if(ok)
							{
								Action<bool, int> callback = (success, value1) =>
								{
									if(success)
									{
										waitMenu.SetActive(false);
										// value1 comes back from BuyItem and picks which pack's
										// coins are added before buyFunc runs.
										int value = CONST.PRICE_COINS[value1];
										Upgrade.AddCoins(value);
										buyFunc();
									}
									else
									{
										waitMenu.Show(LocalizedTexts.GetValue(TEXT_ID.PROC_FAIL), LocalizedTexts.GetValue(TEXT_ID.PROC_REQUEST_FAIL),
											false, true, false, this, (result) => waitMenu.SetActive(false));
									}
								};

								waitMenu.Show(LocalizedTexts.GetValue(TEXT_ID.PROC_WAIT), LocalizedTexts.GetValue(TEXT_ID.PROC_REQUEST),
									true, false, false, this, null);
								waitMenu.BuyItem((APvDZ_ITEM)item, callback);
							}
						});
				break;
			}
		}
	}

	public Text shopCount;

	public override void Start()
	{
		base.Start();

		// Refreshes the badge before subscribing, so it is correct from the start.
		OnChangeCoins(Upgrade.GetCoins());
		Upgrade.onChangeCoins += OnChangeCoins;
	}

	protected void OnChangeCoins(int value)
	{
		// Counts the shop specials and plants affordable with value coins; the badge hides at 0.
		int count = Upgrade.GetShopEnabledSpecCount(value) + 
			Upgrade.GetShopEnabledPlantCount(value);
		shopCount.transform.parent.gameObject.SetActive(count > 0);
		shopCount.text = count.ToString();
	}
}
