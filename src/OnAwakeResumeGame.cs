/*
 * Logs the current time scale, then resets it to normal speed.
 */
using UnityEngine;

public class OnAwakeResumeGame : MonoBehaviour
{
    void Awake()
    {
        Debug.Log("时间缩放 ===》 "+Time.timeScale);
        Time.timeScale = 1.0f;
    }
}
