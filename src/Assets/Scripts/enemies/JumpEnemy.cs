/// <summary>
/// Moves enemies cell to cell over a node graph of shelves using a phase state machine. PhaseUpdate
/// sets the position every frame by interpolating between _currentNode and _nextNode with progress
/// = _time / current clip length. When that length elapses, NextPhase chooses the next phase and
/// clip. An enemy lands from above or walks in from a start node, then walks and jumps toward end
/// nodes. There it attacks a Fertilizer target, changes target or escapes, and it dies by falling
/// or burning. A static list orders all added instances by priority and row and writes that order
/// into z depth.
/// </summary>
public class JumpEnemy : BaseEnemy
{
	/// <summary>
	/// Kept ordered by Add. Sort gives each entry a z of -0.1 times its index.
	/// </summary>
	public static System.Collections.Generic.List<JumpEnemy> all = new System.Collections.Generic.List<JumpEnemy>();

	/// <summary>
	/// Indexed by JUMP_ENEMY_ANIM values, which PlayAnim also receives as ints. For example 2 is
	/// "mov", 6 is "mov2", 12 is "at" and 16 is "death".
	/// </summary>
	protected static readonly string[] _animName = new string[20]
	{
		"land_loop", "land_end", "mov", "jump_start", "jump", "jump_end", "mov2", "jump_start2", "jump2", "jump_end2",
		"spc_start", "spc_end", "at", "at_loop", "at2", "at_loop2", "death", "death_loop", "death2", "death_loop2"
	};

	public int priority;

	/// <summary>
	/// 255 means no front start position has been chosen yet.
	/// </summary>
	private static int _prevStartPosition = 255;

	/// <summary>
	/// Alternates between 0 and 1 for successive back enemies.
	/// </summary>
	private static int _prevBackStartPosition = 0;

	protected JUMP_ENEMY_PHASE _phase = JUMP_ENEMY_PHASE.NO;

	protected bool _back;

	protected Node _currentNode;

	protected Node _nextNode;

	protected int _target;

	protected float _burnTime;

	private UnityEngine.Material _burnMat;

	private UnityEngine.ParticleEmitter _burnFX;

	/// <summary>
	/// Holds the base speeds of clips 2 and 6, captured before the first slowdown or freeze so that
	/// SetDefaultEffect can restore them.
	/// </summary>
	private float[] _animSpeed;

	/// <summary>
	/// Holds a freeze duration received outside the walking phases. StartMoveInCell applies it
	/// later.
	/// </summary>
	private float _mustSetFreezeEffectTime;

	private UnityEngine.Vector3 _startDeathPosition = UnityEngine.Vector3.zero;

	private UnityEngine.Vector3 _startDeathVelocity = UnityEngine.Vector3.zero;

	protected override string[] animName => _animName;

	public static void Add(JumpEnemy enemy)
	{
		Add(enemy, front: true);
	}

	public override int GetY()
	{
		return _currentNode.y;
	}

	public static void Add(JumpEnemy enemy, bool front)
	{
		if (front)
		{
			// Front insertion scans backward and stops at the first entry that has lower priority,
			// or that has the same or lower priority and a row no greater than the new enemy's.
			// The new enemy is inserted after that entry. Example: with priorities [0, 0, 1], a
			// priority 0 enemy goes before the priority 1 entry.
			int index = all.Count - 1;
			while (index >= 0)
			{
				JumpEnemy other = all[index];
				if ((other.GetY() <= enemy.GetY() && other.priority <= enemy.priority) || other.priority < enemy.priority)
				{
					break;
				}
				index--;
			}
			all.Insert(index + 1, enemy);
		}
		else
		{
			// Back insertion scans forward and stops at the first entry that has higher priority,
			// or that has the same or higher priority and a row no smaller. The new enemy is
			// inserted before that entry.
			int index = 0;
			while (index < all.Count)
			{
				JumpEnemy other = all[index];
				if ((other.GetY() >= enemy.GetY() && other.priority >= enemy.priority) || other.priority > enemy.priority)
				{
					break;
				}
				index++;
			}
			all.Insert(index, enemy);
		}
		// Inserting shifts every later index, so all z values are rewritten.
		Sort();
	}

	public static void Remove(JumpEnemy enemy)
	{
		all.Remove(enemy);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// Removing the enemy here stops Sort from touching a destroyed object.
		Remove(this);
		if (_burnFX != null)
		{
			// The burn effect is parented to this enemy's parent rather than to the enemy, so it
			// is stopped here explicitly.
			_burnFX.emit = false;
		}
	}

