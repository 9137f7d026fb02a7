/*
 * Each time this object is disabled, requests a delayed interstitial through DXAdTool, or only
 * logs if DXAdTool is absent.
 */
using UnityEngine;

public class AutoShowInsertDisable : MonoBehaviour
{

    public float delayTime = 0.3f;
    void OnDisable()
    {
        if (DXAdTool.Instance != null)
        {
            DXAdTool.Instance.ShowInsertAD(delayTime);
        }
        else
        {
            Debug.Log("OnDisable ===> 显示插屏 ");
        }
    }
}
