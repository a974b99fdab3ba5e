/// <summary>
/// Camera shake kinds; the values run from 0 to 3 in declaration order.
/// </summary>
public enum CameraShakeType {
	Col,
	Die,
	FlySky,
	SpeedUp,
}
