/// <summary>
/// Friendly counterpart with 8 health and speed 1.2, varied by ±20% at random, with no difficulty
/// scaling.
/// </summary>
public class RedBaronGood : GoodPilotBase
{
	public override void Init()
	{
		base.Init();
		_healthMax = _health = 8f;
		_speed = 1.2f * (1f + (UnityEngine.Random.value * 2f - 1f) * 0.2f);
	}
}
