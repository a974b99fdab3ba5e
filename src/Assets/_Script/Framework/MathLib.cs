/// <summary>
/// 数学函数
/// </summary>
public static class MathLib {
	// 开口向上的抛物线 y = x * x
	public static float Parabola_Default_UP(float x) {
		return x * x;
	}
}
