/// <summary>
/// Flying enemy with 8 health. Its speed is 0.7, varied by ±20% at random, then scaled by the
/// flight multiplier for the current complexity, which is read at index complexity + 2.
/// </summary>
public class RedBaron : PilotBase
{
	public override void Init()
	{
		base.Init();
		_healthMax = _health = 8f;
		_speed = 0.7f * (1f + (UnityEngine.Random.value * 2f - 1f) * 0.2f) * CONST.FLY_SPEED_MUL[APvDZ_Progress.complexity + 2];
	}
}
