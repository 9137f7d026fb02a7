/*
 * Runs the end-of-level results screen. Setup stores the score and coins and resets the display;
 * Update then animates the points, coins and three star fills through a phase enum until it
 * reaches END, optionally stamping a new high score. OnEnable and OnDisable snap the display to
 * its final values, and the buttons call OnDisable then OnEnable to skip the animation before
 * acting. The continue, restart and level-select buttons may first show a shop offer chosen by
 * PrepearShowOffer, and otherwise load the map or restart the level. Buying a temporary upgrade
 * without enough coins falls back to buying a coin pack.
 */
using UnityEngine;

using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

public class WinLoseMenu : BaseMenu { 
	public Text caption ;
	public Text pointsCount ;
	public Text coinsCount ;
	public Image[] stars ;
	public ParticleSystem[] starFXs ;
	public Image newHighScore ;
	public Animation stampAnim ;
	/// <summary>
	/// Setup uses entry 0 for a win and entry 1 for a loss; Start also widens entries 0 to 2 and
	/// activates entry 3, so at least four entries are needed.
	/// </summary>
	public GameObject[] winOrLose ;

	public BaseMenu loadingMenu ;

	/// <summary>
	/// Starts at END so that Update does nothing until Setup has run.
	/// </summary>
	private WIN_LOSE_PHASE _phase = WIN_LOSE_PHASE.END ;
	private int _points = 0 ;
	private int _coins = 0 ;
	private bool _newHighScore = false ;
	private float _time = 0 ;
	/// <summary>
	/// Ranges from 0 up to 3.25. The value 3.25 is used only when the top threshold is reached, and
	/// it lets the points counter finish in the last quarter of the animation.
	/// </summary>
	private float _starCount = 1 ;
	public Animation doubleCoinsAnim ;
	private bool _doubleCoins = true ;
	public ShopMenu shopMenu ;
	public TempUpgradeMenu tempUpgradeMenu ;
	public WaitMenu healthMenu ;
	public WaitMenu waitMenu ;
	public SuccessMenu successMenu ;
	public WaitMenu proposalMenu ;
	public Sprite[] proposalSprites ;
	/// <summary>
	/// Static, so it is shared by every instance and kept across scene loads. On each loss it
	/// cycles 1, 2, 0.
	/// </summary>
	static int loseCountFullScreen = 0;

