using UnityEngine;

// The sunflower: shoots SunflowerAmmo in a straight line.
public class SunflowerAG : BasePlant
{
	public override void	Init()
	{
		param	= new PlantParameter(0, 6, 6, 0f, 0.2f);
		base.Init();
	}

	public override BaseAmmo	MakeShot()
	{
		BaseAmmo	ammo	= base.MakeShot();
		ammo.Throw(15f * ((Vector3)_aimPosition - mouth.transform.position).normalized);
		return ammo;
	}
}
