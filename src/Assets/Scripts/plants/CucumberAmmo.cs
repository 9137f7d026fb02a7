/*
 * Straight-flying cucumber projectile. On impact it splashes damage and poison, and at cucumber
 * upgrade level 2 or more it also slows enemies.
 */
using UnityEngine;

public class CucumberAmmo : BaseAmmo
{
	protected override void	Init()
	{
		_damage			= Upgrade.GetValue(UPGRADE_ENTITY.CUCUMBER) >= 1 ? 2.01f : 1.51f;

		if (Upgrade.IsAddDamage()) _damage	+= 1.01f;

		_damageRadius	= 1.3f;
		_radius			= 0.25f;
	}

	protected override void	CheckCollision(Vector3 oldPosition, Vector3 newPosition)
	{
		TorreNor.Circle	circle	= new TorreNor.Circle(new Vector2(newPosition.x, newPosition.y), 0.25f * CONST.CELL_RADIUS);
		IsCollisionCircleEnemy(circle);
	}

	/// <summary>
	/// Empty override, so nothing here sets a rotation from the velocity.
	/// </summary>
	protected override void	SetRotation(Vector3 velocity)
	{
	}

	protected override void	Impact(BaseEnemy enemy)
	{
		base.Impact(enemy);

		MakeSplashDamage(-1, false);
        // Poison strength is 3 at upgrade level 0 or below, and 1.35 × 3 = 4.05 otherwise.
        MakeSplashPoison((Upgrade.GetValue(UPGRADE_ENTITY.CUCUMBER) <= 0 ? 1f : 1.35f) * 3f);
		if (Upgrade.GetValue(UPGRADE_ENTITY.CUCUMBER) > 1) MakeSplashSlowdown();

		Effect(transform.position);
		Destroy(gameObject);
	}

	protected override void	UpdatePosition(float deltaTime)
	{
		_transform.position	= PathClass.CalculatePositionLine(_startPosition, _startVelocity, deltaTime);
	}
}
