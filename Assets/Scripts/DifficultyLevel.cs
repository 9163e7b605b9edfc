//difficulty of a game: 0 easy, 1 normal, 2 hard
public class DifficultyLevel
{
	public const int EASY = 0;
	/// <summary>
	/// Hard has no constant; SaveData compares against the literal 2.
	/// </summary>
	public const int NORMAL = 1;
}
