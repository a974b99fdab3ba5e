/// <summary>
/// Five follow states; None is 0, so it is the default value.
/// </summary>
public enum ESmoothFollow {
	None,
	Stop,
	StopRecover,
	PullFar,
	ResetPullFar,
}
