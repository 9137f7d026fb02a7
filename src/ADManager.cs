/*
 * Persistent singleton that relays ad requests to static methods of a Java class and receives
 * video results back. Awake keeps the first instance and sets the region flag. Start then reads
 * the ad strategy from the Android activity; that value gates banners, interstitials and videos (0
 * turns them off) and sets the minimum gap between interstitials. Update runs a banner refresh
 * timer, an optional automatic interstitial timer outside CN, and a one-shot callback scheduler.
 * The public on* methods pass video results to whichever callbacks the last showVideo call stored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// 广告管理类。不用改
/// </summary>
public class ADManager : MonoBehaviour {
	public enum gnhw{EN,CN}

	[Tooltip("勾选每次都会清除数据，单次清除可选择菜单里的SDKTool,清除")]
	public bool cleanData;
	[Tooltip("是否开启自动弹插屏")]
	public bool hasInsert_Seconds;
	/// <summary>
	/// 0 disables banners, interstitials and videos, and videos then reward at once. 1, 2 and 3
	/// give interstitial gaps of 60, 20 and 1 seconds. Start overwrites this value.
	/// </summary>
	[Tooltip("广告策略，海外版会自动设置固定3")]
	public int ggtype;
	/// <summary>
	/// InertEnable requests interstitials only once its shared enable count exceeds this value.
	/// </summary>
	[HideInInspector]
	public int startAdtime;
	[Tooltip("自动弹插屏的间隔设置秒")]
	public int hasInsert_Seconds_time=30; 
	[Tooltip("国家地区，cn：国内，en：海外")]
	public gnhw Locale_area;
    /// <summary>
    /// android 类 路径
    /// </summary>
	[HideInInspector]
	public string calssl = "com.game.common.UnityMainActivity";    

 
    /// <summary>
    /// Seconds between the banner requests that Update makes.
    /// </summary>
    private float bannertimejg = 15;
    /// <summary>
    /// Seconds between automatic interstitials, used only outside CN when hasInsert_Seconds is on.
    /// </summary>
    private float inserttime = 60;
	public static ADManager _instance;
	[HideInInspector]
	public bool isGuoNei = true;
    Action action;
    Action falsecb;
	/// <summary>
	/// isGuoNei is derived here, before Start reads it in getGGType, so this order matters.
	/// </summary>
	void Awake(){
		print("===awake==");
		if(_instance == null){
			_instance = this;
		}else{
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
		if(Locale_area == gnhw.EN){
			isGuoNei = false;
		}else if(Locale_area == gnhw.CN){
			isGuoNei = true;
		}
	}
	void Start () {
		print("===Start==");
		// Any value other than 1, 2 or 3 leaves insertTimeLimit at 0, so no gap is enforced
		// between interstitials.
		ggtype = getGGType();
		if(ggtype == 1){
            insertTimeLimit = 60;
		}else if(ggtype == 2){
            insertTimeLimit = 20;
		}else if(ggtype == 3){
            insertTimeLimit = 1;
		}
	}

    /// <summary>
    /// Unscaled seconds left before another interstitial may be requested; showInsert reloads it
    /// from insertTimeLimit.
    /// </summary>
    private float insertTimeCount = 0.0f;
    private int insertTimeLimit;
    /// <summary>
    /// Pending one-shot callbacks keyed by delegate, each with its remaining seconds.
    /// </summary>
    Dictionary<Action, float> times = new Dictionary<Action, float>();
    /// <summary>
    /// Scheduling the same delegate again replaces its remaining time instead of adding a second
    /// entry. A time of 0 or less fires on the next Update.
    /// </summary>
    public void setTimeOut(Action acb,float time){
        times[acb] = time;
    }

	private float bjgcount;
	float insertcount;
    /// <summary>
    /// All timers use unscaled time, so they keep running while Time.timeScale is 0.
    /// </summary>
    void Update(){
        if(insertTimeCount > 0)
        {
            insertTimeCount -= Time.unscaledDeltaTime;
        }
		bjgcount += Time.unscaledDeltaTime;
		if(bjgcount >= bannertimejg){
			bjgcount = 0;
	          showBanner();

		}
		if(!isGuoNei){
			if(hasInsert_Seconds){
				insertcount += Time.unscaledDeltaTime;
				if(insertcount >= inserttime){
					insertcount = 0;
                       showInsert();
				}
			}
		}
        // The keys are copied first, because entries are removed and callbacks run inside the
        // loop; changing the dictionary while enumerating it directly would throw.
        List<Action> tmpacs = new List<Action>(times.Keys);
        for (int i = 0; i < tmpacs.Count; i++)
        {
            Action ac = tmpacs[i];
            times[ac]-=Time.unscaledDeltaTime;
            // The entry is removed before the callback runs, so a callback that calls setTimeOut
            // for itself gets a fresh entry instead of having it deleted.
            if(times[tmpacs[i]]<=0){
                times.Remove(tmpacs[i]);
                tmpacs[i]();
            }
            
        }
	}
    Action evgcsuccb;
	/// <summary>
	/// Stores succcb and asks the native class to open the game center; the success method below
	/// runs the stored callback when it is invoked.
	/// </summary>
	public void enterVivoGameCenter(Action succcb){
		evgcsuccb = succcb;
		AndroidJavaClass jc = new AndroidJavaClass(calssl);
		jc.CallStatic("enterVivoGameCenter");
	}
	public void enterVivoGameCenterSucccess(){
		if(evgcsuccb!=null)
			evgcsuccb();
	}
	/// <summary>
	/// Returns early when the pay_noad preference is 1, when ggtype is 0, or while the gap
	/// countdown is running. Example: with ggtype 2 the gap is 20 s, so a call 5 s after a sent
	/// request returns with about 15 s left.
	/// </summary>
	public void showInsert(){
		int haspaynoad = PlayerPrefs.GetInt("pay_noad");
		if(haspaynoad == 1){
			print("==haspaynoad==");
			return;
		}
		if(ggtype == 0){
			print("==ggtype == 0==");
			return;
		}
		if (insertTimeCount > 0)
        {
			print("==插屏间隔未到==" + insertTimeCount);
            return;
        }
		// The gap is timed from when the request is sent to native code.
		insertTimeCount = insertTimeLimit;
		print("==showInsert==");
		AndroidJavaClass jc = new AndroidJavaClass(calssl);
		jc.CallStatic("showInsert");
	}
    /// <summary>
    /// 显示banner
    /// </summary>
	public void showBanner(){
		if(ggtype == 0){
			print("==ggtype=0=");
			return;
		}
		int haspaynoad = PlayerPrefs.GetInt("pay_noad");
		if(haspaynoad == 1){
			print("==haspaynoad==");
			return;
		}
		print("==showBanner==");
		AndroidJavaClass jc = new AndroidJavaClass(calssl);
		jc.CallStatic("showBanner");
    }
    private ADCallback adcallback;
    private int ADIndex;
    /// <summary>
    /// Clears the Action callbacks so that results go to adc together with index. When ads are off
    /// (ggtype 0 or pay_noad 1), the reward is granted at once through onVideoComplete and native
    /// code is not called.
    /// </summary>
    public void showVideo(ADCallback adc,int index) {
        action = null;
        falsecb = null;
		print ("==showVideo==");
		ADIndex = index;
        adcallback = adc;

        if(ggtype == 0){
			print("==ggtype=0=");
            onVideoComplete();
			return;
		}
		int haspaynoad = PlayerPrefs.GetInt("pay_noad");
		if(haspaynoad == 1){
			print("==haspaynoad==");
            onVideoComplete();
			return;
		}
		AndroidJavaClass jc = new AndroidJavaClass(calssl);
		jc.CallStatic("showVideo");
	}
	public void yszc(){
		print("==yszc==");
		AndroidJavaClass jc = new AndroidJavaClass(calssl);
		jc.CallStatic("yszc");
    }
    public void more(){
		print("==more==");
		AndroidJavaClass jc = new AndroidJavaClass(calssl);
		jc.CallStatic("more");
	}
    /// <summary>
    /// 带有回调的视频
    /// </summary>
    /// <param name="action"></param>
    public void showVideo(Action action1,Action falsecb = null){
		action = action1;
        this.falsecb = falsecb;
        adcallback = null;
            
        if(ggtype == 0){
			onVideoComplete();
			return;
		}

		int haspaynoad = PlayerPrefs.GetInt("pay_noad");
		if(haspaynoad == 1){
			print("==haspaynoad==");
			onVideoComplete();
			return;
		}
		print("==showVideo==");
		AndroidJavaClass jc = new AndroidJavaClass(calssl);
		jc.CallStatic("showVideo");
	}
	Action exitcb;
    /// <summary>
    /// Runs the callback set through reigstExitCb, if there is one; a later registration replaces
    /// the earlier one.
    /// </summary>
    public void unityExitGame(){

        print ("==unityExitGame==");
		if(exitcb!=null)
			exitcb();
		
    }
	public void reigstExitCb(Action ecb	){
		exitcb = ecb;
	}
	/// <summary>
	/// Sends an interstitial request first, under the usual showInsert checks, then asks native
	/// code to exit.
	/// </summary>
	public void exitGame(){
		showInsert();

		AndroidJavaClass jc = new AndroidJavaClass(calssl);
		jc.CallStatic("exitGame");
    }

    /// <summary>
    /// 获得历史信息的广告类型
    /// </summary>
	public int getGGType(){
		using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
				ggtype = jo.Call<int> ("getGGtype");
			}
		}
		if(!isGuoNei){
			ggtype = 3;
		}
		print("==ggtype=="+ggtype);
		return ggtype;
	}
    /// <summary>
    /// 快捷使用安卓Toast，原生
    /// </summary>
    public void androidToast(string str){
		AndroidJavaClass jc = new AndroidJavaClass(calssl);
		jc.CallStatic("androidToast",str);
	}
	/// <summary>
	/// 视频完成，Android调用Unity
	/// </summary>
	public void onVideoComplete()
    {
        print("===== Unity onVideoComplete ======");
		if(GameObject.Find("ADManager") == null)
		{
			print("===== Not Found ADManager =====");
			return;
		}
		if(action != null){
			action();
		}else if (adcallback != null)
        {
            adcallback.onVideoComplete(ADIndex);
        }
		if(isGuoNei){
			Tips.Instance.ShowTips("观看视频完成，获得奖励");
		}else
			Tips.Instance.ShowTips("Reward for success");
	}
    /// <summary>
    /// 视频失败，Android调用Unity
    /// </summary>
    public void onVideoFailed()
    {
        print("===== Unity onVideoFailed ======");
        if (adcallback != null)
        {
            adcallback.onVideoFailed(ADIndex);
        }
        if(falsecb!=null)
            falsecb();
		if(isGuoNei){
			Tips.Instance.ShowTips("视频未准备完成，请稍后再试");
		}else
			Tips.Instance.ShowTips("No advertising for the time being");
	}
	/// <summary>
	/// 视频关闭接口
	/// </summary>
	public void onVideoClose()
    {
        print("===== Unity onVideoClose =====");
        if (adcallback != null)
        {
            adcallback.onVideoClose(ADIndex);
        }
        if(falsecb!=null)
            falsecb();
		if(isGuoNei){
			Tips.Instance.ShowTips("未观看完整视频无法获得奖励");
		}else
			Tips.Instance.ShowTips("No reward for not watching full video");
    }
    /// <summary>
    /// 视频开始播放
    /// </summary>
    public void onVideoShow()
    {
        print("==onVideoShow==");
        if (adcallback != null)
        {
            adcallback.onVideoShow(ADIndex);
        }
		
		if(isGuoNei){
			androidToast("观看完整视频可获得奖励");
		}else
			androidToast("Watch the full video for a reward");
	}

}
