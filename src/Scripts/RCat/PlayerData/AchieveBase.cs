/*
 * Holds one achievement's progress and the ids of tasks whose rewards were claimed. GetCurRank
 * compares the progress against the config row whose id is the type's value, so that row must
 * exist.
 */
using System.Collections.Generic;

/// <summary>
/// 一个成就的进度和领奖状态
/// </summary>
public class AchieveBase
{
    public AchieveBase()
    {
        pStatueList = new List<int>();
    }

    public AchieveBase(EAchieveType type) : this()
    {
        pAchieveType = type;
    }

    /// <summary>
    /// 成就类型
    /// </summary>
    public EAchieveType pAchieveType { get; set; }

    /// <summary>
    /// 成就进度 (距离,金币,次数...)
    /// </summary>
    public int pAchieveProcess { get; set; }

    /// <summary>
    /// 已领奖的任务id
    /// </summary>
    public List<int> pStatueList { get; set; }

    /// <summary>
    /// 达到的最高等级 0初级 1中级 2高级, 未达到为-1
    /// </summary>
    public int GetCurRank()
    {
        RCAchieveData data = ConfigDataT<RCAchieveData>.dataMap[(int)pAchieveType];
        int rank = -1;
        int lastTask = -1;
        // subTaskCount gives the number of tasks in each rank, and lastTask steps to that rank's
        // last task, whose target must be reached. Example: counts [2,3], targets
        // [10,20,50,80,100], progress 60. Rank 0 passes at index 1 (20); rank 1 stops at index 4
        // (100); the result is 0.
        for (int i = 0; i < data.subTaskCount.Count; i++)
        {
            lastTask += data.subTaskCount[i];
            if (pAchieveProcess < data.taskTargetCount[lastTask])
            {
                break;
            }
            rank = i;
        }
        return rank;
    }

    /// <summary>
    /// 任务的奖励是否已领取
    /// </summary>
    public bool GetStatue(int id)
    {
        return pStatueList.Contains(id);
    }

    /// <summary>
    /// 记录任务的奖励已领取
    /// </summary>
    public void SetStatue(int id)
    {
        if (!pStatueList.Contains(id))
        {
            pStatueList.Add(id);
        }
    }
}
