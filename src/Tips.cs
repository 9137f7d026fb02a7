using UnityEngine;
using System;

/// <summary>
/// The ad SDK's toasts and dialogs. A toast is logged; a dialog keeps its actions until Yes or No is clicked.
/// </summary>
public class Tips : MonoBehaviour
{
    static Tips _instance;
    public static Tips Instance
    {
        get
        {
            // The instance is made on first use and kept across scene loads. A destroyed instance
            // compares equal to null, so a new one replaces it.
            if (_instance == null)
            {
                GameObject go = new GameObject("Tips");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<Tips>();
            }
            return _instance;
        }
    }

    public string dialog;
    Action _yes;
    Action _no;

    public void ShowTips(string text)
    {
        Debug.Log("Tips: " + text);
    }

    /// <summary>
    /// Offers a rewarded video: yes plays it, and a completed video calls succ.
    /// </summary>
    public void setVideoDia(string desc, Action succ, Action fail, string yesBtnTxt, string noBtnTxt, string titleTxt)
    {
        // No calls fail directly, while yes hands both succ and fail to the video.
        setMessDia(desc, yesBtnTxt, () => ADManager._instance.showVideo(succ, fail), noBtnTxt, fail, titleTxt);
    }

    public void setMessDia(string descTxt, string btnTxt_1, Action btnAction_1, string btnTxt_2, Action btnAction_2, string titleTxt)
    {
        dialog = titleTxt + "\n" + descTxt;
        _yes = btnAction_1;
        _no = btnAction_2;
        Debug.Log("Tips dialog: " + dialog + " [" + btnTxt_1 + "] [" + btnTxt_2 + "]");
    }

    public void Yes()
    {
        Answer(_yes);
    }

    public void No()
    {
        Answer(_no);
    }

    void Answer(Action action)
    {
        // State is cleared before the action runs, so the action can open a new dialog. A second
        // click then finds nothing to run.
        dialog = null;
        _yes = null;
        _no = null;
        if (action != null)
        {
            action();
        }
    }
}
