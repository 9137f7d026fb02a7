/*
 * Logs a greeting once at start and the frame's deltaTime every frame.
 */
using UnityEngine;

public class Test_1 : MonoBehaviour {

	public void Start () {
		Debug.Log("Hello, world!");
	}
	
	public void Update () {
		Debug.Log(Time.deltaTime);
	}
}