	private static void Sort()
	{
		for (int i = 0; i < all.Count; i++)
		{
			JumpEnemy jumpEnemy = all[i];
			UnityEngine.Vector3 position = jumpEnemy.transform.position;
			position.z = -0.1f * i;
			jumpEnemy.transform.position = position;
		}
	}

	private void Resort(bool front)
	{
		Remove(this);
		Add(this, front);
	}

	public override void Init()
	{
		base.Init();
		// A missing clip gets length 0. Later code treats 0 at indices 6, 13 and 17 as "this clip
		// does not exist".
		animLength = new float[animName.Length];
		for (int i = 0; i < 20; i++)
		{
			if (anim[animName[i]])
			{
				animLength[i] = anim[animName[i]].length;
				switch ((JUMP_ENEMY_ANIM)i)
				{
				case JUMP_ENEMY_ANIM.JUMP:
				case JUMP_ENEMY_ANIM.JUMP_2:
					// Jump clips are forced to last 0.6 s. Example: a 1.2 s clip gets speed 2.
					animLength[i] = 0.6f;
					anim[animName[i]].speed = anim[animName[i]].length / animLength[i];
					break;
				}
			}
			else
			{
				animLength[i] = 0f;
			}
		}
		// Each enemy starts aiming at target 0 or 1.
		_target = UnityEngine.Random.Range(0, 2);
	}

	public void Start()
	{
		JUMP_ENEMY_ANIM[] moveAnims = new JUMP_ENEMY_ANIM[2]
		{
			JUMP_ENEMY_ANIM.MOVE,
			JUMP_ENEMY_ANIM.MOVE_2
		};
		foreach (JUMP_ENEMY_ANIM moveAnim in moveAnims)
		{
			if (anim[animName[(int)moveAnim]])
			{
				// Dividing the length and multiplying the speed by the same speedScale keeps one
				// clip pass equal to one walk step.
				animLength[(int)moveAnim] /= speedScale;
				anim[_animName[(int)moveAnim]].speed *= speedScale;
			}
		}
	}

	public override void Appearance()
	{
		int startPosition;
		if (!_back)
		{
			// The front start position never repeats the previous one. A previous 0 gives 1 or 2,
			// a previous 1 gives 0 or 2, and a previous 2 gives 0 or 1.
			if (_prevStartPosition == 255)
			{
				_prevStartPosition = UnityEngine.Random.Range(0, 3);
			}
			startPosition = UnityEngine.Random.Range(0, 2);
			if (_prevStartPosition == 0)
			{
				startPosition++;
			}
			else if (_prevStartPosition == 1)
			{
				startPosition *= 2;
			}
			_prevStartPosition = startPosition;
		}
		else
		{
			startPosition = (_prevBackStartPosition = 1 - _prevBackStartPosition);
		}
		Appearance(descent: false, startPosition);
	}

	public void Appearance(bool descent, int position)
	{
		if (!descent)
		{
			// Back enemies use start nodes 3 and up.
			StartMoveInCell(Node.startNodes[position + ((!_back) ? 0 : 3)]);
		}
		else
		{
			StartDescent(position);
		}
		_time = 0f;
		transform.localScale = UnityEngine.Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER;
		// The enemy is parked at x 20 until the phase position is computed.
		transform.position = UnityEngine.Vector3.right * 20f;
		// Add must come after the node is set, because it reads GetY.
		Add(this);
	}

