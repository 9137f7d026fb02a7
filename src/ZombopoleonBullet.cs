/*
 * Projectile from Zombopoleon. Fall makes it drop with no target. Shot also picks target 0 or 1
 * and sends it on a half-second arc that damages that target and shows an explosion.
 */
using UnityEngine;

public class ZombopoleonBullet : BaseEnemy
{
	Vector3 _startPosition = Vector3.zero;
	int _target = -1;
	public void Shot()
	{
		Fall();
		// Picks the only target that can be attacked; if both or neither can, it picks at random.
		if(Fertilizer.CanAttack(0) && !Fertilizer.CanAttack(1))
			_target = 0;
		else if(Fertilizer.CanAttack(1) && !Fertilizer.CanAttack(0))
			_target = 1;
		if(_target < 0)
			_target = Random.value >= 0.5f ? 1 : 0;
	}
	public void Fall()
	{
		_startPosition = transform.position;
		_startPosition.z = -7f;
		transform.position = _startPosition;
		_time = 0;
	}
	protected override void PhaseUpdate()
	{
		// 抛物线
		float rate;
		// Moves linearly toward the target's cell and adds a parabola that peaks at rate 0.5, a
		// quarter of (1 + 2·target) cell heights above the line.
		if(_target >= 0)
		{
			rate = _time / 0.5f;
			transform.position = (1 - rate) * _startPosition + rate * PathClass.XYToCellBottom(2, 4 + 2 * _target) + Vector3.up * (1 - rate) * rate * CONST.CELL_SIZE.y * (1 + 2 * _target);
		}
		else
		{
			// Without a target it falls faster and faster while drifting left, and is destroyed
			// after one second without dealing damage.
			rate = _time / 1.0f;
			transform.position = _startPosition - 4 * Vector3.up * CONST.CELL_SIZE.y * _time * _time - Vector3.right * _time * CONST.CELL_SIZE.x;
		}
		if(rate >= 1)
		{
			Destroy(gameObject);
			if(_target >= 0)
			{
				Fertilizer.MakeDamage(_target);
				Boom.Show(transform.position, 2 * CONST.CELL_RADIUS, 4.1f, false);
			}
		}
	}
	public override TorreNor.Box _GetCollider()
	{
		return new TorreNor.Box(new Vector2(transform.position.x, transform.position.y), new Vector2(transform.position.x , transform.position.y));
    }
}
