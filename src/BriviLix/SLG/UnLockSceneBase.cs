/// <summary>
/// Plain data holder for an id, a boolean flag and current and target counts, set through the
/// constructor or the public setters.
/// </summary>
public class UnLockSceneBase
{
    public UnLockSceneBase()
    { }

    public UnLockSceneBase(int id, bool statue = false, int curCount = 0, int targetCount = 0)
    {
        pId = id;
        pStatue = statue;
        pCurCount = curCount;
        pTargetCount = targetCount;
    }

    public int pId { get; set; }
    public bool pStatue { get; set; }
    public int pCurCount { get; set; }
    public int pTargetCount { get; set; }
}