	protected override void PhaseUpdate()
	{
		// In a burn death _burnTime runs from 1 to 0. The texture offset scrolls from 0.666 to 0
		// over that time. The effect moves from the bottom centre to the top centre of the
		// collider, slightly in front in z.
		if (_burnTime > 0f)
		{
			_burnTime -= UnityEngine.Time.deltaTime;
			_burnMat.mainTextureOffset = new UnityEngine.Vector2(0f, 0.666f * _burnTime);
			TorreNor.Box collider = GetCollider();
			_burnFX.transform.position = (UnityEngine.Vector3)(0.5f * ((1f - _burnTime) * (collider.topLeft + collider.topRight) + _burnTime * (collider.bottomLeft + collider.bottomRight))) + (transform.position.z - 0.05f) * UnityEngine.Vector3.forward;
			if (_burnTime <= 0f)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
		}
		else
		{
			// ESCAPE ignores the clip length so that it runs until the enemy falls off screen.
			// Leftover time is carried into the next phase so that motion stays continuous.
			if (_phase != JUMP_ENEMY_PHASE.ESCAPE && _time >= animLength[_currentAnim])
			{
				_time -= animLength[_currentAnim];
				NextPhase();
				return;
			}
			float progress = _time / animLength[_currentAnim];
			switch (_phase)
			{
			case JUMP_ENEMY_PHASE.LAND_START:
				// The enemy grows from scale 0 to full size while the landing starts.
				transform.localScale = UnityEngine.Vector3.one * progress * CONST.CHARACTER_SIZE_MULTIPLIER;
				transform.position = (1f - progress) * (PathClass.NodeToCellBottom(_currentNode) + new UnityEngine.Vector3((!_back) ? (0.25f * CONST.CELL_SIZE.x) : (-0.25f * CONST.CELL_SIZE.x), 0f, transform.position.z)) + progress * (PathClass.NodeToCellBottom(_nextNode) + new UnityEngine.Vector3((!_back) ? (0.25f * CONST.CELL_SIZE.x) : (-0.25f * CONST.CELL_SIZE.x), 0f, transform.position.z));
				break;
			case JUMP_ENEMY_PHASE.LAND_LOOP:
				transform.position = (1f - progress) * (PathClass.NodeToCellBottom(_currentNode) + new UnityEngine.Vector3((!_back) ? (0.25f * CONST.CELL_SIZE.x) : (-0.25f * CONST.CELL_SIZE.x), 0f, transform.position.z)) + progress * (PathClass.NodeToCellBottom(_nextNode) + new UnityEngine.Vector3((!_back) ? (0.25f * CONST.CELL_SIZE.x) : (-0.25f * CONST.CELL_SIZE.x), 0f, transform.position.z));
				// The enemy is destroyed once it falls to or past the y that PathClass gives for
				// row 10.
				if (transform.position.y <= PathClass.YToCellCenterY(10f))
				{
					UnityEngine.Object.Destroy(gameObject);
				}
				break;
			case JUMP_ENEMY_PHASE.MOVE_IN_CELL:
				// The enemy walks within the cell from +0.25 to -0.25 of a cell width, mirrored
				// for back enemies.
				transform.position = PathClass.NodeToCellBottom(_currentNode) + new UnityEngine.Vector3(CONST.CELL_SIZE.x * (0.25f - 0.5f * progress) * ((!_back) ? 1 : (-1)), 0f, transform.position.z);
				break;
			case JUMP_ENEMY_PHASE.MOVE_TO_CELL:
				transform.position = (1f - progress) * (PathClass.NodeToCellBottom(_currentNode) + new UnityEngine.Vector3(-0.25f * CONST.CELL_SIZE.x * ((!_back) ? 1f : (-1f)), 0f, transform.position.z)) + progress * (PathClass.NodeToCellBottom(_nextNode) + new UnityEngine.Vector3(0.25f * CONST.CELL_SIZE.x * ((!_back) ? 1f : (-1f)), 0f, transform.position.z));
				break;
			case JUMP_ENEMY_PHASE.JUMP_START:
				transform.position = PathClass.NodeToCellBottom(_currentNode) + new UnityEngine.Vector3(-0.25f * CONST.CELL_SIZE.x * ((!_back) ? 1f : (-1f)), 0f, transform.position.z);
				break;
			case JUMP_ENEMY_PHASE.JUMP:
				// The arc term is zero at both ends and reaches -0.0625 × GRAVITY.y at progress
				// 0.5.
				transform.position = (1f - progress) * (PathClass.NodeToCellBottom(_currentNode) + new UnityEngine.Vector3(-0.25f * CONST.CELL_SIZE.x * ((!_back) ? 1f : (-1f)), 0f, transform.position.z)) + progress * (PathClass.NodeToCellBottom(_nextNode) + new UnityEngine.Vector3(0.25f * CONST.CELL_SIZE.x * ((!_back) ? 1f : (-1f)), 0f, transform.position.z)) + UnityEngine.Vector3.up * 0.25f * CONST.GRAVITY.y * progress * (progress - 1f);
				break;
			case JUMP_ENEMY_PHASE.JUMP_END:
				transform.position = PathClass.NodeToCellBottom(_nextNode) + new UnityEngine.Vector3(0.25f * CONST.CELL_SIZE.x * ((!_back) ? 1f : (-1f)), 0f, transform.position.z);
				break;
			case JUMP_ENEMY_PHASE.CHANGE_START:
				transform.position = PathClass.NodeToCellBottom(_currentNode) + new UnityEngine.Vector3(0.25f * CONST.CELL_SIZE.x, 0f, transform.position.z);
				break;
			case JUMP_ENEMY_PHASE.CHANGE:
				transform.position = (1f - progress) * (PathClass.NodeToCellBottom(_currentNode) + new UnityEngine.Vector3(0.25f * CONST.CELL_SIZE.x, 0f, transform.position.z)) + progress * (PathClass.NodeToCellBottom(_nextNode) + new UnityEngine.Vector3(0.25f * CONST.CELL_SIZE.x, 0f, transform.position.z)) + UnityEngine.Vector3.up * 0.25f * CONST.GRAVITY.y * progress * (progress - 1f);
				break;
			case JUMP_ENEMY_PHASE.CHANGE_END:
				transform.position = PathClass.NodeToCellBottom(_nextNode) + new UnityEngine.Vector3(0.25f * CONST.CELL_SIZE.x, 0f, transform.position.z);
				break;
			case JUMP_ENEMY_PHASE.ATTACK_START:
				transform.position = PathClass.NodeToCellBottom(_nextNode) + new UnityEngine.Vector3(0.25f * CONST.CELL_SIZE.x * ((!_back) ? 1f : (-1f)), 0f, transform.position.z);
				break;
			case JUMP_ENEMY_PHASE.ATTACK_LOOP:
				transform.position = PathClass.NodeToCellBottom(_nextNode) + new UnityEngine.Vector3(0.25f * CONST.CELL_SIZE.x, 0f, transform.position.z);
				break;
			case JUMP_ENEMY_PHASE.ESCAPE_START:
				transform.position = PathClass.NodeToCellBottom(_currentNode) + new UnityEngine.Vector3(0.25f * CONST.CELL_SIZE.x, 0f, transform.position.z);
				break;
			case JUMP_ENEMY_PHASE.ESCAPE:
				// Uses raw _time instead of progress. x advances 2 cell widths per second and y
				// follows 8t(0.25 - t) cell heights. y peaks at t = 0.125 at 0.125 cells, then
				// falls until the enemy is destroyed.
				transform.position = PathClass.NodeToCellBottom(_currentNode) + new UnityEngine.Vector3((0.25f + 2f * _time) * CONST.CELL_SIZE.x, 8f * _time * (0.25f - _time) * CONST.CELL_SIZE.y, transform.position.z);
				if (transform.position.y <= PathClass.YToCellCenterY(9f))
				{
					UnityEngine.Object.Destroy(gameObject);
				}
				break;
			case JUMP_ENEMY_PHASE.DEATH_START:
				// Free fall from the position where death started. DEATH_LOOP continues in a
				// straight line from there.
				transform.position = _startDeathPosition + 0.5f * CONST.GRAVITY * _time * _time;
				break;
			case JUMP_ENEMY_PHASE.DEATH_LOOP:
				transform.position = _startDeathPosition + _startDeathVelocity * _time;
				if (transform.position.y <= PathClass.YToCellCenterY(9f))
				{
					UnityEngine.Object.Destroy(gameObject);
				}
				break;
			}
		}
	}

