/*
 * Slides the object in from the left over 0.3 seconds each time it is enabled.
 */
using UnityEngine;

public class PauseSlide : MonoBehaviour {
	private float _time;
	
	public void OnEnable () {
		_time = 0.3f;
        // Calling Update here places it at x = -4.6*0.3 = -1.38 before the first frame, so it
        // never shows at its old position.
        Update();
	}
	
	public void Update () {
		if(_time > 0)
            _time = Mathf.Max(_time - Time.deltaTime, 0);
        else _time = 0;
        transform.localPosition = -4.6f * Vector3.right * _time;
	}
}
