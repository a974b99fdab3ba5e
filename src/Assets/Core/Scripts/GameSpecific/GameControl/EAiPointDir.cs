/// <summary>
/// Six point directions, Up, Down, L1, L2, R1, R2, numbered 0 to 5.
/// </summary>
public enum EAiPointDir {
	Up,
	Down,
	L1,
	L2,
	R1,
	R2,
}
