// 场景名
public enum EWindow
{
    GameScreen,
}
