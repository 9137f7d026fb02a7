// Upgrade level of UPGRADE_ENTITY.PEAS
public enum PEAS_UPGRADE
{
	DAMAGE_1 = 1,
	MULTIPLY
}
