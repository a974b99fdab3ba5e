using System.Collections.Generic;

/// <summary>
/// 任务ID表
/// </summary>
public class TaskIDManager
{
    public List<TaskID> ManagerList;
    public TaskIDManager()
    {
        ManagerList = new List<TaskID>();
    }
}

public class TaskID
{
    public string ID;
    public TaskIDData Data;

    public TaskID()
    {
        Data = new TaskIDData();
    }
}

/// <summary>
/// Every value here, counts and flags included, is stored as a string; callers parse them.
/// </summary>
public class TaskIDData
{
    /// <summary>
    /// 任务类型
    /// </summary>
    public string TaskStyle;

    /// <summary>
    /// 任务数量
    /// </summary>
    public string TaskCount;

    /// <summary>
    /// 是否复合
    /// </summary>
    public string UseCompound;

    /// <summary>
    /// 复合类型
    /// </summary>
    public string CompoundStyle;

    /// <summary>
    /// 复合数量
    /// </summary>
    public string CompoundCount;

    /// <summary>
    /// 是否堆叠
    /// </summary>
    public string UseMany;

    /// <summary>
    /// 堆叠类型
    /// </summary>
    public string ManyStyle;

    /// <summary>
    /// 堆叠数量
    /// </summary>
    public string ManyCount;

    public TaskIDData()
    { }
}
