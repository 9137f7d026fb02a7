// Index in JumpEnemy._animName
public enum ANIMATION
{
	JUMP_LOOP = 2
}
