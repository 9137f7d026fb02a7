// Upgrade level of UPGRADE_ENTITY.TOMATO
public enum TOMATO_UPGRADE
{
	DAMAGE_1 = 1
}
