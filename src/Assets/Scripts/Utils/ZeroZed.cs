/*
 * Sets this object's z position to 0 every frame.
 */
using UnityEngine;

public class ZeroZed : MonoBehaviour { 
	
	public void Update () {
		transform.position -= Vector3.forward * transform.position.z;
	}
}
