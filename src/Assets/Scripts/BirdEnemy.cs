using System;
using System.Collections.Generic;
using UnityEngine;

public class BirdEnemy : BaseEnemy
{
	protected override string[] animName
	{
		get
		{
			return BirdEnemy._animName;
		}
	}

	public override void Init()
	{
		base.Init();
		this.animLength = new float[this.animName.Length];
		for (int i = 0; i < this.animName.Length; i++)
		{
			if (this.anim[this.animName[i]])
			{
				this.animLength[i] = this.anim[this.animName[i]].length;
			}
			else
			{
				this.animLength[i] = 0f;
			}
		}
		this._specialNumber = ((UnityEngine.Random.value >= 0.5f) ? -1 : (4 + (int)(UnityEngine.Random.value * 17f)));
	}

	public void Start()
	{
		this._speed *= this.speedScale;
	}

	public override void Appearance()
	{
		base.transform.position = new Vector3(PathClass.XToCellCenterX(13f), PathClass.YToCellBottomY(0f), -0.5f * UnityEngine.Random.value);
		this.StartMove();
		EnemyDepthSort.AddFly(base.transform);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		EnemyDepthSort.RemoveFly(base.transform);
	}

	private void StartMove()
	{
		this._phase = BIRD_ENEMY_PHASE.MOVE;
		this._time = 0f;
		this.PlayAnim(0, this._time);
	}

	protected override void StartAttack()
	{
		base.StartAttack();
		this._phase = BIRD_ENEMY_PHASE.ATTACK_START;
		this.PlayAnim((int)this._phase, this._time);
		this._startAttackPosition = base.transform.position;
		this.SetDefaultEffect();
		this.UnsetPoisonEffect();
	}

	protected override void StartDeath(bool burn)
	{
		base.StartDeath(false);
		this._time = 0f;
		this._phase = BIRD_ENEMY_PHASE.DEATH;
		this.PlayAnim(7, this._time);
		base.transform.rotation = Quaternion.Euler(Vector3.zero);
		this.SetDefaultEffect();
		this.UnsetPoisonEffect();
	}

