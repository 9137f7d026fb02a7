using System;
using UnityEngine;
using UnityEngine.UI;

// The "bought" popup: what was bought, with its icon; closing it calls back.
public class SuccessMenu : BaseMenu
{
    public enum SUCCESS_TYPE
    {
        UNKNOWN,
        PLANTS,
        POWERUPS,
        COINS,
        MEDALS
    }

    [Serializable]
    public class Icons
    {
        public Sprite[] sprites;
    }

    public Text caption;
    public Text description;
    public Image icon;
    public Icons[] icons; // index = SUCCESS_TYPE, then the value shown

    Action<bool> _callback;

    public void Show(string caption, string text, BaseMenu backMenu, SUCCESS_TYPE type, int value, Action<bool> callback)
    {
        _callback = callback;
        this.caption.text = caption;
        description.text = text;
        icon.sprite = icons[(int)type].sprites[value];
        OpenWithBack(backMenu);
    }

    public void OK()
    {
        ClickBackButton();
    }

    // The callback runs once: HotDealMenu opens this popup without Show.
    public override void ClickBackButton()
    {
        Action<bool> callback = _callback;
        _callback = null;
        base.ClickBackButton();
        if (callback != null)
        {
            callback(true);
        }
    }
}
