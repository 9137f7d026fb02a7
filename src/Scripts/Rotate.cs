/*
 * Turns the object in steps of -30° about Z, one step each time 1 / speed seconds pass, completing
 * a turn every 12 steps.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	private float _time;

	private int phase;

	public float speed = 1f;

	public void Update()
	{
		_time += Time.deltaTime * speed;
		if (_time >= 1f)
		{
			// Wraps the phase into 0–11, so the angle goes 0, 330, 300 and so on.
			if (--phase < 0)
			{
				phase += 12;
			}
			transform.eulerAngles = new Vector3(0f, 0f, 30 * phase);
			// Subtracting 1 rather than zeroing keeps the leftover time. Even when a frame adds
			// more than 1, only one step is made.
			_time -= 1f;
		}
	}
}
