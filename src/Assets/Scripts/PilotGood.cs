/*
 * Fixes health at 5 and randomizes speed to 1.4 ±20%.
 */
using UnityEngine;

public class PilotGood : GoodPilotBase
{
	
	public override void Init()
	{
		base.Init();
		_healthMax = _health = 5;
		_speed = 1.4f * (1 + (Random.value * 2 - 1) * 0.2f);
	}
}
