using UnityEngine;

/// <summary>
/// A thrown rock that travels in a straight line, hits the first enemy its circle overlaps, and
/// then deals splash damage and slowdown. Throw() sizes both the model and the hit radius from the
/// downward speed of the throw.
/// </summary>
public class RockAmmo : BaseAmmo
{
	protected override void Init()
	{
		_damage = 5f;
		_damageRadius = 0.5f;
		_radius = 0.415f;
	}

	protected override void UpdatePosition(float deltaTime)
	{
		// Computes the position from the start point, start velocity and elapsed time rather than
		// stepping the previous frame's position.
		_transform.position = PathClass.CalculatePositionLine(_startPosition, _startVelocity, deltaTime);
	}

	protected override void CheckCollision(Vector3 oldPosition, Vector3 newPosition)
	{
		TorreNor.Circle circle = new TorreNor.Circle(new Vector2(newPosition.x, newPosition.y), _radius * CONST.CELL_RADIUS);
		IsCollisionCircleEnemy(circle);
	}

	protected override void Impact(BaseEnemy enemy)
	{
		base.Impact(enemy);
		MakeSplashDamage(3);
		MakeSplashSlowdown();
		Destroy(gameObject);
		// Destroy is deferred to the end of the frame, so the position is still valid here.
		ComicsText.Appearance(transform.position, COMICS_TEXT.POW);
	}

	/// <summary>
	/// Left empty so the random tilt set in Throw is kept in flight.
	/// </summary>
	protected override void SetRotation(Vector3 velocity)
	{
	}

	public override void Throw(Vector2 velocity)
	{
		// A downward speed of 8 gives scale 1. The model then grows by 0.415 / 0.3 ≈ 1.38 and the
		// radius stays at 0.415.
		float scale = (0f - velocity.y) / 8f;
		transform.localScale *= scale * 0.415f / 0.3f;
		_radius *= scale;
		base.Throw(velocity);
		_transform.eulerAngles = new Vector3(240f + 60f * Random.value, 90f, 270f);
	}
}
