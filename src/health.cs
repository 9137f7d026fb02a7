/*
 * Loads scene index 1 in the background and lets it activate only after two scaled-time seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class health : MonoBehaviour
{
    AsyncOperation async;
    // Use this for initialization
    void Start()
    {
        StartCoroutine("LoadGame");
    }
    IEnumerator LoadGame()
    {
        //异步加载
        async = SceneManager.LoadSceneAsync(1);
        async.allowSceneActivation = false;//异步资源加载完成不会直接切换scene，需手动调用
        yield return new WaitForSeconds(2);
        async.allowSceneActivation = true;
    }

}
