// 循环路段的任务: 一次通过路段不撞障碍物算完成; 进入奖励路段时暂停统计
public class TaskCalManager
{
    private static TaskCalManager mInstance;
    public static TaskCalManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new TaskCalManager();
            }
            return mInstance;
        }
    }

    private int m_iHitObstacle;
    /// <summary>
    /// While this is set, Collision ignores hits. SetTaskHide and SetTaskRestore toggle it, and
    /// CleanTaskInfo does not reset it.
    /// </summary>
    private bool m_bIsHide;

    public void Collision(TaskCalType _type)
    {
        if (!m_bIsHide && _type == TaskCalType.HitObstacle)
        {
            m_iHitObstacle++;
        }
    }

    // 本次通过是否完成, 之后重新统计
    public bool GetFinishPoint()
    {
        // Reading resets the count, so each call judges only the hits since the previous call. Two
        // calls with no hit in between both return true.
        bool finish = m_iHitObstacle == 0;
        CleanTaskInfo();
        return finish;
    }

    public void CleanTaskInfo()
    {
        m_iHitObstacle = 0;
    }

    public void SetTaskHide()
    {
        m_bIsHide = true;
    }

    public void SetTaskRestore()
    {
        m_bIsHide = false;
    }
}