	protected override void PhaseUpdate()
	{
		if (this._retireStarted && this._phase == BIRD_ENEMY_PHASE.MOVE)
		{
			this.StartRetire();
			return;
		}
		switch (this._phase)
		{
		case BIRD_ENEMY_PHASE.MOVE:
			if (this._time >= this.animLength[(int)this._phase])
			{
				this._time -= this.animLength[(int)this._phase];
				if (base.transform.position.x < PathClass.XToCellCenterX(4.5f))
				{
					this.StartAttack();
					return;
				}
				bool special = false;
				if (this.animLength[2] > 0f)
				{
					special = (this._number == this._specialNumber);
				}
				this._number++;
				if (!special)
				{
					int moveAnim = (this.animLength[1] > 0f && UnityEngine.Random.value <= 0.2f) ? 1 : 0;
					this.PlayAnim(moveAnim, this._time);
				}
				else
				{
					this._phase = BIRD_ENEMY_PHASE.SPECIAL_START;
					this.PlayAnim((int)this._phase, this._time);
					this.PlaySound(this.specSound);
				}
			}
			base.transform.position -= this._speed * Time.deltaTime * CONST.CELL_SIZE.x * Vector3.right * this.GetCoef();
			if (!this.wasView && base.transform.position.x < PathClass.XToCellCenterX(11f))
			{
				this.wasView = true;
				if (GameLogic.ViewEnemy(base.GetType()))
				{
					this._specialNumber = 7;
				}
			}
			return;
		case BIRD_ENEMY_PHASE.MOVE_2:
			return;
		case BIRD_ENEMY_PHASE.SPECIAL_START:
			if (this._time >= this.animLength[(int)this._phase])
			{
				this._time -= this.animLength[(int)this._phase];
				this._phase = BIRD_ENEMY_PHASE.SPECIAL_LOOP;
				this.PlayAnim((int)this._phase, this._time);
			}
			return;
		case BIRD_ENEMY_PHASE.SPECIAL_LOOP:
			if (this._time >= this.animLength[(int)this._phase])
			{
				this._time -= this.animLength[(int)this._phase];
				if ((this._specialCount -= 1) <= 0)
				{
					this._phase = BIRD_ENEMY_PHASE.SPECIAL_END;
				}
				this.PlayAnim((int)this._phase, this._time);
			}
			return;
		case BIRD_ENEMY_PHASE.SPECIAL_END:
			if (this._time >= this.animLength[(int)this._phase])
			{
				this._time -= this.animLength[(int)this._phase];
				this._phase = BIRD_ENEMY_PHASE.MOVE;
				this.PlayAnim((int)this._phase, this._time);
			}
			return;
		case BIRD_ENEMY_PHASE.ATTACK_START:
			if (this._time >= this.animLength[(int)this._phase])
			{
				this._phase = BIRD_ENEMY_PHASE.ATTACK_LOOP;
				this.PlayAnim((int)this._phase, this._time - this.animLength[(int)BIRD_ENEMY_PHASE.ATTACK_START]);
			}
			this.UpdateAttackFlight();
			return;
		case BIRD_ENEMY_PHASE.ATTACK_LOOP:
			this.UpdateAttackFlight();
			return;
		case BIRD_ENEMY_PHASE.DEATH:
			base.transform.position -= 0.5f * this._speed * Time.deltaTime * CONST.CELL_SIZE.y * Vector3.up;
			if (this._time >= this.animLength[(int)this._phase])
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
			return;
		case BIRD_ENEMY_PHASE.PREPEAR_FALL:
			if (this._time >= this.animLength[4])
			{
				this._phase = BIRD_ENEMY_PHASE.START_FALL;
				this._time = 0f;
				this.PlayAnim(5, 0f);
				this.PlaySound(ENEMY_SOUND.ATTACK);
			}
			return;
		case BIRD_ENEMY_PHASE.START_FALL:
			if (this._time >= this.animLength[5])
			{
				this._phase = BIRD_ENEMY_PHASE.FALL;
				this.PlayAnim(6, 0f);
			}
			this.UpdateFall();
			return;
		case BIRD_ENEMY_PHASE.FALL:
			this.UpdateFall();
			return;
		default:
			return;
		}
	}

