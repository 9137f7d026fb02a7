/*
 * Each LateUpdate resets the world rotation to target, undoing any rotation applied earlier that
 * frame.
 */
using UnityEngine;

public class AlignRotate : MonoBehaviour {
	public Vector3 target = Vector3.up * 90;

	private Transform _transform;

	public void Awake() {
		_transform = transform;
	}
	public void LateUpdate() {
		_transform.eulerAngles = target;
	}
}
