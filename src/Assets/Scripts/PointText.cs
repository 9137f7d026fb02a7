/*
 * Shows a floating points label that pops in, drifts up and aside, pops out, and destroys itself
 * after three seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointText : MonoBehaviour
{
	public Text text;

	private float _time;

	/// <summary>
	/// The label spawns at zero scale and fixed z −8.1 under the enemies' transform; Update grows
	/// it.
	/// </summary>
	public static PointText Create(Vector3 position, string text)
	{
		PointText pointText = Object.Instantiate(Prefabs.pointText);
		pointText.text.text = text;
		pointText.transform.localScale = Vector3.zero;
		position.z = -8.1f;
		pointText.transform.parent = Enemies.GetTransform();
		pointText.transform.position = position;
		return pointText;
	}

	public void Update()
	{
		float scale = 0f;
		_time += Time.deltaTime;
		if (_time > 3f)
		{
			Object.Destroy(gameObject);
		}
		else if (_time > 2.7f)
		{
			// Uses the same pop curve as the opening, driven by the time left (3 − t) so it
			// shrinks back to zero.
			scale = 3f - _time;
			scale = 1.3f * scale / 0.3f - 1f;
			scale = (1f - scale * scale) / 0.91f;
		}
		else if (_time > 0.3f)
		{
			scale = 1f;
			transform.position += Time.deltaTime * new Vector3(0.1f, 0.5f, 0f) * CONST.CELL_RADIUS;
		}
		else
		{
			// With u = 1.3·t/0.3 − 1, scale = (1 − u²)/0.91. That gives 0 at t = 0 and 1 at t =
			// 0.3, overshooting to about 1.1 where u = 0.
			scale = _time;
			scale = 1.3f * scale / 0.3f - 1f;
			scale = (1f - scale * scale) / 0.91f;
		}
		transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER * 0.0075f * scale;
	}
}
