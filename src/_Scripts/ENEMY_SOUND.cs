/// <summary>
/// Enemy sound kinds, numbered in order: DEATH 0, ATTACK 1.
/// </summary>
public enum ENEMY_SOUND
{
	DEATH,
	ATTACK
}
