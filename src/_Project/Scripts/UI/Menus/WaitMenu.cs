using System;
using UnityEngine;
using UnityEngine.UI;

// The message popup: waiting, failure, confirm, lives, restart/exit, offers; and the purchases through the store.
public class WaitMenu : BaseMenu
{
    public Text caption;
    public Text description;
    public Image camoline;
    public GameObject extra;        // first flag: the spinner, the life warning or the offer picture
    public GameObject cancelButton; // second flag: close / no, answers false
    public GameObject okButton;     // third flag: yes / buy, answers true

    Action<bool> _callback;

    /// <summary>
    /// Replaces any pending callback, which is then never called.
    /// </summary>
    public void Show(string caption, string text, bool showExtra, bool showCancel, bool showOk, BaseMenu backMenu, Action<bool> callback = null)
    {
        _callback = callback;
        this.caption.text = caption;
        description.text = text;
        extra.SetActive(showExtra);
        cancelButton.SetActive(showCancel);
        okButton.SetActive(showOk);
        OpenWithBack(backMenu);
    }

    public void OK()
    {
        Close(true);
    }

    public void Cancel()
    {
        Close(false);
    }

    public override void ClickBackButton()
    {
        // Back answers false only when a button is shown. A popup with neither button ignores it.
        if (cancelButton.activeSelf || okButton.activeSelf)
        {
            Close(false);
        }
    }

    // Closes first, so that the callback may show this popup again.
    void Close(bool result)
    {
        base.ClickBackButton();
        if (_callback != null)
        {
            _callback(result);
        }
    }

    public void BuyItem(APvDZ_ITEM item, Action<bool, int> callback)
    {
        // The store is asked by the item's enum name, and the callback gets the item back as its
        // int value.
        Store.Buy(item.ToString(), delegate(bool success)
        {
            callback(success, (int)item);
        });
    }

    public void Restore(Action<bool> callback)
    {
        Store.Restore(callback);
    }
}