	private void UpdateAttackFlight()
	{
		float y = base.transform.position.y;
		base.transform.position = this._startAttackPosition - 2f * (this._time * CONST.CELL_SIZE.x * Vector3.right + 2f * this._time * this._time * this._time * CONST.CELL_SIZE.y * Vector3.up);
		Vector3 eulerAngles = base.transform.rotation.eulerAngles;
		eulerAngles.z = 60f * this._time;
		base.transform.rotation = Quaternion.Euler(eulerAngles);
		if (y > PathClass.YToCellCenterY(4f) && base.transform.position.y <= PathClass.YToCellCenterY(4f))
		{
			if (Fertilizer.CanAttack(0))
			{
				this.Attack(0);
			}
		}
		else if (y > PathClass.YToCellCenterY(6f) && base.transform.position.y <= PathClass.YToCellCenterY(6f) && Fertilizer.CanAttack(1))
		{
			this.Attack(1);
		}
		if (base.transform.position.y <= PathClass.YToCellCenterY(9f))
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void UpdateFall()
	{
		base.transform.position = this._startAttackPosition - 2f * (this._time * CONST.CELL_SIZE.x * Vector3.right + 2f * this._time * this._time * this._time * CONST.CELL_SIZE.y * Vector3.up);
		Vector3 eulerAngles = base.transform.rotation.eulerAngles;
		eulerAngles.z = 60f * this._time;
		base.transform.rotation = Quaternion.Euler(eulerAngles);
		if (base.transform.position.y <= PathClass.YToCellCenterY(9f))
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		this.CheckFallCollision();
	}

	private void Attack(int target)
	{
		if ((target != 0 || Fertilizer.CanAttack(1)) && target != 1 && UnityEngine.Random.value <= 0.5f)
		{
			return;
		}
		this._time = 0.26f;
		this._phase = BIRD_ENEMY_PHASE.DEATH;
		this.PlayAnim(7, this._time);
		base.transform.rotation = Quaternion.Euler(Vector3.zero);
		Fertilizer.MakeDamage(target);
		this.PlaySound(ENEMY_SOUND.DEATH);
	}

	public override TorreNor.Box _GetCollider()
	{
		if (this._phase >= BIRD_ENEMY_PHASE.PREPEAR_FALL && this._phase <= BIRD_ENEMY_PHASE.FALL)
		{
			return new TorreNor.Box(new Vector2(base.transform.position.x - 0.4f * CONST.CELL_RADIUS, base.transform.position.y - 0.4f * CONST.CELL_RADIUS), new Vector2(base.transform.position.x + 0.3f * CONST.CELL_RADIUS, base.transform.position.y + 0.4f * CONST.CELL_RADIUS));
		}
		if (this._phase >= BIRD_ENEMY_PHASE.SPECIAL_START && this._phase < BIRD_ENEMY_PHASE.SPECIAL_END)
		{
			return new TorreNor.Box(new Vector2(base.transform.position.x - 0.8f * CONST.CELL_RADIUS, base.transform.position.y - 0.4f * CONST.CELL_RADIUS), new Vector2(base.transform.position.x + 0.8f * CONST.CELL_RADIUS, base.transform.position.y + 0.8f * CONST.CELL_RADIUS));
		}
		return new TorreNor.Box(new Vector2(base.transform.position.x - 0.5f * CONST.CELL_RADIUS, base.transform.position.y - 0.2f * CONST.CELL_RADIUS), new Vector2(base.transform.position.x + 0.5f * CONST.CELL_RADIUS, base.transform.position.y + 0.4f * CONST.CELL_RADIUS));
	}

	public override bool Slowdown(float time)
	{
		return this._phase < BIRD_ENEMY_PHASE.RETIRE_START && base.Slowdown(time);
	}

	public override void Poison(float time)
	{
		if (this._phase < BIRD_ENEMY_PHASE.ATTACK_START)
		{
			Debug.Log("Poison");
			base.Poison(time);
		}
	}

	private void SaveDefaultValues()
	{
		if (this._animSpeed == null)
		{
			if (this.animLength[1] > 0f)
			{
				this._animSpeed = new float[]
				{
					this.anim[this.animName[0]].speed,
					this.anim[this.animName[1]].speed
				};
			}
			else
			{
				this._animSpeed = new float[]
				{
					this.anim[this.animName[0]].speed
				};
			}
		}
	}

	protected override void SetSlowdownEffect()
	{
		this.SaveDefaultValues();
		base.SetSlowdownEffect();
		this.anim[this.animName[0]].speed = this._animSpeed[0] * 0.5f;
		if (this.animLength[1] > 0f)
		{
			this.anim[this.animName[1]].speed = this._animSpeed[1] * 0.5f;
		}
	}

	protected override void SetDefaultEffect()
	{
		base.SetDefaultEffect();
		if (this._animSpeed != null)
		{
			this.anim[this.animName[0]].speed = this._animSpeed[0];
			if (this.animLength[1] > 0f)
			{
				this.anim[this.animName[1]].speed = this._animSpeed[1];
			}
		}
	}

	protected override float GetCoef()
	{
		float coef = base.GetCoef();
		if (this._slowdownTime > 0f && this._phase == BIRD_ENEMY_PHASE.MOVE)
		{
			coef = 0.5f;
		}
		return coef;
	}

	public override bool CanCollide()
	{
		return base.CanCollide() && this._phase < BIRD_ENEMY_PHASE.DEATH;
	}

	public bool Click(Vector2 position)
	{
		if (this._phase == BIRD_ENEMY_PHASE.SPECIAL_LOOP && this.GetCollider().IsIn(position))
		{
			GameLogic.DeathEnemy(base.GetType(), this.pointsMul);
			GameLogic.AddPoints(50, "BIRD CLICK");
			this.StartFall();
			return true;
		}
		return false;
	}

	private void StartFall()
	{
		this._phase = BIRD_ENEMY_PHASE.PREPEAR_FALL;
		this._time = 0f;
		this._startAttackPosition = base.transform.position;
		this.PlayAnim(4, 0f);
		this.SetDefaultEffect();
		this.UnsetPoisonEffect();
	}

	public override void StartRetire()
	{
		Debug.Log("StartRetire");
		this._phase = BIRD_ENEMY_PHASE.START_FALL;
		this._time = 0f;
		this.PlayAnim(5, 0f);
		this.PlaySound(ENEMY_SOUND.ATTACK);
		this._startAttackPosition = base.transform.position;
		this.SetDefaultEffect();
		this.UnsetPoisonEffect();
	}

	private void CheckFallCollision()
	{
		using (List<JumpEnemy>.Enumerator enumerator = JumpEnemy.all.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				JumpEnemy enemy = enumerator.Current;
				if (!enemy.IsDescent() && TorreNor.CollisionClass.GetIntersect(this.GetCollider(), enemy.GetCollider()).isExist)
				{
					this._time = 0.26f;
					this._phase = BIRD_ENEMY_PHASE.DEATH;
					this.PlayAnim(7, this._time);
					base.transform.rotation = Quaternion.Euler(Vector3.zero);
					this.PlaySound(ENEMY_SOUND.DEATH);
					int hits = Boom.MakeDamage(base.transform.position, 1f * CONST.CELL_RADIUS, 5.1f, false);
					while (hits > 0)
					{
						APvDZ_Progress.IncParam(ACHIEVEMENT.PRIDE);
						hits--;
					}
					return;
				}
			}
		}
		using (List<PlateEnemy>.Enumerator enumerator2 = PlateEnemy.all.GetEnumerator())
		{
			while (enumerator2.MoveNext())
			{
				PlateEnemy enemy2 = enumerator2.Current;
				if (enemy2.CanCollide() && TorreNor.CollisionClass.GetIntersect(this.GetCollider(), enemy2.GetCollider()).isExist)
				{
					this._time = 0.26f;
					this._phase = BIRD_ENEMY_PHASE.DEATH;
					this.PlayAnim(7, this._time);
					base.transform.rotation = Quaternion.Euler(Vector3.zero);
					this.PlaySound(ENEMY_SOUND.DEATH);
					int hits2 = Boom.MakeDamage(base.transform.position, 1f * CONST.CELL_RADIUS, 5.1f, false);
					while (hits2 > 0)
					{
						APvDZ_Progress.IncParam(ACHIEVEMENT.PRIDE);
						hits2--;
					}
					break;
				}
			}
		}
	}

