/*
 * Drives the in-game pause menu. It resumes play when closed as the active menu, confirms restart
 * or exit to the level map through a shared dialog, and offers a medal purchase or a video when no
 * lives are left. It also shows the level number and keeps a shop badge counting the items
 * affordable with the current coins, through a coin-change subscription made in Start and removed
 * in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : BaseMenu
{
    #region public
    public WaitMenu healthMenu;
    public WaitMenu waitMenu;
    public ShopMenu shopMenu;
    public Text mission;
    public Toggle toggleSoundButton;
    public BaseMenu loadingMenu;
    public WaitMenu restartExitMenu;
    public Text shopCount;
    #endregion

    public void Resume ()
    {
        ClickBackButton ();
    }

    /// <summary>
    /// Unpauses only when this menu is the one being closed: the active popup if it is a popup, or
    /// otherwise the active menu while no popup is open. The base close then runs in every case.
    /// </summary>
    public override void ClickBackButton ()
    {
        if ((popup && (_activePopupMenu == this)) || ((_activePopupMenu == null) && !popup && (_activeMenu == this))) {
            GameLogic.UnPause ();
        }
        base.ClickBackButton ();
    }

    /// <summary>
    /// With lives left, it starts the level again and closes the menu.
    /// </summary>
    void _Restart ()
    {
        if (Upgrade.GetLifes () > 0) {
            GameLogic.PreStartLevel (false);
            ClickBackButton ();
        } else {
            // With no lives, a successful confirm spends 2 medals, refills the lives and retries.
            // If the medals can't be spent, it offers a video whose callback adds 10 medals.
            healthMenu.Show (string.Empty, string.Empty, false, false, true, this, delegate(bool result) {
                if (result) {
                    if (Upgrade.SpendMedals (2)) {
                        Upgrade.SetMaxLifes ();
                        _Restart ();
                    } else {
                        if (DXAdTool.Instance != null) {
                            DXAdTool.Instance.ShowVideoDia ("奖章不足\n是否观看视频免费领取10奖章？", () => {
                                Upgrade.AddMedals (10);
                            }, null, "确定", "不了", "提示");
                        }
                    }
                }
            });
        }
    }

    public void Restart ()
    {
        // The dialog body and its third flag depend on whether a life was already spent in this
        // level.
        restartExitMenu.Show (LocalizedTexts.GetValue (TEXT_ID.POPUP_RESTART_HEADER),
            LocalizedTexts.GetValue (GameLogic.lifeSpent ? TEXT_ID.POPUP_RESTART_LIFE : TEXT_ID.POPUP_RESTART),
            GameLogic.lifeSpent, true, true, this, delegate(bool result) {
            if (result) {
                _Restart ();
            }
        });
        // Alignment is set after Show, so it overrides whatever Show left on the description.
        restartExitMenu.description.alignment = GameLogic.lifeSpent ? TextAnchor.MiddleLeft : TextAnchor.MiddleCenter;
    }

    public void OpenShop ()
    {
        shopMenu.OpenWithBack (this);
    }

    public void Start ()
    {
        toggleSoundButton.isOn = SoundMusic.isOnSound;
        if (GameLogic.levelLocationNumber >= 0) {
            // The level number is shown 1-based, so location 0 reads as 1. A negative number shows
            // only the first line of the header.
            mission.text = LocalizedTexts.GetValue (TEXT_ID.WIN_LOSE_HEADER).Split ('\n') [0] + (GameLogic.levelLocationNumber + 1).ToString ();
        } else {
            mission.text = LocalizedTexts.GetValue (TEXT_ID.WIN_LOSE_HEADER).Split ('\n') [0];
        }
        // Runs the handler once for the current coins, because the subscription below fires only
        // on later changes.
        OnChangeCoins (Upgrade.GetCoins ());
        Upgrade.onChangeCoins += OnChangeCoins;
    }

    public void ToggleSound (bool value)
    {
        // Writes isOnSound only when the value differs.
        if (value != SoundMusic.isOnSound) {
            SoundMusic.isOnSound = value;
        }
    }

    public void OpenLevelSelect ()
    {
        restartExitMenu.Show (LocalizedTexts.GetValue (TEXT_ID.POPUP_EXIT2MAIN_HEADER),
            LocalizedTexts.GetValue (GameLogic.lifeSpent ? TEXT_ID.POPUP_EXIT2MAIN_LIFE : TEXT_ID.POPUP_EXIT2MAIN),
            GameLogic.lifeSpent, true, true, this, delegate(bool result) {
            if (result) {
                loadingMenu.Open ();
                // The menu scene opens at index 2, or at index 0 when levelLocationNumber is -31.
                MenuController.startMenuIndex = GameLogic.levelLocationNumber != -31 ? 2 : 0;
                Application.LoadLevelAsync ("interface");
            }
        });
        restartExitMenu.description.alignment = GameLogic.lifeSpent ? TextAnchor.MiddleLeft : TextAnchor.MiddleCenter;
    }

    /// <summary>
    /// Removes the handler added in Start, so the static event no longer calls into a destroyed
    /// menu.
    /// </summary>
    public void OnDestroy ()
    {
        Upgrade.onChangeCoins -= OnChangeCoins;
    }

    protected void OnChangeCoins (int value)
    {
        // Counts special and plant shop items enabled at this coin value. At 0 the badge's parent
        // object is hidden.
        int upgradeCount = Upgrade.GetShopEnabledSpecCount (value) + Upgrade.GetShopEnabledPlantCount (value);
        shopCount.transform.parent.gameObject.SetActive (upgradeCount > 0);
        shopCount.text = upgradeCount.ToString ();
    }
}
