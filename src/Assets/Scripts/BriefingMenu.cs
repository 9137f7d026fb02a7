/*
 * Mission briefing screen. Setup splits a global mission number into location (number/30) and
 * level (number%30), fills the captions, lecturer and icon from the first lecture, and stores the
 * level in GameLogic. Play loads the location scene when the player has lives; otherwise it offers
 * a life refill for two medals, falling back to a video offer of medals.
 */
using UnityEngine;
using UnityEngine.UI;

public class BriefingMenu : BaseMenu
{
    public Text caption;
    public Text missionCaption;
    public Text missionDescription;
    public RawImage missionIcon;
    public GameObject[] missionLecturers;

    Briefing _briefing;
    int _number = -1;

    public BaseMenu loadingMenu;
    public WaitMenu healthMenu;
    public WaitMenu waitMenu;

    public void Setup(int number)
    {
        _number = number;
        // Example: number 47 gives list[1, 17].
        _briefing = AllBriefing.list[_number / 30, _number % 30];
        // Uses the first line of the localized header and appends a 1-based number, so mission 47
        // shows 48.
        caption.text = LocalizedTexts.GetValue(TEXT_ID.WIN_LOSE_HEADER).Split('\n')[0] + (_number + 1).ToString();
        missionCaption.text = _briefing.lectures[0].caption;
        missionDescription.text = _briefing.lectures[0].text;
        foreach (GameObject go in missionLecturers)
            go.SetActive(false);
        // A negative lecturer value means no lecturer is shown.
        if ((int)_briefing.lecturer >= 0)
            missionLecturers[(int)_briefing.lecturer].SetActive(true);
        missionIcon.texture = Resources.Load("novelty_on_map/icons/" + Briefing.TEXTURE_NAMES[(int)_briefing.lectures[0].deskObject], typeof(Texture)) as Texture;
        GameLogic.SetLevelLocationNumber(number % 30, number / 30);
    }

    public void OnDestroy()
    {
        if (missionIcon != null && missionIcon.texture != null)
        {
            missionIcon.texture = null;
            // Clearing the texture reference first lets UnloadUnusedAssets release the icon loaded
            // through Resources.
            Resources.UnloadUnusedAssets();
        }
    }

    void _Play()
    {
        if (Upgrade.GetLifes() > 0)
        {
            loadingMenu.Open();

            // The scene name comes from the location number stored by Setup, e.g. location 1 loads
            // "02_back_1".
            Application.LoadLevelAsync("02_back_" + GameLogic.locationNumber.ToString());
        }
        else
        {
            healthMenu.Show(string.Empty, string.Empty, false, false, true, this, delegate(bool result)
            {
                if (result)
                {
                    // Two medals buy a full life refill. The recursive _Play then takes the
                    // loading branch.
                    if (Upgrade.SpendMedals(2))
                    {
                        Upgrade.SetMaxLifes();
                        _Play();
                    }
                    else if (DXAdTool.Instance != null)
                    {
                        // With too few medals, a video dialog is shown whose callback grants 10
                        // medals; play is not retried afterwards.
                        DXAdTool.Instance.ShowVideoDia("奖章不足\n是否观看视频免费领取10奖章？", delegate()
                        {
                            Upgrade.AddMedals(10);
                        }, null, "确定", "不了", "提示");
                    }
                }
            });
        }
    }

    public void Play()
    {
        _Play();
    }
}