	public override bool CanEat()
	{
		return base.CanEat() && this._phase < BIRD_ENEMY_PHASE.ATTACK_START;
	}

	public override void StartEat()
	{
		base.StartEat();
		this.anim[this.animName[this._currentAnim]].speed = 0f;
	}

	public override void ApplyDamage(float value, bool burn)
	{
		if (this._health <= 0f || this._isEating || (GameLogic.isEnd && value < 10000f))
		{
			return;
		}
		bool diving = this._health > 0f && !this._isEating && this._phase >= BIRD_ENEMY_PHASE.ATTACK_START && this._phase <= BIRD_ENEMY_PHASE.ATTACK_LOOP;
		base.ApplyDamage(value, burn);
		if (diving && this._health <= 0f)
		{
			APvDZ_Progress.IncParam(ACHIEVEMENT.NOSEDIVE);
		}
	}

	public AudioClip specSound;

	protected static readonly string[] _animName = new string[]
	{
		"mov",
		"mov2",
		"spc_start",
		"spc_loop",
		"spc_end",
		"at",
		"at_loop",
		"death"
	};

	protected float _speed;

	private int _number;

	private bool wasView;

	protected BIRD_ENEMY_PHASE _phase = BIRD_ENEMY_PHASE.NO;

	private Vector3 _startAttackPosition = Vector3.zero;

	private float[] _animSpeed;

	private int _specialNumber = -1;

	private int _specialCount = 3;
}
