/*
 * Game-facing wrapper that survives scene loads. It forwards banner, interstitial, video, privacy
 * and more-games requests to ADManager._instance, and dialog and tip requests to Tips.Instance, so
 * both of those must exist first. Interstitials can be delayed by a real-time coroutine, or
 * skipped once through isNoShowNextInsert.
 */
using UnityEngine;
using System.Collections;
using System;

public class DXAdTool : MonoBehaviour
{
    public static DXAdTool Instance = null;
    string nowLevel = "None";
    void Awake()
    {
        // The instance that awoke most recently becomes Instance; duplicates are not checked.
        Instance = this;
        GameObject.DontDestroyOnLoad(this.gameObject);
    }
    /// <summary>
    /// 显示文字提示
    /// </summary>
    /// <param name="text"></param>
    public void ShowTips(string text)
    {
        Tips.Instance.ShowTips(text);
    }

    /// <summary>
    /// Set to true to skip exactly the next ShowInsertAD call; the call resets it.
    /// </summary>
    public bool isNoShowNextInsert = false;
    float lastShowInsertTime = -30;
    /// <summary>
    /// 显示插屏广告
    /// </summary>
    public void ShowInsertAD(float delay = 0.3f)
    {

        if (isNoShowNextInsert)
        {
            isNoShowNextInsert = false;
            Debug.Log("本次插屏跳过");
            return;
        }
        Debug.Log("===== 触发 插屏 =====");
        if (delay <= 0)
        {
            ADManager._instance.showInsert();
        }
        else
        {
            StopAllCoroutines();
            StartCoroutine("showInsertAd", delay);
        }
    }
    IEnumerator showInsertAd(float delay)
    {
        //延时显示
        lastShowInsertTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - lastShowInsertTime < delay)
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.LogFormat("===== {0}秒后显示插屏 =====", delay);
        ADManager._instance.showInsert();
    }

    /// <summary>
    /// 显示banner
    /// </summary>
    public void ShowBannerAd()
    {
        ADManager._instance.showBanner();
    }

    /// <summary>
    /// 显示隐私政策
    /// </summary>
    public void ShowYSZC()
    {
        Debug.Log("===== 点击隐私政策 =====");
        ADManager._instance.yszc();
    }

    /// <summary>
    /// 显示更多游戏
    /// </summary>
    public void ShowMoreGame()
    {
        Debug.Log("===== 点击更多精彩 =====");
        ADManager._instance.more();
    }

    /// <summary>
    /// 播放视频
    /// </summary>
    /// <param name="succ"></param>
    /// <param name="fail"></param>
    public void ShowVideo(Action succ, Action fail = null)
    {

        ADManager._instance.showVideo(succ, fail);
    }

    /// <summary>
    /// 插叙圣经 描述文字
    /// </summary>
    /// <param name="desc"></param>
    /// <param name="succ"></param>
    /// <param name="fail"></param>
    /// <param name="yesBtnTxt"></param>
    /// <param name="noBtnTxt"></param>
    /// <param name="titleTxt"></param>
    public void ShowVideoDia(string desc, Action succ, Action fail = null, string yesBtnTxt = "确定", string noBtnTxt = "不了", string titleTxt = "提示")
    {
        Tips.Instance.setVideoDia(desc, succ, fail, yesBtnTxt, noBtnTxt, titleTxt);

    }


    /// <summary>
    /// 显示消息框
    /// </summary>
    /// <param name="descTxt"></param>
    /// <param name="btnTxt_1"></param>
    /// <param name="btnAction_1"></param>
    /// <param name="btnTxt_2"></param>
    /// <param name="btnAction_2"></param>
    /// <param name="titleTxt"></param>
    public void ShowMessageDia(string descTxt, string btnTxt_1, Action btnAction_1, string btnTxt_2 = null, Action btnAction_2 = null, string titleTxt = "提示")
    {

        Tips.Instance.setMessDia(descTxt, btnTxt_1, btnAction_1, btnTxt_2, btnAction_2, titleTxt);
    }

}
