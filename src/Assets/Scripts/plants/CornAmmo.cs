/*
 * Straight-flying corn projectile whose damage depends on the corn upgrade level. When Corn flags
 * a shot super before Throw, the shot tints its smoke and texture and explodes on impact in a
 * wider blast with doubled damage.
 */
using UnityEngine;

public class CornAmmo : BaseAmmo
{
	protected override void	Init()
	{
		// Example: corn upgrade 1 with the extra-damage bonus gives 6.1 + 1.01 = 7.11.
		_damage			= Upgrade.GetValue(UPGRADE_ENTITY.CORN) >= 1 ? 6.1f : 4.1f;

		if (Upgrade.IsAddDamage()) _damage	+= 1.01f;

		_damageRadius	= 1.4f;
		_radius			= 0.25f;
	}

	public bool isSuper;

	public Renderer	_renderer;
	public Renderer	_smoke;

	public override void Throw(Vector2 velocity)
	{
		base.Throw(velocity);

		if (isSuper)
		{
			_smoke.material.color = new Color(0.5f, 0f, 0f, 1f);
			_renderer.material.mainTextureOffset += new Vector2(0.044f, -0.83f);
		}
	}

	protected override void	UpdatePosition(float deltaTime)
	{
		_transform.position	= PathClass.CalculatePositionLine(_startPosition, _startVelocity, deltaTime);
	}

	protected override void	CheckCollision(Vector3 oldPosition, Vector3 newPosition)
	{
		// The hit probe sits 0.3 × CHARACTER_SIZE_MULTIPLIER ahead along the flight direction.
		newPosition	+= 0.3f * _startVelocity.normalized * CONST.CHARACTER_SIZE_MULTIPLIER;
		TorreNor.Circle	circle	= new TorreNor.Circle(new Vector2(newPosition.x, newPosition.y), 0.25f * CONST.CELL_RADIUS);
		IsCollisionCircleEnemy(circle);
	}

	protected override void	Impact(BaseEnemy enemy)
	{
		base.Impact(enemy);

		if (isSuper)
		{
			_damageRadius	= 2.1f;
			CameraDebug.Shake();
		}

		if (isSuper)
		{
			GameObject	eff	= Instantiate<GameObject>(Prefabs.fertelizerEffect[4]);
			eff.transform.parent	= transform.parent;
			eff.transform.position	= transform.position;

			Boom.MakeDamage(transform.position, 2.1f * CONST.CELL_RADIUS, _damage * 2f, true);

			ComicsText.Appearance(transform.position, COMICS_TEXT.KABOOM);
		}
		else MakeSplashDamage(0, true);

		// Restores the 1.4 radius after a super impact raised it to 2.1.
		_damageRadius	= 1.4f;

		Destroy(gameObject);
	}
}