	private void NextPhase()
	{
		NextPhase(blend: false);
	}

	protected virtual void NextPhase(bool blend)
	{
		// Cases that choose the next phase themselves return. MOVE_TO_CELL, SPECIAL_END and a
		// JUMP_END without an attack break out to the shared step-to-next-cell code after the
		// switch.
		switch (_phase)
		{
		case JUMP_ENEMY_PHASE.LAND_START:
			transform.localScale = UnityEngine.Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER;
			_phase = JUMP_ENEMY_PHASE.LAND_LOOP;
			PlayAnim(0, _time);
			_currentNode = _nextNode;
			// Descent nodes are created on the fly, one row further each time.
			_nextNode = new Node(_currentNode.x, _currentNode.y + 1, _currentNode.shelf);
			return;
		case JUMP_ENEMY_PHASE.LAND_LOOP:
			_phase = JUMP_ENEMY_PHASE.LAND_LOOP;
			PlayAnim(0, _time);
			_currentNode = _nextNode;
			// Falling stops at the first graph node with the same x and y. Otherwise the enemy
			// keeps falling one row at a time.
			foreach (Node item in Node.all)
			{
				if (item.x == _currentNode.x && item.y == _currentNode.y)
				{
					_currentNode = item;
					_phase = JUMP_ENEMY_PHASE.LAND_END;
					PlayAnim(1, _time);
					return;
				}
			}
			_nextNode = new Node(_currentNode.x, _currentNode.y + 1, _currentNode.shelf);
			return;
		case JUMP_ENEMY_PHASE.LAND_END:
			StartMoveInCell(_currentNode);
			return;
		case JUMP_ENEMY_PHASE.MOVE_IN_CELL:
		{
			// Back enemies always use list 3. Front enemies use the target's list, falling back to
			// the other target's list if it is empty. With no candidates the enemy steps to x - 1
			// on the same shelf.
			System.Collections.Generic.List<Node> nodes = _currentNode.shelfNodes[(!_back) ? _target : 3];
			if (nodes.Count <= 0 && _target < 2)
			{
				nodes = _currentNode.shelfNodes[1 - _target];
			}
			if (nodes.Count > 0)
			{
				StartMoveToCell(nodes[(int)(UnityEngine.Random.value * nodes.Count)]);
			}
			else
			{
				StartMoveToCell(new Node(_currentNode.x - 1, _currentNode.y, _currentNode.shelf));
			}
			return;
		}
		case JUMP_ENEMY_PHASE.MOVE_TO_CELL:
			break;
		case JUMP_ENEMY_PHASE.JUMP_START:
			_phase = JUMP_ENEMY_PHASE.JUMP;
			PlayAnim(4, _time);
			return;
		case JUMP_ENEMY_PHASE.JUMP:
			_phase = JUMP_ENEMY_PHASE.JUMP_END;
			PlayAnim(5, _time);
			return;
		case JUMP_ENEMY_PHASE.JUMP_END:
			if (CanAttack())
			{
				if (_back)
				{
					StartAttack();
					SetDefaultEffect();
					return;
				}
				// An attack starts only if _nextNode is one of the end nodes. The enemy tries
				// target j, otherwise the other target through ChangeTarget, otherwise it escapes.
				for (int j = 0; j < 3; j++)
				{
					if (_nextNode == Node.endNodes[j])
					{
						_currentNode = _nextNode;
						if (Fertilizer.CanAttack(j))
						{
							_target = j;
							StartAttack();
						}
						else if (Fertilizer.CanAttack(1 - j))
						{
							ChangeTarget(1 - j);
						}
						else
						{
							StartEscape();
						}
						SetDefaultEffect();
						return;
					}
				}
			}
			break;
		case JUMP_ENEMY_PHASE.SPECIAL_START:
			StartSpecialEnd();
			return;
		case JUMP_ENEMY_PHASE.SPECIAL_END:
			break;
		case JUMP_ENEMY_PHASE.CHANGE_START:
			_phase = JUMP_ENEMY_PHASE.CHANGE;
			PlayAnim(4, _time);
			return;
		case JUMP_ENEMY_PHASE.CHANGE:
			_phase = JUMP_ENEMY_PHASE.CHANGE_END;
			PlayAnim(5, _time);
			return;
		case JUMP_ENEMY_PHASE.CHANGE_END:
			_currentNode = _nextNode;
			if (Fertilizer.CanAttack(_target))
			{
				StartAttack();
			}
			else
			{
				StartEscape();
			}
			return;
		case JUMP_ENEMY_PHASE.ATTACK_START:
		case JUMP_ENEMY_PHASE.ATTACK_LOOP:
			if (_phase == JUMP_ENEMY_PHASE.ATTACK_LOOP)
			{
				Fertilizer.MakeDamage(_target);
				PlaySound(ENEMY_SOUND.ATTACK);
			}
			if (!_back)
			{
				// When there is no attack loop clip, the enemy deals a single hit and escapes.
				if (animLength[13] <= 0f)
				{
					Fertilizer.MakeDamage(_target);
					StartEscape();
				}
				else if (_retireStarted)
				{
					StartEscape();
				}
				else if (Fertilizer.CanAttack(_target))
				{
					_phase = JUMP_ENEMY_PHASE.ATTACK_LOOP;
					PlayAnim(13, _time);
				}
				else if (Fertilizer.CanAttack(1 - _target))
				{
					ChangeTarget(1 - _target);
				}
				else
				{
					StartEscape();
				}
			}
			else
			{
				// A back enemy dies when its attack ends and deals 5.1 damage to the boss.
				StartDeath(burn: false);
				Enemies.ApplyDamageBoss(5.1f);
			}
			return;
		case JUMP_ENEMY_PHASE.ESCAPE_START:
			_phase = JUMP_ENEMY_PHASE.ESCAPE;
			PlayAnim(4, _time);
			return;
		case JUMP_ENEMY_PHASE.DEATH_START:
			if (animLength[17] <= 0f)
			{
				UnityEngine.Object.Destroy(gameObject);
				return;
			}
			_phase = JUMP_ENEMY_PHASE.DEATH_LOOP;
			PlayAnim(17, _time);
			_startDeathPosition = transform.position;
			// GRAVITY × animLength[16] equals the fall velocity at the end of DEATH_START, so the
			// motion stays continuous.
			_startDeathVelocity = CONST.GRAVITY * animLength[16];
			return;
		case JUMP_ENEMY_PHASE.DEATH_LOOP:
			PlayAnim(17, _time);
			// The start position is rebased on each loop so the motion continues from where it is,
			// at the same velocity.
			_startDeathPosition = transform.position;
			return;
		default:
			return;
		}
		// Each step gives StartSpecial a chance unless the enemy is retiring. If special mode
		// starts, the step is skipped and later resumes here from SPECIAL_END.
		if (_retireStarted || !StartSpecial())
		{
			// An x below -1 means the enemy has walked past the last column.
			if (_nextNode.x < -1)
			{
				UnityEngine.Object.Destroy(gameObject);
				return;
			}
			if (_nextNode.x < 0 && (GetType() == typeof(Carrot) || GetType() == typeof(CarrotBox)))
			{
				if (GetType() == typeof(Carrot))
				{
					GameLogic.AddPoints(400, "REACH CARROT");
					Enemies.ReachCarrot();
				}
				else
				{
					((CarrotBox)this).Reach();
				}
				PlaySound(ENEMY_SOUND.ATTACK);
			}
			// Both values must be read before StartMoveInCell overwrites _currentNode. Reordering
			// happens only after a jump that changes row. It goes to the front when moving to a
			// smaller y.
			bool mustResort = _phase == JUMP_ENEMY_PHASE.JUMP_END && _currentNode.y != _nextNode.y;
			bool front = _currentNode.y > _nextNode.y;
			StartMoveInCell(_nextNode);
			if (mustResort)
			{
				Resort(front);
			}
		}
	}

