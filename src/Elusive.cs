public class Elusive : BirdEnemy
{
	public override void Init()
	{
		base.Init();
		_healthMax = (_health = 6f);
		_speed = 1.2f * (1f + (UnityEngine.Random.value * 2f - 1f) * 0.2f) * CONST.FLY_SPEED_MUL[APvDZ_Progress.complexity + 2];
		base.animLength[0] = (base.animLength[1] = 0.5f * CONST.CELL_SIZE.x / _speed);
		base.anim[base.animName[0]].speed = base.anim[base.animName[0]].length / base.animLength[0];
		base.anim[base.animName[1]].speed = base.anim[base.animName[1]].length / base.animLength[1];
	}
}
