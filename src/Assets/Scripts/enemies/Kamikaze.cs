/*
 * Defines a jumping enemy that blows itself up when its attack begins, plus the parameters that
 * tune it. Init derives the jump duration from the configured move speed and difficulty. NextPhase
 * triggers the explosion and damps the wick before a jump toward column 2, and KamikazeWick calls
 * WickEnabled to decide when the wick may burn or be clicked. KamikazeParameter reads and writes
 * its three values as a space-separated line.
 */
using UnityEngine;
using TorreNor;
using System;
using System.Globalization;

using Random = UnityEngine.Random;

public class Kamikaze: JumpEnemy
{
	public KamikazeWick wick;
	public AudioClip specSound;

	override public void Init()
	{
		base.Init();

		_healthMax = _health = 4.5f;

		float speed = (GameLogic.kamikazeParameter.moveSpeed <= 0)? 0.70f : GameLogic.kamikazeParameter.moveSpeed;

		// Jump duration is 0.5, scaled by a random ±15% and divided by speed and the difficulty
		// multiplier. For example, speed 0.7, multiplier 1 and no jitter give about 0.71 s.
		animLength[2] = 0.5f * (1 + (Random.value*2.0f - 1.0f)*0.15f)/speed/CONST.JUMP_SPEED_MUL[APvDZ_Progress.complexity + 2];
		
		// Sets the playback speed so the clip fits that duration.
		anim[_animName[(int)ANIMATION.JUMP_LOOP]].speed = anim[_animName[(int)ANIMATION.JUMP_LOOP]].length/animLength[(int)ANIMATION.JUMP_LOOP];
	}

	override public Box _GetCollider()
	{
		if(_phase == JUMP_ENEMY_PHASE.JUMP)
		{
			return new Box(new Vector2(transform.position.x - CONST.CELL_RADIUS*0.5f, transform.position.y + CONST.CELL_RADIUS*0.5f),
			               new Vector2(transform.position.x + CONST.CELL_RADIUS*0.4f, transform.position.y + CONST.CELL_RADIUS*2.1f));
		}
		else
		{
			return new Box(new Vector2(transform.position.x - CONST.CELL_RADIUS*0.4f, transform.position.y),
			               new Vector2(transform.position.x + CONST.CELL_RADIUS*0.5f, transform.position.y + CONST.CELL_RADIUS*1.5f));
		}
	}

	override protected void NextPhase(bool blend)
	{
		if(_phase == JUMP_ENEMY_PHASE.ATTACK_START)
		{
			// Leaving ATTACK_START explodes at the wick and removes the enemy. base.NextPhase
			// still runs this frame because Destroy is deferred.
			Boom.Show(wick.transform.position, CONST.CELL_RADIUS*2.0f, 4.1f, false, 0, false);
			
			Destroy(gameObject);
		}

		base.NextPhase(blend);

		if(_phase == JUMP_ENEMY_PHASE.JUMP_START)
		{
			// Before a jump toward column 2, the wick is put out over the length of animation 4.
			if(_nextNode.x == 2)
			{
				wick.Disable(animLength[4]);
			}
		}
	}

	public bool WickEnabled()
	{
		return _phase >= JUMP_ENEMY_PHASE.FROM_CELL && _phase <= JUMP_ENEMY_PHASE.ATTACK_END && _burnTime <= 0;
	}
	
	public void FireWick()
	{
		PlaySound(specSound);
	}
	
	protected override void StartDeath(bool burn)
	{
		base.StartDeath(burn);
		
		if(burn)
		{
			wick.Disable(1.0f);
		}
	}
}

[Serializable]
public class KamikazeParameter
{
	public float moveSpeed;
	public float wickTimeMin;
	public float wickTimeMax;
	
	public KamikazeParameter() : this(0.70f, 5.0f, 20.0f)
	{
	}

	public KamikazeParameter(float moveSpeed, float wickTimeMin, float wickTimeMax)
	{
		this.moveSpeed = moveSpeed;
		this.wickTimeMin = wickTimeMin;
		this.wickTimeMax = wickTimeMax;
	}

	public KamikazeParameter(string data)
	{
		// Splitting on '/' keeps only the text before the first slash, so anything after a slash
		// is dropped. Missing fields take the defaults.
		string[] s = data.Split("//".ToCharArray())[0].Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		
		moveSpeed = (s.Length > 0)? float.Parse(s[0], CultureInfo.InvariantCulture) : 0.70f;
		wickTimeMin = (s.Length > 1)? float.Parse(s[1], CultureInfo.InvariantCulture) : 5.0f;
		wickTimeMax = (s.Length > 2)? float.Parse(s[2], CultureInfo.InvariantCulture) : 20.0f;
	}
	
	public override string ToString()
	{
		string str = string.Empty;
		
		// Writes the values in the same order the string constructor reads them.
		str += moveSpeed + " ";
		str += wickTimeMin + " ";
		str += wickTimeMax;
		
		return str;
	}
}
