//states of Character (curState): 0 idle, 1 move, 2 attack, 3 death, 4 damage, 5 freeze, 6 pre-spawn, 7 spawn
public class CharacterState
{
	public const int DEATH = 3;
	public const int DAMAGE = 4;
	public const int NEUTRALIZED = 5;
}