	protected virtual bool CanAttack()
	{
		return !_retireStarted;
	}

	protected void StartDescent(int position)
	{
		// A descent uses column position + 4, rows 0 and 1, and no shelf.
		_currentNode = new Node(position + 4, 0, null);
		_nextNode = new Node(position + 4, 1, null);
		transform.localScale = UnityEngine.Vector3.zero;
		_phase = JUMP_ENEMY_PHASE.LAND_START;
		PlayAnim(0, _time);
	}

	protected void StartMoveInCell(Node node)
	{
		_currentNode = node;
		if (_retireStarted)
		{
			StartEscape();
			return;
		}
		if (node.x == 11 && GameLogic.ViewEnemy(GetType()))
		{
			if (GetType() == typeof(Pyrotechnist))
			{
				((Pyrotechnist)this).MustFire();
			}
			if (GetType() == typeof(Kamikaze))
			{
				((Kamikaze)this).wick._MustFire();
			}
		}
		_phase = JUMP_ENEMY_PHASE.MOVE_IN_CELL;
		PlayAnim(2, _time);
		// A freeze that was deferred is applied now that the enemy is in a walking phase.
		if (_mustSetFreezeEffectTime >= 0f)
		{
			Freeze(_mustSetFreezeEffectTime);
			_mustSetFreezeEffectTime = 0f;
		}
	}

