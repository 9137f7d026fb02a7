/// <summary>
/// Each value selects one clip in Frog.PlaySound, and a null clip stays silent.
/// </summary>
public enum FROG_SOUND
{
	JUMP,
	ATTACK,
	CHEW,
	SPLIT
}
