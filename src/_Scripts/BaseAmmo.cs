/*
 * Base behaviour for projectiles. Throw records the start state, and each unpaused Update advances
 * time and lets the subclass place the projectile. It then removes the projectile past the field
 * bounds, or else hands the old and new positions to CheckCollision. Helpers test segments or
 * circles against the static enemy and shelf lists and call Impact on hits. Other helpers apply
 * splash damage and effects within _damageRadius cells.
 */
using UnityEngine;
using TorreNor;

public class BaseAmmo: MonoBehaviour
{
	protected Transform _transform;
	public float _damage;
	protected float _damageRadius;
	protected float _radius;
	
	protected float _time;
	protected Vector3 _startPosition;
	protected Vector3 _startVelocity;

	public ParticleEmitter effect;
	
	public BasePlant plant;
	
	/// <summary>
	/// Impact sets this to the ammoId of the last projectile that hit something; all projectiles
	/// share it.
	/// </summary>
	public static int ammo = -1;
	public int ammoId = -1;
	public int wave = -1;
	
	public void Awake()
	{
		_transform = transform;
		
		transform.localScale *= CONST.CHARACTER_SIZE_MULTIPLIER;
		
		Init();
	}
	protected virtual void Init()
	{
		
	}
	
	/// <summary>
	/// Faces the velocity: the Atan2 result in radians is multiplied by the constant to give
	/// degrees about z.
	/// </summary>
	protected virtual void SetRotation( Vector3 velocity )
	{
		// Rotation
		_transform.eulerAngles = 
			new Vector3( 0, 0, 57.29578f*Mathf.Atan2( velocity.y, velocity.x ) );
	}
	
	public virtual void Throw( Vector2 velocity )
	{
		_time = 0;
		_startPosition = _transform.position;
		// Depth is forced to -7 whatever the thrower's z.
		_startPosition.z = -7;
		_startVelocity = new Vector3( velocity.x, velocity.y, 0 );
		
		SetRotation( _startVelocity );
	}
	
	public virtual void Update()
	{
		if ( GameLogic.isPause )
			return;
		
		_time += Time.deltaTime;
		Vector3 oldPos = _transform.position;
		// Overrides receive the total time since Throw, not the frame delta.
		UpdatePosition( _time ); // Equation
		Vector3 newPos = _transform.position;
		

		// The projectile leaves when x passes the centre of column -1 or 13, or y drops below the
		// centre of row 9. PeasAmmo is only deactivated; all other ammo is destroyed.
		if ( newPos.x < PathClass.XToCellCenterX(-1) || newPos.x > PathClass.XToCellCenterX(13) || newPos.y < PathClass.YToCellCenterY(9) )
		{
			if ( this is PeasAmmo)
				gameObject.SetActive( false );
			else
				Destroy( gameObject );
			return;
		}

		
		CheckCollision( oldPos, newPos, _time );
	}
	
	protected virtual void UpdatePosition( float deltaTime )
	{
		
	}

	protected virtual void CheckCollision( Vector3 oldPosition, Vector3 newPosition )
	{
	}
	protected virtual void CheckCollision( Vector3 oldPosition, Vector3 newPosition, float deltaTime )
	{
		// The default ignores the time and forwards to the two-position overload.
		CheckCollision( oldPosition, newPosition );
	}
	
