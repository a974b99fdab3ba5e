using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;

/// <summary>
/// Config table base <br />
/// The row class declares "public static readonly string fileName", the Resources path of its XML file. <br />
/// One element a row, attributes named after the row's properties, id the key. <br />
/// Lists and arrays are written "a|b", dictionaries "k:v|k:v". <br />
/// ConfigDataT.cs
/// </summary>
public class ConfigDataT<T> where T : ConfigDataT<T>, new()
{
    private static Dictionary<int, T> mDataMap;

    /// <summary>
    /// All rows by id, loaded on first use
    /// </summary>
    public static Dictionary<int, T> dataMap
    {
        get
        {
            if (mDataMap == null)
            {
                LoadConfig();
            }
            return mDataMap;
        }
    }

    /// <summary>
    /// Key of the row
    /// </summary>
    public int id { set; get; }

    /// <summary>
    /// (Re)load the table from its XML file
    /// </summary>
    public static void LoadConfig()
    {
        mDataMap = new Dictionary<int, T>();

        FieldInfo field = typeof(T).GetField("fileName", BindingFlags.Public | BindingFlags.Static);
        string path = field != null ? field.GetValue(null) as string : null;
        TextAsset textAsset = string.IsNullOrEmpty(path) ? null : Resources.Load(path) as TextAsset;
        if (textAsset == null)
        {
            Debug.LogError("ConfigDataT: no config file for " + typeof(T).Name + " at " + path);
            return;
        }

        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
        {
            if (node.NodeType != XmlNodeType.Element)
            {
                continue;
            }
            XmlAttribute idAttr = node.Attributes["id"];
            if (idAttr == null)
            {
                Debug.LogError("ConfigDataT: a row without id in " + path);
                continue;
            }
            T row = new T();
            row.id = int.Parse(idAttr.Value, CultureInfo.InvariantCulture);
            foreach (XmlAttribute attr in node.Attributes)
            {
                PropertyInfo prop = GetProperty(attr.Name);
                if (prop == null)
                {
                    Debug.LogError("ConfigDataT: " + typeof(T).Name + " has no property " + attr.Name);
                    continue;
                }
                prop.SetValue(row, ParseValue(prop.PropertyType, attr.Value), null);
            }
            mDataMap[row.id] = row;
        }
    }

    // The most derived writable property of that name (a row may declare its own id)
    private static PropertyInfo GetProperty(string name)
    {
        for (Type type = typeof(T); type != null; type = type.BaseType)
        {
            PropertyInfo prop = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (prop != null && prop.CanWrite)
            {
                return prop;
            }
        }
        return null;
    }

    private static object ParseValue(Type type, string text)
    {
        if (type == typeof(string))
        {
            return text;
        }
        if (type == typeof(bool))
        {
            return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, text);
        }
        if (type.IsArray)
        {
            Type elemType = type.GetElementType();
            string[] items = SplitList(text);
            Array array = Array.CreateInstance(elemType, items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                array.SetValue(ParseValue(elemType, items[i]), i);
            }
            return array;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            Type elemType = type.GetGenericArguments()[0];
            IList list = (IList)Activator.CreateInstance(type);
            foreach (string item in SplitList(text))
            {
                list.Add(ParseValue(elemType, item));
            }
            return list;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
        {
            Type keyType = type.GetGenericArguments()[0];
            Type valueType = type.GetGenericArguments()[1];
            IDictionary dic = (IDictionary)Activator.CreateInstance(type);
            foreach (string item in SplitList(text))
            {
                // only the first ':' splits, the value may hold more of them
                string[] pair = item.Split(new char[] { ':' }, 2);
                dic[ParseValue(keyType, pair[0])] = ParseValue(valueType, pair.Length > 1 ? pair[1] : string.Empty);
            }
            return dic;
        }
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    private static string[] SplitList(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return new string[0];
        }
        return text.Split('|');
    }
}
