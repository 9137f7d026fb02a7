// Index in JumpEnemy._animName
public enum JUMP_ENEMY_ANIM
{
	MOVE = 2,
	JUMP = 4,
	MOVE_2 = 6,
	JUMP_2 = 8
}
