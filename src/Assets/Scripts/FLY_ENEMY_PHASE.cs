/// <summary>
/// Declaration order fixes the values: MOVE is 0 and ATTACK is 1.
/// </summary>
public enum FLY_ENEMY_PHASE
{
	MOVE,
	ATTACK
}
