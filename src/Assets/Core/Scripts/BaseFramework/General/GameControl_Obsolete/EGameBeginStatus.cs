/// <summary>
/// Five start-of-game states, from Wait (0) to MovePlayer (4).
/// </summary>
public enum EGameBeginStatus
{
	Wait,
	Sneak,
	Scare,
	RunAI,
	MovePlayer,
}