	protected IntersectResult IsCollisionPointEnemy( Segment collider )
	{
		return IsCollisionPointEnemy( collider, false, null );
	}
	/// <summary>
	/// Skips excludeEnemy and calls Impact on every enemy hit. It stops at the first hit unless
	/// allEnemies is true, in which case the last hit is returned.
	/// </summary>
	protected IntersectResult IsCollisionPointEnemy( Segment collider, bool allEnemies, BaseEnemy excludeEnemy )
	{
		IntersectResult intersection = IntersectResult.noExist;
		foreach( BaseEnemy enemy in BaseEnemy.all )
		{
			if ( enemy == excludeEnemy )
				continue;

			IntersectResult hit = enemy.IsCollision( collider );
			if ( hit.isExist )
			{
				intersection = hit;
				Impact( enemy );
				
				if ( !allEnemies )
					break;
			}
		}
		
		return intersection;
	}
	protected IntersectResult IsCollisionPointShelf( Segment collider )
	{
		IntersectResult intersection = IntersectResult.noExist;
		foreach( Shelf shelf in Shelf.all )
		{
			// Returns the first shelf hit; Impact(null) skips the plant notification.
			intersection = shelf.IsCollision( collider );
			if ( intersection.isExist )
			{
				Impact( null );
				
				break;
			}
		}
		
		return intersection;
	}
	protected IntersectResult IsCollisionCircleEnemy( Circle collider )
	{
		IntersectResult intersection = IntersectResult.noExist;
		foreach( BaseEnemy enemy in BaseEnemy.all )
		{
			intersection = enemy.IsCollision( collider );
			if ( intersection.isExist )
			{
				Impact( enemy );
				
				return intersection;
			}
		}
		
		return intersection;
	}
	protected IntersectResult IsCollisionCircleShelf( Circle collider )
	{
		IntersectResult intersection = IntersectResult.noExist;
		foreach( Shelf shelf in Shelf.all )
		{
			intersection = shelf.IsCollision( collider );
			if ( intersection.isExist )
			{
				Impact( null );
				
				break;
			}
		}
		
		return intersection;
	}
	
	protected virtual void Impact( BaseEnemy enemy )
	{
		ammo = ammoId;
		// Only enemy hits with a known plant report the wave to that plant.
		if ( enemy != null && plant != null )
			plant.ImpactAmmo( wave );
	}

	protected void MakeDamage( BaseEnemy enemy )
	{
		enemy.ApplyDamage( _damage );
	}
	
	protected int MakeSplashDamage( bool burn )
	{
		return MakeSplashDamage( 0, burn );
	}
	protected int MakeSplashDamage( int boomId, bool burn = false )
	{
		// The radius is converted from cells to world units, and the method returns whatever
		// Boom.Show returns.
		return Boom.Show( _transform.position, _damageRadius*CONST.CELL_RADIUS, _damage, true, boomId, burn );
	}
	protected void MakeSplashSlowdown()
	{
		foreach( BaseEnemy enemy in BaseEnemy.all )
		{
			// Tests the enemy's cached box directly instead of going through IsCollision, so
			// eating enemies are included; Slowdown itself may still refuse.
			IntersectResult intersection = CollisionClass.GetIntersect( new Circle( _transform.position, _damageRadius*CONST.CELL_RADIUS ), enemy.GetCollider() );
			if ( intersection.isExist )
				enemy.Slowdown( 4 );
		}
	}
	protected void MakeSplashPoison()
	{
		MakeSplashPoison( 1 );
	}
	protected void MakeSplashPoison( float mul )
	{
		foreach( BaseEnemy enemy in BaseEnemy.all )
		{
			IntersectResult intersection = CollisionClass.GetIntersect( new Circle( _transform.position, _damageRadius*CONST.CELL_RADIUS ), enemy.GetCollider() );
			if ( intersection.isExist )
				enemy.Poison( mul );
		}
	}
	protected void MakeSplashFreeze()
	{
		foreach( BaseEnemy enemy in BaseEnemy.all )
		{
			IntersectResult intersection = CollisionClass.GetIntersect( new Circle( _transform.position, _damageRadius*CONST.CELL_RADIUS ), enemy.GetCollider() );
			if ( intersection.isExist )
				enemy.Freeze( 3 );
		}
	}
	
	protected void Effect( Vector3 position )
	{
		if ( effect )
		{
			ParticleEmitter emitter = Instantiate( effect ) as ParticleEmitter;
			// The effect is parented to the projectile's parent rather than the projectile, so
			// destroying the projectile leaves the effect in place.
			emitter.transform.parent = transform.parent;
			emitter.transform.position = position;
		}
	}
}
