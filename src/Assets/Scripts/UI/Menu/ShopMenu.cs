/*
 * Drives the shop screen. It switches between groups of tab objects, buys plant levels and
 * powerups with in-game coins, and runs coin, medal and double-coin purchases and restores through
 * the wait menu's store calls. Each purchase ends in a success or failure dialog whose callback
 * reopens a tab: 0 after plants, 1 after powerups, 2 after coins, 3 after medals and 5 after
 * sales-tab items. Captions and descriptions come from ShopDesc entries whose text holds
 * newline-separated lines, picked by the current language.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ShopMenu : CurrencyMenu {
	
	/// <summary>
	/// Serializable wrapper so the inspector can hold one object list per tab. tabGameObjects[i] is
	/// the group that OpenTab(i) shows.
	/// </summary>
	[Serializable]
	public class TabList {
		public GameObject[] list = null;
	}

	public ShopMenu.TabList[] tabGameObjects = null;

	public RectTransform[] tabContainers = null;

	/// <summary>
	/// Shared dialog for request progress, failure messages and store purchases. Buy and Restore
	/// show it before calling into it.
	/// </summary>
	public WaitMenu waitMenu = null;

	public SuccessMenu successMenu = null;
	
	/// <summary>
	/// Badge texts. Their parent objects are hidden while the matching count is zero.
	/// </summary>
	public Text powerupCount = null;
	public Text upgradeCount = null;
	public Text saleCount = null;
	
	public ShopPlantsTab shopPlantsTab = null;
	public ShopPowerupsTab shopPowerupsTab = null;
	public ShopCoinsTab shopCoinsTab = null;
	public ShopMedalsTab shopMedalsTab = null;
	public ShopCoinsTab shopFreeCoinsTab = null;
	public ShopSalesTab shopSalesTab = null;

	public ScrollRect[] scrollRects = null;

	public GameObject hint = null;

	public ButtonOnlyLeft salesTabButton = null;

	/// <summary>
	/// Hides every other tab's objects in a first pass and only then shows the chosen tab's
	/// objects. An object listed under both the chosen tab and another one therefore ends up
	/// active. Null entries are skipped, and an index outside the array hides every group.
	/// </summary>
	public void OpenTab(int index) {
		for (int i = 0; i < tabGameObjects.Length; i++) {
			if (index != i) {
				foreach (GameObject obj in tabGameObjects[i].list) {
					if (obj != null) obj.SetActive(false);
				}
			}
		}

		for (int i = 0; i < tabGameObjects.Length; i++) {
			if (index == i) {
				foreach (GameObject obj in tabGameObjects[i].list) {
					if (obj != null) obj.SetActive(true);
				}
			}
		}
	}

	public override void SetActive(bool value) {
		
		base.SetActive(value);
		
        // On opening, the hint shows only on location 4 after a finished level that was not lost,
        // while the sunflower upgrade is still below 1.
        if (value && hint != null) {
            hint.SetActive(GameLogic.levelLocationNumber == 4 && Upgrade.GetValue(UPGRADE_ENTITY.SUNFLOWER) < 1 && GameLogic.isEnd && !GameLogic.isLose);
        }
        else {

            // Closing the menu, or opening it with no hint assigned, lands here, and every branch
            // opens tab 0.
            int count = Upgrade.GetShopEnabledPlantCount(Upgrade.GetCoins());
            if (count > 0) {
                OpenTab(0);
            } else {
                int specCount = Upgrade.GetShopEnabledSpecCount(Upgrade.GetCoins());
                if (specCount > 0) {
                    OpenTab(0);
                } else {
                    OpenTab(0);
                }
            }
        }

        // Each opening refreshes the sale badge and button, so they match the current sale count.
        if(value) {
            SetupSalesTabButton();
        }
    }
    
    /// <summary>
    /// Values 0-6 buy the next level of the plant in that slot, 7 buys the complete set and 8 the
    /// damage upgrade. Returns false with nothing changed when SpendCoins fails.
    /// </summary>
    private bool _BuyPlant(int value) {
        if (value < 7) {
            int plantState = Upgrade.GetValue(ShopPlantsTab.adapter[value]);
            // PRICE_PLANT is read as rows of eight by plant level. Column (int)adapter[value]
            // holds the plant and column 7 the specials. For a plant at level 1 whose entity value
            // is 3, the price is PRICE_PLANT[11].
            int price = CONST.PRICE_PLANT[plantState * 8 + (int)ShopPlantsTab.adapter[value]];
            if (Upgrade.SpendCoins(price)) {
                plantState++;
                Upgrade.SetValue(ShopPlantsTab.adapter[value], plantState);
                // The plants tab is refreshed before the dialog, so the slot already shows the new
                // level or the sold-out state.
                shopPlantsTab.OnEnable();
                // Picks the text of the level just bought: new level 1 gives entry value*2, and
                // level 2 gives value*2+1.
                int idx = value * 2 + Mathf.Min(Mathf.Max(plantState - 1, 0), 1);
                string[] texts = ShopDesc.list[idx].description[(int)Localization_APvDZ.language].Split(new char[] { '\n' });
                successMenu.Show(texts[0], texts[1], this, SuccessMenu.SUCCESS_TYPE.PLANTS, value, (bool result) => {
                    OpenTab(0);
                });
                GameLogic.AfterUpgrade();
                return true;
            }
        } else {
            
            // Value 7 reads PRICE_PLANT[7] and value 8 reads PRICE_PLANT[15].
            int price = CONST.PRICE_PLANT[(value - 7) * 8 + 7];
            if (Upgrade.SpendCoins(price)) {
                switch (value) {
                    case 7: // COMPLETE
                        for (int i = 0; i < 7; i++) {
                            // Sets UPGRADE_ENTITY values 0-6 to level 2, which ShopPlantsTab shows
                            // as sold out.
                            Upgrade.SetValue((UPGRADE_ENTITY)i, 2);
                        }
                        shopSalesTab.OnEnable();
                        break;

                    case 8: // UPGRADE
                        Upgrade.AddDamage();
                        shopPlantsTab.OnEnable();
                        break;
                }
                // Entries 26 and 27 hold the complete-set and damage-upgrade texts, the same
                // entries ShopPlantsTab shows in slots 7 and 8.
                int idx = 26 + (value - 7);
                string[] texts = ShopDesc.list[idx].description[(int)Localization_APvDZ.language].Split(new char[] { '\n' });
                successMenu.Show(texts[0], texts[1], this, SuccessMenu.SUCCESS_TYPE.PLANTS, value, (bool result) => {
                    // Returns to tab 5 for the complete set and to tab 0 for the damage upgrade.
                    OpenTab(value != 7 ? 0 : 5);
                });
                GameLogic.AfterUpgrade();
                return true;
            }
        }

        return false;
    }


	/// <summary>
	/// When coins run short, logs the failure. If the ad tool exists, it offers a video dialog
	/// whose completion callback adds 5000 coins. The purchase itself is not retried.
	/// </summary>
	public void BuyPlant(int value) {

		if (!_BuyPlant(value)) {
            Debug.Log("up plant ===> no coin");

            if (DXAdTool.Instance == null)
                return;
            DXAdTool.Instance.ShowVideoDia("金币不足\n是否观看视频免费领取5000金币？", () =>
            {
                Upgrade.AddCoins(5000);
            },null,"确定","不了","提示");
        }
    }

    private bool _BuyPowerup(int value) {
        
        // PRICE_SPEC is indexed by powerup slot 0-6.
        int price = CONST.PRICE_SPEC[value];
        if (Upgrade.SpendCoins(price)) {

            for (int i = 0; i < 3; i++) {
                // POWERUP_ADD_COUNT is read as three rows of seven, one row per spec kind. Buying
                // value 2 adds entries 2, 9 and 16 to kinds 0, 1 and 2.
                Upgrade.AddSpec(i,CONST.POWERUP_ADD_COUNT[i * 7 + value]);
            }

            int idx = 14 + value;
            string[] texts = ShopDesc.list[idx].description[(int)Localization_APvDZ.language].Split(new char[] { '\n' });
            //自动返回上一页面
            successMenu.Show(texts[0], texts[1], this, SuccessMenu.SUCCESS_TYPE.POWERUPS, value, (bool result) => {
                // Slot 6, the powerup set also offered in the sales tab, returns to tab 5. The
                // others return to tab 1.
                OpenTab(value != 6 ? 1 : 5);
            });
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the same coin shortfall fallback as BuyPlant.
    /// </summary>
    public void BuyPowerup(int value) {
        if (!_BuyPowerup(value)) {
            Debug.Log("up power ===> no coin");
            if (DXAdTool.Instance == null)
                return;
            DXAdTool.Instance.ShowVideoDia("金币不足\n是否观看视频免费领取5000金币？", () =>
            {
                Upgrade.AddCoins(5000);
            }, null, "确定", "不了", "提示");
        }
    }

	/// <summary>
	/// Looks for the first of coin packs 0-4 whose amount covers the shortfall and asks through the
	/// wait menu whether to buy it. If no pack covers it, no dialog appears. With price 1200 and
	/// 500 coins, the shortfall is 700. If the player confirms, the pack is bought from the store,
	/// its coins are added and buyFunc is retried with the same value.
	/// </summary>
	void BuyPlantOrPowerup(int value, int price, int backTab, Func<int, bool> buyFunc) {
        Debug.Log("===> 升级植物 ==》 "+ value + "  -- "+ price);
		int deltaCoins = price - Upgrade.GetCoins();
		for (int i = 0; i <= 4; i++) {
			if (deltaCoins <= CONST.PRICE_COINS[i]) {
				// NOT_ENOUGH_TEXT must split into at least four newline-separated pieces, placed
				// around the shortfall and the pack amount.
				string[] texts = LocalizedTexts.GetValue(TEXT_ID.NOT_ENOUGH_TEXT).Split(new char[] {'\n'});
				waitMenu.Show(
					LocalizedTexts.GetValue(TEXT_ID.NOT_ENOUGH_CAPTION), 
					texts[0] + deltaCoins.ToString() + texts[1] + "\n" + texts[2] + CONST.PRICE_COINS[i].ToString() + texts[3],
					false,
					true,
					true,
					this,
					(bool ok) => {
						if (ok) {
							Action<bool, int> operation = (bool success, int value1) => {
								if (success) {
									int coins = CONST.PRICE_COINS[value1];
									Upgrade.AddCoins(coins);
									buyFunc.Invoke(value);
								} else {
									waitMenu.Show(
										LocalizedTexts.GetValue(TEXT_ID.PROC_FAIL), 
										LocalizedTexts.GetValue(TEXT_ID.PROC_REQUEST_FAIL), 
										false, 
										true, 
										false, 
										this, 
										(bool result) => {
											OpenTab(backTab);
										}
									);
								}
							};
							waitMenu.Show(
								LocalizedTexts.GetValue(TEXT_ID.PROC_WAIT), 
								LocalizedTexts.GetValue(TEXT_ID.PROC_REQUEST), 
								true, 
								false, 
								false, 
								this, 
								null
							);
							// Pack index i doubles as the store item id.
							waitMenu.BuyItem((APvDZ_ITEM)i, operation);
						}
						// Runs for both answers, so the tab is reopened as soon as the prompt
						// closes, before any store reply arrives.
						OpenTab(backTab);
					}
				);
				// Only the first matching pack is offered.
				break; 
			}
		}
	}

	public void BuyCoins(int value) {
		Buy(value, BUY_TYPE.COINS);
    }

    public void BuyDoubleCoins() {
        Buy(0, BUY_TYPE.COINS_DOUBLE);
    }

    /// <summary>
    /// Asks the store to restore purchases. On success it turns on double coins and shows ShopDesc
    /// entry 34. On failure it shows the error dialog. Both paths return to tab 2.
    /// </summary>
    public void Restore() {
        Action<bool> operation = (bool success) => {
            int index = 34;
            SuccessMenu.SUCCESS_TYPE type = SuccessMenu.SUCCESS_TYPE.COINS;
            if (success) 
            {
                Upgrade.doubleCoins = true;
            }
            int backTab = 2;
            if (success) {
                string[] texts = ShopDesc.list[index].description[(int)Localization_APvDZ.language].Split(new char[] { '\n' });
                // Passes 5 as the slot value, the same value Buy passes for double coins.
                successMenu.Show(texts[0], texts[1], this, type, 5, (bool result) => {
                    OpenTab(backTab);
                });
            } else {
                waitMenu.Show(
                    LocalizedTexts.GetValue(TEXT_ID.PROC_FAIL),
                    LocalizedTexts.GetValue(TEXT_ID.PROC_REQUEST_FAIL),
                    false,
                    true,
                    false,
                    this,
                    (bool result) => {
                        OpenTab(backTab);
                    }
                );
            }
        };
        // The wait dialog is shown before the request starts. The operation callback then opens
        // the success or failure dialog.
        waitMenu.Show(
            LocalizedTexts.GetValue(TEXT_ID.PROC_WAIT),
            LocalizedTexts.GetValue(TEXT_ID.PROC_REQUEST),
            true,
            false,
            false,
            this,
            null
        );
        waitMenu.Restore(operation);
    }

    public void BuyMedals(int value) {
		Buy(value, BUY_TYPE.MEDALS);
	}

	/// <summary>
	/// Shows the wait dialog, then asks the store for the item: coin pack value, medal pack value +
	/// 18, or the double-coins item. The reply runs operation, which credits the reward only on
	/// success and takes the ShopDesc entry and return tab from the type.
	/// </summary>
	void Buy(int value, BUY_TYPE type) {
		Action<bool, int> operation = (bool success, int value1) => {
			int index = 0;
			SuccessMenu.SUCCESS_TYPE type1 = SuccessMenu.SUCCESS_TYPE.UNKNOWN;
			int backTab = 0;
			switch (type)
			{
				case BUY_TYPE.COINS:
					{
						// Coin pack 2 uses entry 23 and adds PRICE_COINS[2] coins.
						index = 21 + value;
						type1 = SuccessMenu.SUCCESS_TYPE.COINS;
						int coins = CONST.PRICE_COINS[value];
						if (success) {
							Upgrade.AddCoins(coins);
						}
						backTab = 2;
					}
					break;
				case BUY_TYPE.MEDALS:
					{
						// Medal pack 1 uses entry 32 and adds MEDAL_PRICE[1] medals.
						index = 31 + value;
						type1 = SuccessMenu.SUCCESS_TYPE.MEDALS;
						int medals = CONST.MEDAL_PRICE[value];
						if (success) {
							Upgrade.AddMedals(medals);
						}
						backTab = 3;
					}
					break;
				case BUY_TYPE.COINS_DOUBLE:
					{
						index = 35;
						type1 = SuccessMenu.SUCCESS_TYPE.COINS;
						if (success) {
							Upgrade.doubleCoins = true;
						}
						backTab = 2;
						// Overwrites the captured value, so the success dialog receives 5 for
						// double coins.
						value = 5;
					}
					break;
			}
			if (success) {
				string[] texts = ShopDesc.list[index].description[(int)Localization_APvDZ.language].Split(new char[] { '\n' });
				successMenu.Show(texts[0], texts[1], this, type1, value, (bool result) => {
					OpenTab(backTab);
				});
			} else {
				waitMenu.Show(
					LocalizedTexts.GetValue(TEXT_ID.PROC_FAIL), 
					LocalizedTexts.GetValue(TEXT_ID.PROC_REQUEST_FAIL),
					false,  
					true, 
					false, 
					this, 
					(bool result) => {
						// A failed double-coin purchase returns to tab 5, where the sales tab
						// offers it. Other failures return to their own tab.
						OpenTab(type == BUY_TYPE.COINS_DOUBLE ? 5 : backTab);
					}
				);
			}
		};
		waitMenu.Show(
			LocalizedTexts.GetValue(TEXT_ID.PROC_WAIT), 
			LocalizedTexts.GetValue(TEXT_ID.PROC_REQUEST), 
			true, 
			false, 
			false, 
			this, 
			null
		);
		switch (type) {
		case BUY_TYPE.COINS: 		waitMenu.BuyItem((APvDZ_ITEM)value, operation); break;
		// Medal items follow the coin items at an offset of 18, so medal pack 0 is item 18.
		case BUY_TYPE.MEDALS: 		waitMenu.BuyItem((APvDZ_ITEM)(value + 18), operation); break;
		case BUY_TYPE.COINS_DOUBLE: waitMenu.BuyItem(APvDZ_ITEM.DOUBLE, operation); break;
		}
	}
	
	public enum BUY_TYPE {
		COINS = 0,
		MEDALS,
		COINS_DOUBLE,
        RESTORE,
    }

	/// <summary>
	/// Asks Upgrade for the powerup and plant counts at the new coin total and shows each one on
	/// its badge, hiding the badge at zero.
	/// </summary>
	protected override void OnChangeCoins(int value) {
		base.OnChangeCoins(value);

		int count = Upgrade.GetShopEnabledSpecCount(value);
		powerupCount.transform.parent.gameObject.SetActive(count > 0);
		powerupCount.text = count.ToString();
		
		count = Upgrade.GetShopEnabledPlantCount(value);
		upgradeCount.transform.parent.gameObject.SetActive(count > 0);
		upgradeCount.text = count.ToString();
	}

	/// <summary>
	/// Clears Upgrade's state and every PlayerPrefs key, then refreshes the tabs so they redraw
	/// from the reset values.
	/// </summary>
	public void ResetProgress() {
		Upgrade.Reset();
        PlayerPrefs.DeleteAll();
        shopPlantsTab.OnEnable();
		shopPowerupsTab.OnEnable();
		shopCoinsTab.OnEnable();
		shopMedalsTab.OnEnable();
		shopSalesTab.OnEnable();
	}

	/// <summary>
	/// Reads the sale count and shows it on the badge. With no sales, the badge is hidden and the
	/// sales tab button disabled.
	/// </summary>
	public void SetupSalesTabButton() {
		int saleCount = Upgrade.GetSaleCount();
		if (saleCount > 0) {
			this.saleCount.transform.parent.gameObject.SetActive(true);
			this.saleCount.text = Upgrade.GetSaleCount().ToString();
			salesTabButton.interactable = true;
		} else {
			this.saleCount.transform.parent.gameObject.SetActive(false);
			salesTabButton.interactable = false;
		}
	}

	public void LikeFB() {
        // Without a connection, only a failure dialog is shown, and its callback does nothing.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            waitMenu.Show(
                LocalizedTexts.GetValue(TEXT_ID.PROC_FAIL),
                LocalizedTexts.GetValue(TEXT_ID.FB_NO_INTERNET_MASSAGE),
                false,
                true,
                false,
                null,
                (bool result) => {

                }
            );
            return;
        }
    }

    public void FollowTW() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            waitMenu.Show(
                LocalizedTexts.GetValue(TEXT_ID.PROC_FAIL),
                LocalizedTexts.GetValue(TEXT_ID.FB_NO_INTERNET_MASSAGE),
                false,
                true,
                false,
                null,
                (bool result) => {

                }
            );
            return;
        }
    }

    /// <summary>
    /// Without a connection, shows the no-internet dialog. Otherwise it shows the wait dialog and
    /// then the no-ad-data failure, whose callback closes the wait menu.
    /// </summary>
    public void GetFreeCoins() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            waitMenu.Show(
                LocalizedTexts.GetValue(TEXT_ID.PROC_FAIL),
                LocalizedTexts.GetValue(TEXT_ID.FB_NO_INTERNET_MASSAGE),
                false,
                true,
                false,
                null,
                (bool result) => {

                }
            );
            return;
        }

        waitMenu.Show(
            LocalizedTexts.GetValue(TEXT_ID.PROC_WAIT),
            LocalizedTexts.GetValue(TEXT_ID.PROC_REQUEST),
            true,
            false,
            false,
            this,
            null
        );

        waitMenu.Show(
					LocalizedTexts.GetValue(TEXT_ID.PROC_FAIL), 
					LocalizedTexts.GetValue(TEXT_ID.ADS_NO_DATA), 
					false, 
					true, 
					false, 
					null, 
					(bool r) => {
						waitMenu.SetActive(false);
					}
				);
    }
}
