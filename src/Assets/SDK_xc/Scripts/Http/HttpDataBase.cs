/*
 * Base for request and reply data. ToJson serializes the whole object with LitJson.
 * RawJsonToObject builds a new T and fills each public field from the parsed JSON by name,
 * converting the value's string form to the field's type.
 */
using System;
using System.Reflection;
using LitJson;

/// <summary>
/// 与服务器交换的数据基类: 公有字段按名字转成JSON或从JSON取值
/// </summary>
public class HttpDataBase
{
    public string ToJson()
    {
        return JsonMapper.ToJson(this);
    }

    // 解析失败时返回null
    public static T RawJsonToObject<T>(string json) where T : HttpDataBase, new()
    {
        try
        {
            JsonData data = JsonMapper.ToObject(json);
            T obj = new T();
            foreach (FieldInfo field in typeof(T).GetFields())
            {
                JsonData value = data[field.Name];
                if (value != null)
                {
                    // The value is converted from its text, e.g. JSON 1001 becomes "1001" and then
                    // int 1001 for an int field.
                    field.SetValue(obj, Convert.ChangeType(value.ToString(), field.FieldType));
                }
            }
            return obj;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("RawJsonToObject " + typeof(T).Name + ": " + e.Message);
            return null;
        }
    }
}