	protected virtual void StartMoveToCell(Node node)
	{
		_nextNode = node;
		// The enemy walks within the same shelf and jumps between shelves.
		if (_currentNode.shelf == _nextNode.shelf)
		{
			_phase = JUMP_ENEMY_PHASE.MOVE_TO_CELL;
			PlayAnim(2, _time);
		}
		else
		{
			_phase = JUMP_ENEMY_PHASE.JUMP_START;
			PlayAnim(3, _time);
		}
	}

	protected virtual bool StartSpecial()
	{
		return false;
	}

	protected virtual void StartSpecialEnd()
	{
		_phase = JUMP_ENEMY_PHASE.SPECIAL_END;
		PlayAnim(11, _time);
	}

	protected virtual void ChangeTarget(int target)
	{
		_target = target;
		_currentNode = _nextNode;
		// The enemy jumps straight to the other target's end node.
		_nextNode = Node.endNodes[_target];
		_phase = JUMP_ENEMY_PHASE.CHANGE_START;
		PlayAnim(3, _time);
	}

	protected override void StartAttack()
	{
		base.StartAttack();
		_phase = JUMP_ENEMY_PHASE.ATTACK_START;
		PlayAnim(12, _time);
	}

	protected virtual void StartEscape()
	{
		_phase = JUMP_ENEMY_PHASE.ESCAPE_START;
		if (!_back)
		{
			// Front enemies are mirrored so they face +x, the direction ESCAPE moves in.
			transform.localScale = new UnityEngine.Vector3(0f - transform.localScale.x, transform.localScale.y, transform.localScale.z);
		}
		PlayAnim(3, _time);
	}

