/*
 * Holds shared text tables: a manager list of named TextClass entries, each carrying a list of
 * TextClassData rows with a string ID and an int ID, plus a lazily created dictionary.
 */
using System.Collections.Generic;

/// <summary>
/// 公用文本管理类
/// </summary>
public class TextClassManager
{
    public TextClassManager()
    {
        ManagetList = new List<TextClass>();
    }

    public List<TextClass> ManagetList { get; set; }
}

/// <summary>
/// 公共文本
/// </summary>
public class TextClass
{
    private Dictionary<string, TextClassData> dicMapData;
    public string name { get; set; }//公用文本名字

    //公用文本字段
    public List<TextClassData> ListData { get; set; }

    public TextClass()
    {
    }

    /// <summary>
    /// Creates the dictionary on first call and returns that same instance afterwards; it starts
    /// empty and is not filled from ListData here.
    /// </summary>
    public Dictionary<string, TextClassData> GetMapData()
    {
        if (dicMapData == null)
        {
            dicMapData = new Dictionary<string, TextClassData>();
        }

        return dicMapData;
    }
}

/// <summary>
/// 公用文本数据
/// </summary>
public class TextClassData
{
    public TextClassData()
    { }

    /// <summary>
    /// string类型ID
    /// </summary>
    public string ID { get; set; }

    /// <summary>
    /// int类型ID
    /// </summary>
    public int IntID { get; set; }
}
