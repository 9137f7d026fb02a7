/*
 * Shop buttons that grant rewards after a video plays through DXAdTool: coins, medals, or the
 * permanent double-coin flag. OnEnable and the double-coin callback keep the button label and coin
 * icon matched to Upgrade.doubleCoins.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店视频项（金币/勋章/双倍金币）
/// </summary>
public class Dx_shopVideoItemCtrl : MonoBehaviour
{
	public Text doubleCoinText;

	public GameObject doubleCoinVideoCoin;

	/// <summary>
	/// 启用时刷新双倍金币按钮状态
	/// </summary>
	private void OnEnable()
	{
		// The label and icon are re-read from the shared flag on each enable.
		if (Upgrade.doubleCoins)
		{
			this.doubleCoinText.text = "已拥有";
			this.doubleCoinVideoCoin.SetActive(false);
		}
		else
		{
			this.doubleCoinText.text = "领取";
			this.doubleCoinVideoCoin.SetActive(true);
		}
	}

	/// <summary>
	/// 视频奖励：金币
	/// </summary>
	public void OnVideoAddCoin()
	{
		if (DXAdTool.Instance == null)
		{
			return;
		}
		// The reward is granted only inside the callback passed to ShowVideo.
		DXAdTool.Instance.ShowVideo(delegate
		{
			Upgrade.AddCoins(5000);
		}, null);
	}

	/// <summary>
	/// 视频奖励：勋章
	/// </summary>
	public void OnVideoAddDemal()
	{
		if (DXAdTool.Instance == null)
		{
			return;
		}
		DXAdTool.Instance.ShowVideo(delegate
		{
			Upgrade.AddMedals(10);
		}, null);
	}

	/// <summary>
	/// 双倍金币：视频领取或已拥有提示
	/// </summary>
	public void OnVideoDoubleCoin()
	{
		if (Upgrade.doubleCoins)
		{
			if (DXAdTool.Instance != null)
			{
				DXAdTool.Instance.ShowTips("已经拥有双倍金币了！");
			}
		}
		else
		{
			if (DXAdTool.Instance != null)
			{
				DXAdTool.Instance.ShowVideo(delegate
				{
					Upgrade.doubleCoins = true;
					// The UI is updated here because OnEnable will not run again while the panel
					// stays open.
					this.doubleCoinText.text = "已拥有";
					this.doubleCoinVideoCoin.SetActive(false);
				}, null);
			}
		}
	}

}