	protected override void StartDeath(bool burn)
	{
		base.StartDeath(burn);
		// This restores full scale when the enemy is killed mid-landing, while its scale is still
		// growing.
		if (_phase == JUMP_ENEMY_PHASE.LAND_START)
		{
			transform.localScale = UnityEngine.Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER;
		}
		if (burn)
		{
			// In a burn death the walk clip stops on its first frame. All renderers switch to a
			// burn material that reads the original texture as _BurnTex and shows a third of the
			// burn texture, which PhaseUpdate then scrolls.
			_burnTime = 1f;
			PlayAnim(2, 0f);
			anim[animName[2]].speed = 0f;
			if (anim[animName[6]])
			{
				anim[animName[6]].speed = 0f;
			}
			_burnMat = new UnityEngine.Material(Prefabs.burnShader);
			_burnMat.mainTexture = Prefabs.burnTexture;
			_burnMat.SetTexture("_BurnTex", smr.sharedMaterial.mainTexture);
			_burnMat.mainTextureScale = new UnityEngine.Vector2(1f, 0.333f);
			_burnMat.mainTextureOffset = new UnityEngine.Vector2(0f, 0.666f);
			smr.sharedMaterial = _burnMat;
			foreach (UnityEngine.SkinnedMeshRenderer skinnedMeshRenderer in smrAdd)
			{
				skinnedMeshRenderer.sharedMaterial = _burnMat;
			}
			_burnFX = UnityEngine.Object.Instantiate(Prefabs.burnFX);
			_burnFX.transform.parent = transform.parent;
		}
		else
		{
			// A placeholder node in row 20 makes GetY large, so Add places the enemy after entries
			// of equal or lower priority.
			_currentNode = new Node(0, 20, null);
			Resort(front: true);
			_startDeathPosition = transform.position;
			_startDeathVelocity = UnityEngine.Vector3.zero;
			_time = 0f;
			_phase = JUMP_ENEMY_PHASE.DEATH_START;
			PlayAnim(16, _time);
		}
	}

	public override bool CanCollide()
	{
		// Collision stops from ESCAPE_START onward, and also once the next node is at x < 0.
		return base.CanCollide() && _phase < JUMP_ENEMY_PHASE.ESCAPE_START && (_nextNode == null || _nextNode.x >= 0);
	}

	public bool IsDescent()
	{
		// Relies on enum order: every phase up to LAND_END is part of the descent.
		return _phase <= JUMP_ENEMY_PHASE.LAND_END;
	}

	public override bool Slowdown(float time)
	{
		return _phase < JUMP_ENEMY_PHASE.CHANGE_START && base.Slowdown(time);
	}

	public override void Poison(float time)
	{
		if (_phase < JUMP_ENEMY_PHASE.ESCAPE_START)
		{
			base.Poison(time);
		}
	}

	public override bool Freeze(float time)
	{
		// Freeze is refused from CHANGE_START onward. While walking it applies at once. Otherwise
		// the longest requested time is stored and applied at the next MOVE_IN_CELL.
		if (_phase >= JUMP_ENEMY_PHASE.CHANGE_START)
		{
			return false;
		}
		if (_phase == JUMP_ENEMY_PHASE.MOVE_IN_CELL || _phase == JUMP_ENEMY_PHASE.MOVE_TO_CELL)
		{
			return base.Freeze(time);
		}
		_mustSetFreezeEffectTime = UnityEngine.Mathf.Max(time, _mustSetFreezeEffectTime);
		return true;
	}

