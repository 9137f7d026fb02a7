/*
 * Each time this object is enabled, requests an interstitial through DXAdTool after delayTime2
 * seconds, or only logs if DXAdTool is absent.
 */
using UnityEngine;

public class AutoShowInsertOnEnable : MonoBehaviour
{
    private static bool isFirstNoShow = false;
    public float delayTime2 = 0.3f;
    void OnEnable()
    {
        if (isFirstNoShow)
        {
            isFirstNoShow = false;
            return;
        }
        if (DXAdTool.Instance)
        {
            DXAdTool.Instance.ShowInsertAD(delayTime2);
        }
        else
        {
            Debug.Log("这里会调用插屏");
        }
    }

}
