using UnityEngine;

// The fire a pepper leaves where it hits: burns the enemies in it while it lasts, then goes out.
public class Fire : MonoBehaviour
{
	public float lifeTime	= 3f;
	public float radius	= 1.2f;
	public float damagePerSecond	= 1.01f;

	float	_time;

	public void	Update()
	{
		if (GameLogic.isPause) return;

		_time	+= Time.deltaTime;
		TorreNor.Circle	area	= new TorreNor.Circle(transform.position, radius * CONST.CELL_RADIUS);
		for (int i = 0; i < BaseEnemy.all.Count; i++)
		{
			BaseEnemy	enemy	= BaseEnemy.all[i];
			if (enemy.IsCollision(area).isExist)
			{
				enemy.ApplyDamage(damagePerSecond * Time.deltaTime, true);
			}
		}
		if (_time >= lifeTime)
		{
			Destroy(gameObject);
		}
	}
}
