using UnityEngine;

// Carries its child Aerobomb or Aerobox in from the right, drifting down and to the left, and away.
// Tapping the cargo destroys the parachute with it (AeroBase.Activate).
public class Parachute : MonoBehaviour
{
	public float speed = 1f;

	public float fallSpeed = 0.4f;

	private Vector3 _startPosition;

	private float _time;

	private bool _wasView;

	public void Start()
	{
		// Starts beyond column 12 at a random row in [-0.5, 1.5).
		_startPosition = new Vector3(PathClass.XToCellCenterX(12.5f), PathClass.YToCellCenterY(2f * Random.value - 0.5f), -7.5f);
		transform.position = _startPosition;
	}

	public void Update()
	{
		// When paused, _time stops, so the position holds.
		if (GameLogic.isPause)
		{
			return;
		}
		_time += Time.deltaTime;
		transform.position = _startPosition + _time * new Vector3(-speed * CONST.CELL_SIZE.x, -fallSpeed * CONST.CELL_SIZE.y, 0f);
		if (!_wasView && transform.position.x < PathClass.XToCellCenterX(11f))
		{
			_wasView = true;
			GameLogic.ViewEnemy(GetType());
		}
		// Removed once it is past column -1.5 or below row 9.
		if (transform.position.x < PathClass.XToCellCenterX(-1.5f) || transform.position.y < PathClass.YToCellCenterY(9f))
		{
			Destroy(gameObject);
		}
	}
}
