/*
 * Holds robot AI records, each an ID with an Action string; RobotAction is a separate Type and
 * Parameter pair of strings that the code here never fills from Action.
 */
using System.Collections.Generic;

/// <summary>
/// 机器人AI逻辑表
/// </summary>
public class RobotAIManager
{
    public List<RobotAI> ManagerList;

    public RobotAIManager()
    {
        ManagerList = new List<RobotAI>();
    }
}

public class RobotAI
{
    public string ID;

    public RobotAIData Data;

    public RobotAI()
    {
        Data = new RobotAIData();
    }
}

public class RobotAIData
{
    public string Action;

    public RobotAIData()
    {

    }
}
public class RobotAction
{
    public string Type;
    public string Parameter;
    public RobotAction()
    { }

}
