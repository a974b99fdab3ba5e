// 全局变量
public class TheGlobalVariable {
	// 空中关卡的高度
	public static float SpaceHeight = 300f;
}