	/// <summary>
	/// Must be called before the menu is shown. It converts points into a fractional star count,
	/// zeroes the stars and counters, and picks the win or lose panel.
	/// </summary>
	public void Setup( int points, int coins, bool newHighScore ) {
		_points = points ;
		_coins = coins ;
		_newHighScore = newHighScore ;
		_doubleCoins = Upgrade.doubleCoins ;
		_time = 0 ;
		// With zero or negative points there is nothing to animate, so the screen starts already
		// finished.
		_phase = _points > 0 ? WIN_LOSE_PHASE.COINS_START : WIN_LOSE_PHASE.END;
		_starCount = 3 ;
		// Linear between thresholds. With prices 100, 200 and 400: 50 points gives 0.5, 300 gives
		// 2 + 100/200 = 2.5, and 400 or more gives 3.25.
		if( _points >= CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,2] )
			_starCount = 3.25f ;
		else if( _points >= CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,1] )
			_starCount = 2 + (float)( _points - CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,1] ) / (float)( CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,2] - CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,1] ) ;
		else if( _points >= CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,0] )
			_starCount = 1 + (float)( _points - CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,0] ) / (float)( CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,1] - CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,0] ) ;
		else
			_starCount = (float)_points / (float)CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,0] ;
		if( stars != null && stars.Length == 3 ) {
			for( int i = 0 ; i < 3 ; i++ ) {
				stars[i].fillAmount = 0 ;
			}
		}
		pointsCount.text = "0" ;
		coinsCount.text = "0" ;
		this.newHighScore.color = Color.clear ;
		for( int i = 0 ; i < 2 ; i++ )
			winOrLose[i].SetActive( ( i == 0 ) != ( points <= 0 ) ) ;
		// Uses the first line of the localized header, followed by the 1-based level number.
		caption.text = LocalizedTexts.GetValue( TEXT_ID.WIN_LOSE_HEADER ).Split( '\n' )[0] + ( GameLogic.levelLocationNumber + 1 ) ;
		doubleCoinsAnim.gameObject.SetActive( false ) ;
	}

	/// <summary>
	/// Each frame advances the active phase. COINS_START counts points, coins and stars up.
	/// STAMP_START waits 0.33 s for the stamp animation.
	/// </summary>
	public override void Update() {
		base.Update() ;
		if( _phase == WIN_LOSE_PHASE.END ) {
			return ;
		}
		switch( _phase ) {
			case WIN_LOSE_PHASE.COINS_START :
				// Until _time reaches 1, each star takes 0.6 s to fill (2.5 stars take 1.5 s).
				// After that, time runs in real seconds to pace the double-coins step.
				if (_time > 1)
				{
					_time += Time.deltaTime;
				}
				else
				{
					_time += Time.deltaTime / ( 0.6f * _starCount ) ;
				}
				float starCounter = _starCount * Mathf.Min( _time, 1 ) ;
				float pointsCounter ;
				// Maps the animated star position back to points using the same thresholds. With
				// prices 100, 200 and 400, a starCounter of 1.5 gives 100 + 100 × 0.5 = 150. Above
				// 3, the factor 4 stretches the final 0.25 star over the points beyond the top
				// price.
				if( starCounter < 1 ) pointsCounter = starCounter * CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,0] ;
				else if( starCounter >= 3 ) pointsCounter = CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,2] + (_points-CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,2])*(starCounter-3)*4;
				else pointsCounter = CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,(int)starCounter-1] + ( CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,(int)starCounter] - CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,(int)starCounter-1] ) * ( starCounter % 1 ) ;
				pointsCounter = (int)pointsCounter;
				pointsCount.text = pointsCounter.ToString() ;
				// With double coins, the first second counts up to half the coins. At 1 s the
				// double animation starts once. From 2 s to 3 s the count goes from half to the
				// full amount.
				if( !_doubleCoins ) {
					coinsCount.text = ((int)( _time * _coins ) ).ToString() ;
				} else if( _time < 1 ) {
					coinsCount.text = ((int)( _time * _coins * 0.5f ) ).ToString() ;
				} else if( !doubleCoinsAnim.gameObject.activeSelf ) {
					doubleCoinsAnim.gameObject.SetActive( true ) ;
					doubleCoinsAnim.Play() ;
				} else if( _time > 2 ) {
					coinsCount.text = (int)( ( _time - 1 ) * 0.5f * _coins ) + "" ;
				}
				for( int i = 0 ; i < 3 ; i++ ) {
					// Compared after the update so that each star's effect and sound fire only on
					// the frame its fill crosses 1.
					bool wasFull = stars[i].fillAmount >= 1 ;
					// Each star fills across its own threshold band. Image clamps fillAmount to
					// 0..1, so earlier stars stay full and later ones stay empty.
					stars[i].fillAmount = i <= 0 ? pointsCounter / CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,i] : ( pointsCounter - CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,i-1] ) / ( CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,i] - CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,i-1] ) ;
					float rest = _starCount - i ;
					if( i < _starCount ) {
							// Keeps the final fill of a partial star between the threshold and 1
							// minus the threshold. With a threshold of 0.1, a remainder of 0.95
							// shows as 0.9 and one of 0.05 shows as 0.1.
							if( rest > 1 - CONST.STAR_TRESHOLD && rest < 1 )
								stars[i].fillAmount *= ( 1 - CONST.STAR_TRESHOLD ) / rest ;
							else if( rest < CONST.STAR_TRESHOLD && rest > 0 )
								stars[i].fillAmount *= CONST.STAR_TRESHOLD / rest ;
					}
					if( !wasFull && stars[i].fillAmount >= 1 ) {
						starFXs[i].Play() ;
						starFXs[i].GetComponent<AudioSource>().Play() ;
					}
				}
				// The animation ends at 1 s, or at 3 s when coins are doubled. The counters are
				// then set to their exact final values, because the per-frame values are
				// truncated.
				if( _time >= ( !_doubleCoins ? 1 : 3 ) ) {
					_time = 0 ;
					if( _newHighScore ) {
						_phase = WIN_LOSE_PHASE.STAMP_START ;
						newHighScore.color = Color.clear ;
						stampAnim.gameObject.SetActive( true ) ;
						stampAnim.Rewind( "stamp" ) ;
						stampAnim.Play() ;
						stampAnim.GetComponent<AudioSource>().Play() ;
					} else {
						_phase = WIN_LOSE_PHASE.END ;
					}
					pointsCount.text = _points.ToString() ;
					coinsCount.text = _coins.ToString() ;
					if( stars != null && stars.Length == 3 ) {
						for( int i = 0 ; i < 3 ; i++ ) {
							stars[i].fillAmount = i <= 0 ? (float)_points / (float)CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,i] : ( (float)_points - CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,i-1] ) / ( CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,i] - CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,i-1] ) ;
							float rest = _starCount - i ;
							if( i < _starCount ) {
								if( rest > 1 - CONST.STAR_TRESHOLD && rest < 1 )
									stars[i].fillAmount *= ( 1 - CONST.STAR_TRESHOLD ) / rest ;
								else if( rest < CONST.STAR_TRESHOLD && rest > 0 )
									stars[i].fillAmount *= CONST.STAR_TRESHOLD / rest ;
							}
						}
					}

					Review_APvDZ.Leave( GameLogic.levelLocationNumber ) ;
				}
			break ;
			// Waits for the stamp before the high-score image becomes visible.
			case WIN_LOSE_PHASE.STAMP_START :
				_time += Time.deltaTime ;
				if( _time >= 0.33f ) {
					_time = 0 ;
					_phase = WIN_LOSE_PHASE.COINS_START ;
					_phase = WIN_LOSE_PHASE.END ;
					newHighScore.color = Color.white ;
				}
			break ;
		}
	}
	
	/// <summary>
	/// Restores the finished star fills and the double-coins badge whenever the menu is shown again
	/// after the animation has ended.
	/// </summary>
	public void OnEnable() {
		if( _newHighScore && _phase == WIN_LOSE_PHASE.STAMP_START )
			newHighScore.color = Color.white ;
		if( _phase == WIN_LOSE_PHASE.END ) {
			for( int i = 0 ; i < 3 ; i++ ) {
				stars[i].fillAmount = i <= 0 ? (float)_points / CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,i] : ( (float)_points - CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,i-1] ) / ( CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,i] - CONST.STAR_PRICE[GameLogic.locationNumber,GameLogic.levelNumber,i-1] ) ;
				float rest = _starCount - i ;
				if( i < _starCount ) {
					if( rest > 1 - CONST.STAR_TRESHOLD && rest < 1 )
						stars[i].fillAmount *= ( 1 - CONST.STAR_TRESHOLD ) / rest ;
					else if( rest < CONST.STAR_TRESHOLD && rest > 0 )
						stars[i].fillAmount *= CONST.STAR_TRESHOLD / rest ;
				}
			}
			doubleCoinsAnim.gameObject.SetActive( _doubleCoins ) ;
		}

		// The hint appears only after a win on level index 4 while the sunflower upgrade is still
		// at 0. OpenShop uses the same condition.
		hint.SetActive(GameLogic.levelLocationNumber == 4 && Upgrade.GetValue(UPGRADE_ENTITY.SUNFLOWER) < 1 && GameLogic.isEnd && !GameLogic.isLose);

    if(_points <= 0)doubleCoinsAnim.gameObject.SetActive(false);
	}

	/// <summary>
	/// Puts the screen into its finished state and stops the star effects. Calling it directly
	/// skips the remaining animation.
	/// </summary>
	public void OnDisable() {
		pointsCount.text = _points.ToString() ;
		coinsCount.text = _coins.ToString() ;
		newHighScore.color = Color.white ;
		stampAnim.gameObject.SetActive( false ) ;
		_phase = WIN_LOSE_PHASE.END ;
		for( int i = 0 ; i < 3 ; i++ ) {
			starFXs[i].Stop() ;
			starFXs[i].Clear() ;
		}
		if( _points > 0 ) {
			Review_APvDZ.Leave( GameLogic.levelLocationNumber ) ;
		}
		doubleCoinsAnim.gameObject.SetActive( false ) ;
	}
	
	/// <summary>
	/// Passes false, so the loss thresholds and the loss counter decide whether an offer appears.
	/// </summary>
	public void OpenLevelSelect() {
		SHOP_ITEM offerIndex = PrepearShowOffer( false ) ;
		if( offerIndex != SHOP_ITEM.UNKNOWN ) {
			// Ends the count-up animation so that the results look final behind the popup.
			OnDisable() ;
			OnEnable() ;
			proposalMenu.camoline.sprite = proposalSprites[(int)offerIndex] ;
			proposalMenu.Show( LocalizedTexts.GetValue( TEXT_ID.HARD_POPUP_HEADER ),
			                  LocalizedTexts.GetValue( TEXT_ID.HARD_POPUP_TEXT ).Replace( "#", ShopDesc.list[(int)offerIndex].offerName.values[(int)Localization_APvDZ.language] ),
			                  true, true, true, this, delegate( bool result ) {
				if( result ) {
					OpenShopOffer( offerIndex ) ;
				} else {
					GoToMap() ;
				}
			} ) ;
		} else {
			GoToMap() ;
		}
	}

  /// <summary>
  /// Subscribes to coin changes so that the shop badge stays current. OnDestroy removes the
  /// handler.
  /// </summary>
  public void Start()
  {
    OnChangeCoins(Upgrade.GetCoins());
    Upgrade.onChangeCoins += OnChangeCoins;
    for (int i = 0; i < 3; i++)
    {
      RectTransform tf = winOrLose[i].GetComponent<RectTransform>();
      tf.sizeDelta = new Vector2(1400, tf.sizeDelta.y);
    }
    winOrLose[3].SetActive(true);

    (hint.transform.GetChild(0) as RectTransform).anchoredPosition = new Vector2(-382, -518);
  }

  public void OnDestroy()
  {
    Upgrade.onChangeCoins -= OnChangeCoins;
  }

  #region on Change coins
  /// <summary>
  /// Shows how many shop specials and plants the given coin amount can buy, and hides the badge
  /// when that number is zero.
  /// </summary>
  protected void OnChangeCoins(int value)
  {
    int result = Upgrade.GetShopEnabledSpecCount(value) + Upgrade.GetShopEnabledPlantCount(value);
    shopCount.transform.parent.gameObject.SetActive(result > 0);
    shopCount.text = result.ToString();
  }
  #endregion


  /// <summary>
  /// For the sunflower hint case, it opens the plants tab with the first entry unfolded and
  /// scrolled to the top.
  /// </summary>
  public void OpenShop()
  {
    shopMenu.OpenWithBack(this);
    if (GameLogic.levelLocationNumber == 4 && Upgrade.GetValue(UPGRADE_ENTITY.SUNFLOWER) < 1 && GameLogic.isEnd && !GameLogic.isLose)
    {
      shopMenu.OpenTab(0);
      shopMenu.shopPlantsTab.Foldout(0);
      shopMenu.scrollRects[0].verticalNormalizedPosition = 1;
    }
  }

	public void FreeCoins() {
	}
	
	/// <summary>
	/// If this level grants a temporary upgrade that is not yet at level 2, it offers that upgrade.
	/// Otherwise it may show a shop offer, and then it goes to the map.
	/// </summary>
	public void NextLevel() {
    OnDisable() ;
		OnEnable() ;
		// The position of the level in TEMP_UPGRADE_LEVEL is used as the UPGRADE_ENTITY value.
		if( Array.IndexOf( CONST.TEMP_UPGRADE_LEVEL, GameLogic.levelLocationNumber ) >= 0 && Upgrade.GetValue( (UPGRADE_ENTITY)Array.IndexOf( CONST.TEMP_UPGRADE_LEVEL, GameLogic.levelLocationNumber ) ) < 2 ) {
      int level = Upgrade.GetValue((UPGRADE_ENTITY)Array.IndexOf(CONST.TEMP_UPGRADE_LEVEL, GameLogic.levelLocationNumber));
			int tempUpgrade = Array.IndexOf( CONST.TEMP_UPGRADE_LEVEL, GameLogic.levelLocationNumber ) ;
			int price = 0 ;
			// Adds up the prices of the remaining levels up to 2, stored in rows of 8. Level 0
			// costs PRICE_PLANT[t] + PRICE_PLANT[8 + t]; level 1 costs only PRICE_PLANT[8 + t].
			for( int i = level ; i < 2 ; i++ )
				price += CONST.PRICE_PLANT[i*8+tempUpgrade] ;

			tempUpgradeMenu.Show( tempUpgrade, level, price.ToString(),
			                     this, delegate( bool result ) {
				Debug.Log(result);
				if( result ) {
					BuyUpgrade( tempUpgrade, price ) ;
				} else {
          GoToMap();
				}
			} ) ;
    } else {
			SHOP_ITEM offerIndex = PrepearShowOffer( true ) ;
			if( offerIndex != SHOP_ITEM.UNKNOWN ) {
				proposalMenu.camoline.sprite = proposalSprites[(int)offerIndex] ;
				proposalMenu.Show( LocalizedTexts.GetValue( TEXT_ID.SHOP_TIME_HEADER ),
				                   LocalizedTexts.GetValue( TEXT_ID.SHOP_TIME_TEXT ).Replace( "#", ShopDesc.list[(int)offerIndex].offerName.values[(int)Localization_APvDZ.language] ),
				                   true, true, true, this, delegate( bool result ) {
					if( result ) {
						OpenShopOffer( offerIndex ) ;
					} else {
						GoToMap() ;
					}
				} ) ;
			} else {
				GoToMap() ;
			}
		}

	}
	
	/// <summary>
	/// Shows the loading menu and starts loading the next scene asynchronously.
	/// </summary>
	private void GoToMap() {
    loadingMenu.Open();
    // A combined index of location × 30 + level of 89 or more loads the final scene once while
    // needMove is set. In every case, reaching that index clears the flag.
    if (GameLogic.locationNumber*30+GameLogic.levelNumber >= 89 && LevelSelectMenu.needMove) {
			LevelSelectMenu.needMove = false ;
            Application.LoadLevelAsync("05_final");
		} else {
			if(GameLogic.locationNumber*30+GameLogic.levelNumber >= 89)
				LevelSelectMenu.needMove = false ;
			// Tells the interface scene which menu to open first.
			MenuController.startMenuIndex = 2 ;
            Application.LoadLevelAsync("interface");
		}

	}
	
	/// <summary>
	/// Restarts only while lives remain. Otherwise the health popup is shown.
	/// </summary>
	private void _RestartLevel( bool win ) {
    if (Upgrade.GetLifes() > 0)
    {
			ApplicationStatistics.RestartLevel( win ? "Win" : "Lose", GameLogic.levelLocationNumber ) ;

			GameLogic.PreStartLevel(false);

			base.ClickBackButton() ;
		} else {
			healthMenu.Show( string.Empty, string.Empty, false, false, true, this, delegate( bool result ) {
				if( result ) {
					// Spends 2 medals to refill lives, then calls itself again, which now takes
					// the branch where lives remain.
					if (Upgrade.SpendMedals(2))
					{
						Upgrade.SetMaxLifes();
						_RestartLevel(win);
					}
					else if (DXAdTool.Instance != null)
					{
						// The reward callback only adds 10 medals and does not restart the level,
						// so the player has to press restart again.
						DXAdTool.Instance.ShowVideoDia("奖章不足\n是否观看视频免费领取10奖章？", () => {
							Upgrade.AddMedals(10);
						}, null, "确定", "不了", "提示");
					}
				}
			} ) ;
		}
	}
	
	/// <summary>
	/// A shop offer, if one is chosen, comes before the restart. Declining the offer restarts the
	/// level.
	/// </summary>
	public void RestartLevel( bool win ) {
    SHOP_ITEM offerIndex = PrepearShowOffer( win ) ;
		if( offerIndex != SHOP_ITEM.UNKNOWN ) {
			OnDisable() ;
			OnEnable() ;
			proposalMenu.camoline.sprite = proposalSprites[(int)offerIndex] ;
			// Reads the localized entries directly by text id and current language.
			proposalMenu.Show( LocalizedTexts.values[win ? (int)TEXT_ID.PROPOSAL_RESTART_WIN_CAPTION : (int)TEXT_ID.WIN_LOSE_LOSE_HEADER].values[(int)Localization_APvDZ.language],
			                  LocalizedTexts.values[win ? (int)TEXT_ID.SHOP_REASON_RESTART_WIN : (int)TEXT_ID.SHOP_REASON_RESTART_LOSE].values[(int)Localization_APvDZ.language].Replace( "#", ShopDesc.list[(int)offerIndex].offerName.values[(int)Localization_APvDZ.language] ),
			                  true, true, true, this, delegate( bool result ) {
				if( result ) {
          OpenShopOffer(offerIndex);
				} else {
					_RestartLevel( win ) ;
				}
			} ) ;
		} else {
			_RestartLevel( win ) ;
		}
	}
	
	/// <summary>
	/// Reacts only when this menu is the active popup, or the active non-popup menu with no popup
	/// open, and then it behaves like the continue button.
	/// </summary>
	override public void ClickBackButton() {
		if( (popup && _activePopupMenu == this ) || ( _activePopupMenu == null && !popup && _activeMenu == this ) ) {
			NextLevel() ;
		}
	}

  #region Buy upgrades

  /// <summary>
  /// Returns false and changes nothing when SpendCoins fails. On success it sets the upgrade to 2,
  /// shows its description from ShopDesc entry adapter × 2 + 1 (first line as title, second as
  /// text), and goes to the map when that popup closes.
  /// </summary>
  private bool _BuyUpgrade( int value, int price )
  {
    int index = Upgrade.GetValue((UPGRADE_ENTITY)value);
    if (Upgrade.SpendCoins(price))
    {
      Upgrade.SetValue((UPGRADE_ENTITY)value, 2);
      int id = (int)ShopPlantsTab.adapter[value] * 2 + 1;
      string[] descText = ShopDesc.list[id].description[(int)Localization_APvDZ.language].Split('\n');
      successMenu.Show(descText[0], descText[1], this, SuccessMenu.SUCCESS_TYPE.PLANTS, (int)ShopPlantsTab.adapter[value], delegate (bool result)
      {
        GoToMap();
      });
      GameLogic.AfterUpgrade();
      return true;
    }
    return false;
  }

  /// <summary>
  /// If the coins are not enough, it runs the coin-pack purchase with _BuyUpgrade as the retry, and
  /// reopens the upgrade menu if that purchase fails or is declined.
  /// </summary>
  private void BuyUpgrade( int value, int price ) {
    if( !_BuyUpgrade( value, price ) ) {
      BuyPlantOrPowerup( value, price, _BuyUpgrade, delegate( ) {
				tempUpgradeMenu.OpenWithBack( this ) ;
			} ) ;
		}
	}

  /// <summary>
  /// Offers the first of the five coin packs whose size covers the shortfall. If no pack is large
  /// enough, nothing is shown. A successful purchase adds that pack's coins and calls buyFunc with
  /// the original arguments.
  /// </summary>
  private void BuyPlantOrPowerup(int value, int price, Func<int, int, bool> buyFunc, Action failed)
  {
    int needed = price - Upgrade.GetCoins();
    for (int i = 0; i <= 4; i++)
    {
      if (needed <= CONST.PRICE_COINS[i])
      {
        string[] contents = LocalizedTexts.GetValue(TEXT_ID.NOT_ENOUGH_TEXT).Split('\n');
        // The popup text is built from four lines of the localized template, with the shortfall
        // and the pack size inserted.
        waitMenu.Show(LocalizedTexts.GetValue(TEXT_ID.NOT_ENOUGH_CAPTION), contents[0] + needed.ToString() + contents[1] + "\n" + contents[2] + CONST.PRICE_COINS[i].ToString() + contents[3], false, true, true, this, delegate (bool ok)
        {
          if (ok)
          {
            Action<bool, int> success = delegate (bool success1, int value1)
            {
              if (success1)
              {
                waitMenu.SetActive(false);
                int coins = CONST.PRICE_COINS[value1];
                Upgrade.AddCoins(coins);
                buyFunc(value, price);
              }
              else
              {
                waitMenu.Show(LocalizedTexts.GetValue(TEXT_ID.PROC_FAIL), LocalizedTexts.GetValue(TEXT_ID.PROC_REQUEST_FAIL), false, true, false, this, delegate (bool result)
                {
                  failed();
                });
              }
            };
            waitMenu.Show(LocalizedTexts.GetValue(TEXT_ID.PROC_WAIT), LocalizedTexts.GetValue(TEXT_ID.PROC_REQUEST), true, false, false, this, null);
            waitMenu.BuyItem((APvDZ_ITEM)i, success);
          }
          else
          {
            failed();
          }
        });
        break;
      }
    }
  }

  #endregion

  /// <summary>
  /// Stored in PlayerPrefs. Negative values are saved as 0. PrepearShowOffer reads this count and
  /// resets it after passing its threshold.
  /// </summary>
  public static int winCount
  {
    get { return PlayerPrefs.GetInt("_WinCount_", 0); }
    set { PlayerPrefs.SetInt("_WinCount_", value <= 0 ? 0 : value); }
  }

  public static int loseCount
  {
    get { return PlayerPrefs.GetInt("_LoseCount_", 0); }
    set { PlayerPrefs.SetInt("_LoseCount_", value <= 0 ? 0 : value); }
  }

  #region
  /// <summary>
  /// Returns UNKNOWN until at least 3 wins or 2 losses have been counted, or while level 0,10 has
  /// no points. Otherwise it resets that counter and picks an offer for the current location.
  /// </summary>
  private SHOP_ITEM PrepearShowOffer( bool isWin ) {
    if (!isWin)
    {
      if (++loseCountFullScreen > 2)
      {
        loseCountFullScreen = 0;
      }
    }
    Debug.Log("PrepearShowOffer + win:" + isWin + " ,winCount:" + winCount + " ,loseCount:" + loseCount + " pass7:" + (APvDZ_Progress.GetLevelPoints(0, 6) > 0));
    if ((isWin && winCount < 3) || (!isWin && loseCount < 2) || APvDZ_Progress.GetLevelPoints(0, 10) <= 0)
    {
      return SHOP_ITEM.UNKNOWN;
    }

    int levelIndex = GameLogic.levelLocationNumber;
    // After a win the offer targets the next level, capped at index 89. After a loss it targets
    // the level just played.
    if (isWin && levelIndex < 89)
    {
      levelIndex++;
    }
    GameLevel nextLevel = GameLogic.GetLevel(levelIndex / 30, levelIndex % 30);
    bool[] plantAllowed = new bool[10];
    // If the first three plant slots are all 0, every plant counts as allowed after a win and none
    // after a loss. Otherwise only the listed plants are allowed.
    if ((int)nextLevel.plants[0] == 0 && (int)nextLevel.plants[1] == 0 && (int)nextLevel.plants[2] == 0)
    {
      for (int i = 0; i < 10; i++)
      {
        plantAllowed[i] = isWin;
      }
    }
    else
    {
      for (int i = 0; i < 10; i++)
      {
        plantAllowed[i] = false;
      }
      plantAllowed[(int)nextLevel.plants[0]] = true;
      plantAllowed[(int)nextLevel.plants[1]] = true;
      plantAllowed[(int)nextLevel.plants[2]] = true;
    }

    if (isWin)
    {
      winCount = 0;
    }
    else
    {
      loseCount = 0;
    }

    SHOP_ITEM offer = SHOP_ITEM.UNKNOWN;
    List<SHOP_ITEM> candidates = new List<SHOP_ITEM>();
    int minSpec = int.MaxValue;
    List<SHOP_ITEM> specItems = new List<SHOP_ITEM>();
    // Collects the specials with the lowest non-negative GetSpec value, keeping ties, then adds
    // one of them at random to the candidates.
    if (Upgrade.GetSpec(2) >= 0)
    {
      minSpec = Upgrade.GetSpec(2);
      specItems.Add(SHOP_ITEM.FIRS_AID);
    }
    if (Upgrade.GetSpec(1) >= 0)
    {
      if (Upgrade.GetSpec(1) == minSpec)
      {
        specItems.Add(SHOP_ITEM.UNTOUCHABLE);
      }
      else if (Upgrade.GetSpec(1) < minSpec)
      {
        minSpec = Upgrade.GetSpec(1);
        specItems.Clear();
        specItems.Add(SHOP_ITEM.UNTOUCHABLE);
      }
    }
    if (Upgrade.GetSpec(0) >= 0)
    {
      if (Upgrade.GetSpec(0) == minSpec)
      {
        specItems.Add(SHOP_ITEM.TOTAL_ANNIHILATION);
      }
      else if (Upgrade.GetSpec(0) < minSpec)
      {
        minSpec = Upgrade.GetSpec(0);
        specItems.Clear();
        specItems.Add(SHOP_ITEM.TOTAL_ANNIHILATION);
      }
    }
    if (specItems.Count > 0)
    {
      candidates.Add(specItems[UnityEngine.Random.Range(0, specItems.Count)]);
    }
    if (GameLogic.locationNumber > 1 && !Upgrade.IsAddDamage())
    {
      candidates.Add(SHOP_ITEM.ADD_DAMAGE);
    }

    // Locations 0 and 1 prefer first-level plants in a fixed order before choosing at random.
    // Locations 2 and 3 choose at random from every eligible item. Any other location returns
    // UNKNOWN.
    switch (GameLogic.locationNumber)
    {
      case 0:
        if (Upgrade.GetValue(UPGRADE_ENTITY.TOMATO) == 0 && plantAllowed[3])
        {
          offer = SHOP_ITEM.TOMATO_1;
        }
        else if (Upgrade.GetValue(UPGRADE_ENTITY.PUMPKIN) == 0 && plantAllowed[2])
        {
          offer = SHOP_ITEM.PUMPKIN_1;
        }
        else if (candidates.Count > 0)
        {
          offer = candidates[UnityEngine.Random.Range(0, candidates.Count)];
        }
        break;
      case 1:
        if (Upgrade.GetValue(UPGRADE_ENTITY.PEAS) == 0 && plantAllowed[1])
        {
          offer = SHOP_ITEM.PEAS_1;
        }
        else if (Upgrade.GetValue(UPGRADE_ENTITY.CUCUMBER) == 0 && plantAllowed[4])
        {
          offer = SHOP_ITEM.CUCUMBER_1;
        }
        else if (Upgrade.GetValue(UPGRADE_ENTITY.CORN) == 0 && plantAllowed[6])
        {
          offer = SHOP_ITEM.CORN_1;
        }
        else
        {
          if (Upgrade.GetValue(UPGRADE_ENTITY.PEAS) == 1 && plantAllowed[1])
          {
            candidates.Add(SHOP_ITEM.PEAS_2);
          }
          if (Upgrade.GetValue(UPGRADE_ENTITY.CUCUMBER) == 1 && plantAllowed[4])
          {
            candidates.Add(SHOP_ITEM.CUCUMBER_2);
          }
          if (Upgrade.GetValue(UPGRADE_ENTITY.CORN) == 1 && plantAllowed[6])
          {
            candidates.Add(SHOP_ITEM.CORN_2);
          }
          if (candidates.Count > 0)
          {
            offer = candidates[UnityEngine.Random.Range(0, candidates.Count)];
          }
        }
        break;
      case 2:
      case 3:
        if (Upgrade.GetValue(UPGRADE_ENTITY.SUNFLOWER) == 0 && plantAllowed[8])
        {
          candidates.Add(SHOP_ITEM.SUNFLOWER_1);
        }
        if (Upgrade.GetValue(UPGRADE_ENTITY.TOMATO) == 0 && plantAllowed[3])
        {
          candidates.Add(SHOP_ITEM.TOMATO_1);
        }
        if (Upgrade.GetValue(UPGRADE_ENTITY.PUMPKIN) == 0 && plantAllowed[2])
        {
          candidates.Add(SHOP_ITEM.PUMPKIN_1);
        }
        if (Upgrade.GetValue(UPGRADE_ENTITY.PEAS) == 0 && plantAllowed[1])
        {
          candidates.Add(SHOP_ITEM.PEAS_1);
        }
        if (Upgrade.GetValue(UPGRADE_ENTITY.CUCUMBER) == 0 && plantAllowed[4])
        {
          candidates.Add(SHOP_ITEM.CUCUMBER_1);
        }
        if (Upgrade.GetValue(UPGRADE_ENTITY.CORN) == 0 && plantAllowed[6])
        {
          candidates.Add(SHOP_ITEM.CORN_1);
        }
        if (Upgrade.GetValue(UPGRADE_ENTITY.PEPPER) == 0 && plantAllowed[5])
        {
          candidates.Add(SHOP_ITEM.PEPPER_1);
        }
        if (Upgrade.GetValue(UPGRADE_ENTITY.SUNFLOWER) == 1 && plantAllowed[8])
        {
          candidates.Add(SHOP_ITEM.SUNFLOWER_2);
        }
        if (Upgrade.GetValue(UPGRADE_ENTITY.TOMATO) == 1 && plantAllowed[3])
        {
          candidates.Add(SHOP_ITEM.TOMATO_2);
        }
        if (Upgrade.GetValue(UPGRADE_ENTITY.PUMPKIN) == 1 && plantAllowed[2])
        {
          candidates.Add(SHOP_ITEM.PUMPKIN_2);
        }
        if (Upgrade.GetValue(UPGRADE_ENTITY.PEAS) == 1 && plantAllowed[1])
        {
          candidates.Add(SHOP_ITEM.PEAS_2);
        }
        if (Upgrade.GetValue(UPGRADE_ENTITY.CUCUMBER) == 1 && plantAllowed[4])
        {
          candidates.Add(SHOP_ITEM.CUCUMBER_2);
        }
        if (Upgrade.GetValue(UPGRADE_ENTITY.CORN) == 1 && plantAllowed[6])
        {
          candidates.Add(SHOP_ITEM.CORN_2);
        }
        if (Upgrade.GetValue(UPGRADE_ENTITY.PEPPER) == 1 && plantAllowed[5])
        {
          candidates.Add(SHOP_ITEM.PEPPER_2);
        }
        if (candidates.Count > 0)
        {
          offer = candidates[UnityEngine.Random.Range(0, candidates.Count)];
        }
        break;
    }

    Debug.Log("PrepearShowOffer " + offer);
    return offer;
  }
  #endregion

  #region //lose or win

  /// <summary>
  /// Opens the shop on the tab and entry that match the offer, using fixed scroll positions for
  /// each entry.
  /// </summary>
  private void OpenShopOffer(SHOP_ITEM offerIndex)
  {
    shopMenu.OpenWithBack(this);
    if (offerIndex >= SHOP_ITEM.FIRS_AID && offerIndex <= SHOP_ITEM.FIRS_AID + 6)
    {
      shopMenu.OpenTab(1);
      int specId = offerIndex - SHOP_ITEM.FIRS_AID;
      shopMenu.shopPowerupsTab.Foldout(specId);
      shopMenu.scrollRects[1].verticalNormalizedPosition = new float[] { 0.49f, 0.235f, 1, 0.745f, 0, 0, 0 }[specId];
    }
    else
    {
      shopMenu.OpenTab(0);
      // ADD_DAMAGE uses plant entry 8. Any other plant item uses its enum value halved, so a value
      // of 5 gives entry 2 and scroll position 0.66.
      int plantId = offerIndex == SHOP_ITEM.ADD_DAMAGE ? 8 : (int)offerIndex / 2;
      shopMenu.shopPlantsTab.Foldout(plantId);
      shopMenu.scrollRects[0].verticalNormalizedPosition = new float[] { 1, 0.83f, 0.66f, 0.48f, 0.32f, 0.15f, 0, 0, 0 }[plantId];
    }
  }
  #endregion

  public GameObject hint;
  public Text shopCount;

  /// <summary>
  /// Phases of the results animation. COINS_START leads to END, or to STAMP_START when there is a
  /// new high score.
  /// </summary>
  private enum WIN_LOSE_PHASE
  {
    COINS_START,
    STAMP_START,
    END,
  }
}
