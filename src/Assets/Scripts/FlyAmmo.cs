/*
 * A projectile that drifts right from a fixed start point along a randomized sine wave until the
 * player presses it, then falls along a parabola and damages the first enemy it overlaps. Update
 * advances one clock and dispatches to Move or Attack by phase. Both compute position absolutely
 * from _startPosition and _time instead of adding steps, so StartAttack resets both, letting the
 * new curve begin where the old one ended. Rotation follows each frame's displacement. The object
 * is destroyed on a hit or once it falls to y = -4.5.
 */
using UnityEngine;

public class FlyAmmo : InputElementBase
{
    //------------------------------------------------------------------------------------------------
    FLY_ENEMY_PHASE _phase;
    Vector3 _startPosition;
    float _time;
    float _moveSpeed;
    float _flyFrequency;
    float _flyPhase;
    float _flyAcceleration;
    //------------------------------------------------------------------------------------------------
    public ParticleEmitter effect;

    //------------------------------------------------------------------------------------------------
    public void Start()
    {
        StartMove();
    }

    //------------------------------------------------------------------------------------------------
    public virtual void Update()
    {
        _time += Time.deltaTime;
        if (transform.position.y <= -4.5)
            Destroy(gameObject);
        switch (_phase)
        {
            case FLY_ENEMY_PHASE.MOVE:
                Move();
                break;
            case FLY_ENEMY_PHASE.ATTACK:
                Attack();
                break;
        }
    }

    //------------------------------------------------------------------------------------------------
    protected virtual void StartMove()
    {
        // Speed is 0.5 times a random factor from 0.9 to 1.1, so 0.45 to 0.55 units per second.
        // Frequency lies in 0.7 to 1.3 and phase in 0 to π, so each projectile bobs differently.
        _moveSpeed = 0.5f*(0.9f+Random.value*0.2f);
        _flyFrequency = 0.7f + Random.value * 0.6f;
        _flyPhase = Random.value * (float)System.Math.PI;
        _phase = FLY_ENEMY_PHASE.MOVE;
        _time = 0;
        transform.position = _startPosition = new Vector3(-5.2f, 2.8f, -0.05f);
    }

    //------------------------------------------------------------------------------------------------
    private void Move()
    {
        var previusPosition = transform.position;
        // x grows linearly with time while y oscillates about the start height with an amplitude
        // of a quarter cell height.
        transform.position = _startPosition + new Vector3(_moveSpeed * _time, 0.25f * CONST.CELL_SIZE.y * Mathf.Sin(_time * _flyFrequency + _flyPhase), 0);
        var newPosition = transform.position;
        SetRotation(newPosition - previusPosition);
    }

    //------------------------------------------------------------------------------------------------
    protected void StartAttack()
    {
        _phase = FLY_ENEMY_PHASE.ATTACK;
        _startPosition = transform.position;
        _time = 0;
        _flyAcceleration = 2f;
    }

    //------------------------------------------------------------------------------------------------
    protected void Attack()
    {
        var previusPosition = transform.position;
        // Horizontal speed is kept and the drop is 2·t², so 0.5 s into the attack it is 0.5 units
        // below where the press happened.
        transform.position = _startPosition + new Vector3(_moveSpeed * _time, -_flyAcceleration*_time*_time, 0);
        var newPosition = transform.position;
        SetRotation(newPosition - previusPosition);

        if (IsCollision(transform.position).isExist)
        {
            Destroy(gameObject);
            return;
        }
    }

    //------------------------------------------------------------------------------------------------
    private void SetRotation(Vector3 velocity) {
        // Turns the displacement's angle from radians into degrees about the z axis, so the sprite
        // faces its direction of travel.
        transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(velocity.y, velocity.x) * 180 / (float)System.Math.PI);
    }

    //------------------------------------------------------------------------------------------------
    protected void Boom(Vector3 position) {
        if (effect) {
            var newEffect = Instantiate(effect) as ParticleEmitter;
            newEffect.transform.position = position;
        }
    }

    //------------------------------------------------------------------------------------------------
    protected TorreNor.IntersectResult IsCollision(Vector3 position)
    {
        // Uses a circle of radius 0.5 at the projectile. The first enemy it overlaps spawns the
        // effect, takes 1 damage and ends the search, so at most one enemy is hit.
        var shim = new TorreNor.Circle(new Vector2(position.x, position.y), 0.5f);

        foreach (var i in BaseEnemy.all)
        {
            var intersect = i.IsCollision(shim);
            if (intersect.isExist)
            {
                Boom(position);
                i.ApplyDamage(1);
                return intersect;
            }
        }
        return TorreNor.IntersectResult.noExist;
    }
    //------------------------------------------------------------------------------------------------
    
    private bool HitTest (Vector2 position) {
        var delta = new Vector2(transform.position.x, transform.position.y) - position;
        var radius = 0.5f * CONST.CELL_SIZE.x;

        // Square box test: both offsets must be strictly within half a cell width.
        return delta.x < radius && delta.x > -radius && delta.y < radius && delta.y > -radius;
    }

    public override InputElementBase Press (Vector2 position) {
        // Only a projectile still flying reacts. Once it is attacking, later presses return null.
        if (_phase == FLY_ENEMY_PHASE.MOVE && HitTest(position)) {
            StartAttack();
            return this;
        }
        return null;
    }
}
