/// <summary>
/// Shell with damage 5 and splash radius 1.8, both set before base.Init runs.
/// </summary>
public class RedBaronAmmo : PilotAmmoBase
{
	protected override void Init()
	{
		_damage = 5f;
		_damageRadius = 1.8f;
		base.Init();
	}
}
