/*
 * Runs a kamikaze's fuse on a single timer. Positive values count down to ignition; from 0 to
 * -0.75 the flame fades and grows in, it stays full until -1.75, fades out by -2.5, and then a new
 * random countdown begins. Tapping the lit fuse destroys the kamikaze for points. Disable jumps
 * into the fade-out or freezes the countdown, and _MustFire forces ignition and holds the flame.
 */
using UnityEngine;
using TorreNor;

using Random = UnityEngine.Random;

public class KamikazeWick: InputElementBase
{
	public override PRIORITY priority	{get {return PRIORITY.EMENY;}}

	public Kamikaze kamikaze;
	
	public Transform center;
	public Shader shader;
	public Renderer mr;
	
	float _time;
	bool _neverStopFire;
	
	float _timeScalse = 1.0f;

	bool HitTest(Vector2 position)
	{
		if(GameLogic.isPause) return false;

		// A press hits if it lands within 0.4 cell radii of center, and never while the game is
		// paused.
		return (new Vector2(center.position.x, center.position.y) - position).sqrMagnitude <= CONST.CELL_RADIUS*0.4f*CONST.CELL_RADIUS*0.4f;
	}
	
	public override InputElementBase Press(Vector2 position)
	{
		// Only a fully lit fuse, past the fade-in, on an enabled wick counts. Returning this
		// claims the press.
		if(HitTest(position) && _time < -0.75f && kamikaze.WickEnabled())
		{
			GameLogic.AddPoints(50, "KAMIKAZE CLICK");

			Boom.Show(transform.position, CONST.CELL_RADIUS*2.0f, 4.1f, true, 0, true);
			
			Destroy(kamikaze.gameObject);
			
			GameLogic.DeathEnemy(typeof(Kamikaze), 1.0f);
			GameLogic.KamikazeHint(true);
			
			return this;
		}
		
		return null;
	}
	
	void Start()
	{
		float min = (GameLogic.kamikazeParameter.wickTimeMin <= 0)? 5.0f : GameLogic.kamikazeParameter.wickTimeMin;
		float max = (GameLogic.kamikazeParameter.wickTimeMax <= 0)? 20.0f : GameLogic.kamikazeParameter.wickTimeMax;

		// The countdown falls between min and max, using 5 and 20 when either is unset or
		// non-positive.
		_time = Random.value*(max - min) + min;
		
		mr.material.shader = shader;
		mr.enabled = false;
	}
	
	void FireWick()
	{
		mr.material.shader = shader;
		mr.enabled = true;
		
		kamikaze.FireWick();
		
		GameLogic.KamikazeHint(false);
	}
	
	public void Disable(float time)
	{
		if(_time < 0)
		{
			if(_time > -0.75f)
			{
				// Mirrors a fading-in flame onto the fade-out at the same alpha: -0.3 (alpha 0.4)
				// becomes -2.2, which also has alpha 0.4.
				_time = -2.5f - _time;
			}
			else
			{
				_time = -1.75f;
			}
			
			// The fade-out covers 0.75 of timer, so this scale makes it last time seconds. An
			// unlit fuse is frozen instead.
			_timeScalse = 0.75f/time;
		}
		else
		{
			_timeScalse = 0;
		}
	}
	
	public void _MustFire()
	{
		if(_time > 0) _time = 1.5f;
		
		_neverStopFire = true;
	}
		
	public void LateUpdate()
	{
		if(!GameLogic.isPause && kamikaze.WickEnabled())
		{
			float oldTime = _time;
			
			_time -= Time.deltaTime*_timeScalse;
			
			// A sign change, or landing exactly on zero, ignites the fuse.
			if(oldTime*_time <= 0) FireWick();
			
			if(_time < 0)
			{
				float scale = 1.0f;
				
				Color color = Color.white;
				
				if(kamikaze.health > 0) color = mr.material.color;
				
				if(_time > -0.75f)
				{
					// During the fade-in the scale factor goes from 1 to 1.5 and alpha from 0 to
					// 1; the fade-out branch reverses both.
					scale -= 0.5f*_time/0.75f*0.4f/0.4f;
					color.a = -_time/0.75f;
				}
				else if(_time < -1.75f && !_neverStopFire)
				{
					scale += 0.5f*(2.5f + _time)/0.75f*0.4f/0.4f;
					color.a = (2.5f + _time)/0.75f;
				}
				else
				{
					scale += 0.5f;
					color.a = 1.0f;
					
					if(_neverStopFire)
					{
						if(oldTime > -0.75f) GameLogic.SetHint(5);

						// A forced flame stays full until -3.25, then resumes at the start of the
						// fade-out.
						if(_time <= -3.25f)
						{
							_neverStopFire = false;
							_time = -1.75f;
						}
					}
				}
				
				gameObject.transform.localScale *= scale;

				if(kamikaze.health > 0) mr.material.color = color;
			}

			if(_time <= -2.5f && !_neverStopFire)
			{
				Start();
			}
		}
	}
}
