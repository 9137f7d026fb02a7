/*
 * Holds a public float value for other code to read; Start is empty.
 */
using UnityEngine;

public class TotalVolume : MonoBehaviour {
	public float value;

	public void Start () {
	
	}
}