	private void SaveDefaultValues()
	{
		if (_animSpeed == null)
		{
			// animLength[6] > 0 means the alternate walk clip exists.
			if (animLength[6] > 0f)
			{
				_animSpeed = new float[2]
				{
					anim[_animName[2]].speed,
					anim[_animName[6]].speed
				};
			}
			else
			{
				_animSpeed = new float[1]
				{
					anim[_animName[2]].speed
				};
			}
		}
	}

	protected override void SetSlowdownEffect()
	{
		SaveDefaultValues();
		base.SetSlowdownEffect();
		anim[_animName[2]].speed = _animSpeed[0] * 0.5f;
		if (animLength[6] > 0f)
		{
			anim[_animName[6]].speed = _animSpeed[1] * 0.5f;
		}
	}

	protected override void SetFreezeEffect()
	{
		SaveDefaultValues();
		base.SetFreezeEffect();
		anim[_animName[2]].speed = 0f;
		if (animLength[6] > 0f)
		{
			anim[_animName[6]].speed = 0f;
		}
	}

	protected override void SetDefaultEffect()
	{
		base.SetDefaultEffect();
		if (_animSpeed != null)
		{
			anim[_animName[2]].speed = _animSpeed[0];
			if (animLength[6] > 0f)
			{
				anim[_animName[6]].speed = _animSpeed[1];
			}
		}
	}

	protected override float GetCoef()
	{
		float coef = base.GetCoef();
		// Walking phases use a fixed coefficient of 0.5 when slowed or 0 when frozen, and slowdown
		// takes precedence.
		if (_phase == JUMP_ENEMY_PHASE.MOVE_TO_CELL || _phase == JUMP_ENEMY_PHASE.MOVE_IN_CELL)
		{
			if (_slowdownTime > 0f)
			{
				coef = 0.5f;
			}
			else if (_freezeTime > 0f)
			{
				coef = 0f;
			}
		}
		return coef;
	}

	public bool IsOnShelf(Shelf shelf)
	{
		// Relies on enum order. The enemy counts as on its current shelf while walking through
		// JUMP_START and in the phases after JUMP_END up to SPECIAL_END. During JUMP_END it counts
		// as on the landing shelf.
		if ((_phase >= JUMP_ENEMY_PHASE.MOVE_IN_CELL && _phase <= JUMP_ENEMY_PHASE.JUMP_START) || (_phase > JUMP_ENEMY_PHASE.JUMP_END && _phase <= JUMP_ENEMY_PHASE.SPECIAL_END))
		{
			return _currentNode.shelf == shelf;
		}
		if (_phase == JUMP_ENEMY_PHASE.JUMP_END)
		{
			return _nextNode.shelf == shelf;
		}
		return false;
	}

	public override bool PumpkinCollide(Node node)
	{
		if ((_phase >= JUMP_ENEMY_PHASE.MOVE_IN_CELL && _phase <= JUMP_ENEMY_PHASE.JUMP_START) || (_phase > JUMP_ENEMY_PHASE.JUMP_END && _phase <= JUMP_ENEMY_PHASE.SPECIAL_END) || _phase == JUMP_ENEMY_PHASE.ATTACK_START || _phase == JUMP_ENEMY_PHASE.ATTACK_LOOP)
		{
			// The test matches the 3×3 block of cells centred on the node.
			if (_currentNode.x <= node.x + 1 && _currentNode.x >= node.x - 1 && _currentNode.y <= node.y + 1)
			{
				return _currentNode.y >= node.y - 1;
			}
			return false;
		}
		if (_phase == JUMP_ENEMY_PHASE.JUMP_END)
		{
			if (_nextNode.x <= node.x + 1 && _nextNode.x >= node.x - 1 && _nextNode.y <= node.y + 1)
			{
				return _nextNode.y >= node.y - 1;
			}
			return false;
		}
		return false;
	}

	public override bool CanEat()
	{
		// Eating is allowed only before the attack phases.
		return base.CanEat() && _phase < JUMP_ENEMY_PHASE.ATTACK_START;
	}

	public override void StartEat()
	{
		base.StartEat();
		// Pauses whatever clip is playing when eating starts.
		anim[animName[_currentAnim]].speed = 0f;
	}
}
