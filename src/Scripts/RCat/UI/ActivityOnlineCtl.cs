/*
 * Keeps per-run state in a MonoSingleton: game flags, pet-screen and gift counters, and two queues
 * of achievement rank-ups. AddDataInTempList writes each rank-up to both queues. A keeps only the
 * latest rank per id and is read in place. B is drained one entry at a time in arrival order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 本次运行中的状态(不保存): 是否在跑酷中, 宠物界面和免费礼包的计数, 待显示的成就升级
/// </summary>
public class ActivityOnlineCtl : MonoSingleton<ActivityOnlineCtl>
{
    // 成就升级 成就id->等级: A给成就界面的图标, B给主界面的标题提示
    private Dictionary<int, int> mTempListA = new Dictionary<int, int>();
    /// <summary>
    /// A list rather than a dictionary so the order of arrival is kept for the one-by-one hints.
    /// </summary>
    private List<KeyValuePair<int, int>> mTempListB = new List<KeyValuePair<int, int>>();

    /// <summary>
    /// 是否在跑酷中(从主界面开始到回到主界面)
    /// </summary>
    public bool pIsGame { get; set; }

    /// <summary>
    /// 是否刚从跑酷回到主界面(回来后显示一次角色礼包)
    /// </summary>
    public bool pIsGameBack { get; set; }

    /// <summary>
    /// 宠物界面语音的轮换计数
    /// </summary>
    public int pInSLGPanelCount { get; set; }

    /// <summary>
    /// 宠物心情为普通时照顾的次数, 到3次变开心
    /// </summary>
    public int pSLGChangeCount { get; set; }

    /// <summary>
    /// 本局已送出的免费礼包数
    /// </summary>
    public int pFreeGiftCount { get; set; }

    public int ListACount
    {
        get { return mTempListA.Count; }
    }

    public int ListBCount
    {
        get { return mTempListB.Count; }
    }

    /// <summary>
    /// 记录一个成就达到的等级
    /// </summary>
    public void AddDataInTempList(EAchieveType type, int rank)
    {
        int id = (int)type;
        mTempListA[id] = rank;
        // Removes an older entry for the same id, so B holds at most one entry per achievement,
        // placed at the end with the new rank. Example: [(5,0),(7,1)] plus (5,1) gives
        // [(7,1),(5,1)].
        for (int i = 0; i < mTempListB.Count; i++)
        {
            if (mTempListB[i].Key == id)
            {
                mTempListB.RemoveAt(i);
                break;
            }
        }
        mTempListB.Add(new KeyValuePair<int, int>(id, rank));
    }

    /// <summary>
    /// 待显示的成就图标, 显示后由调用者移除
    /// </summary>
    public Dictionary<int, int> GetDataInTempListA()
    {
        // Returns the live dictionary, so removals by the caller change the stored set.
        return mTempListA;
    }

    /// <summary>
    /// 取出下一个待显示的成就提示
    /// </summary>
    public Dictionary<int, int> GetDataInTempListB()
    {
        // When nothing is waiting, the result is an empty dictionary.
        Dictionary<int, int> dic = new Dictionary<int, int>();
        if (mTempListB.Count > 0)
        {
            dic.Add(mTempListB[0].Key, mTempListB[0].Value);
            mTempListB.RemoveAt(0);
        }
        return dic;
    }

    public void ClearListB()
    {
        mTempListB.Clear();
    }
}
