/*
 * Writes a default JsonSaveData to a text file as JSON and, in the other direction, fills an
 * existing object's public properties from a JSON text asset by reflection. Load parses the asset
 * and hands each property to CheckAllType, which sets scalar values through TypeChange and list
 * values through InitPropertyInfo for a fixed set of element types. For lists of objects,
 * DisposeListJson creates each element by type name and recurses into CheckAllType, so nested
 * objects are filled the same way as the top level.
 */
using UnityEngine;
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using LitJson;

public class LoadJsonManage {
    #region 数据保存
    /// <summary>
    /// Serializes a freshly constructed JsonSaveData, so the output always holds the constructor's
    /// defaults; FileMode.Create overwrites any earlier file at that path.
    /// </summary>
    public static void Save() {
        JsonSaveData _Data = new JsonSaveData();
        string _StrJson = JsonMapper.ToJson(_Data); 
        Debug.LogError("strJson = " + _StrJson);
        FileStream _FileStream = new FileStream(Application.dataPath + "/Scripts/LoadJsonManage/LoadJsonManage.txt", FileMode.Create, FileAccess.Write);
        StreamWriter _Write = new StreamWriter(_FileStream);
        _Write.Write(_StrJson);
        _Write.Flush();
        _Write.Close();
        _FileStream.Close();
    }
    #endregion

    #region 读取数据
    /// <summary>
    /// Returns the same object it was given, filled in place, or null when the asset is missing,
    /// empty or parses to no entries. Properties with no matching key keep their current values,
    /// and only properties are visited, not public fields.
    /// </summary>
    public static object Load(object _object, string _cofName) {
        TextAsset _TextAsset = Resources.Load(_cofName) as TextAsset;
        if (_TextAsset == null || string.IsNullOrEmpty(_TextAsset.text)) {
            return null;
        }
        JsonData _JsonData = JsonMapper.ToObject(_TextAsset.text);
        if (_JsonData == null) {
            return null;
        }
        if (_JsonData.Count <= 0) {
            return null;
        }
        Type _type = _object.GetType();
        PropertyInfo[] _Prop = _type.GetProperties();
        for (int i = 0; i < _Prop.Length; i++) {
            CheckAllType(_JsonData, _object, ref _Prop[i]);
        }
        return _object;
    }
    /// <summary>
    /// Converts by parsing the JSON value's text: JSON 3 for a float property gives "3", then 3f. A
    /// null return for any other type tells callers the type is not a scalar.
    /// </summary>
    private static object TypeChange(Type _type, JsonData _value) {
        if (_type == typeof(byte)) {
            return byte.Parse(_value.ToString());
        }
        if (_type == typeof(short)) {
            return short.Parse(_value.ToString());
        }
        if (_type == typeof(int)) {
            return int.Parse(_value.ToString());
        }
        if (_type == typeof(string)) {
            return _value.ToString();
        }
        if (_type == typeof(float)) {
            return float.Parse(_value.ToString());
        }
        if (_type == typeof(double)) {
            return double.Parse(_value.ToString());
        }
        return null;
    }
    private static object TypeChange<T>(JsonData _value) {
        return DisposeListJson<T>(_value);
    }
    /// <summary>
    /// Elements that convert as scalars are added directly. Otherwise an instance of T is created
    /// by its full name, which needs a parameterless constructor, and its properties are filled
    /// recursively from that element.
    /// </summary>
    private static object DisposeListJson<T>(JsonData _jData) {
        Type _type = typeof(T);
        List<T> _List = new List<T>();
        for (int i = 0; i < _jData.Count; i++) {
            object _Object = TypeChange(_type, _jData[i]);
            if (_Object != null) {
                _List.Add((T)_Object);
                continue;
            }
            _Object = _type.Assembly.CreateInstance(_type.FullName);
            PropertyInfo[] _Prop = _type.GetProperties();
            for (int j = 0; j < _Prop.Length; j++) {
                CheckAllType(_jData[i], _Object, ref _Prop[j]);
            }
            _List.Add((T)_Object);
        }
        return _List;
    }
    private static void CheckAllType(JsonData jData, object _object, ref PropertyInfo item) {
        object _ObjAgruments = null;
        // Scalar pass: if the key is present but the property type is not a scalar, the property
        // is left untouched here.
        if (jData.Keys.Contains(item.Name)) {
            _ObjAgruments = TypeChange(item.PropertyType, jData[item.Name]);
            if (_ObjAgruments != null) {
                item.SetValue(_object, _ObjAgruments, null);
            }
        }
        // Each call sets the property only if its type is exactly a List of that element type, so
        // at most one of these calls takes effect. Lists of any other element type stay unset.
        InitPropertyInfo<int>(jData, _object, ref item);
        InitPropertyInfo<float>(jData, _object, ref item);
        InitPropertyInfo<string>(jData, _object, ref item);
        InitPropertyInfo<SEHLightMapParent>(jData, _object, ref item);
        InitPropertyInfo<SEHLightMapData>(jData, _object, ref item);
        InitPropertyInfo<TextClass>(jData, _object, ref item);
        InitPropertyInfo<TextClassData>(jData, _object, ref item);
        InitPropertyInfo<ListUesData>(jData, _object, ref item);
    }
    private static void InitPropertyInfo<T>(JsonData jData, object _object, ref PropertyInfo item) {
        object _ObjAgruments = null;
        if (jData.Keys.Contains(item.Name) && item.PropertyType == typeof(List<T>)) {
            _ObjAgruments = TypeChange<T>(jData[item.Name]);
            if (_ObjAgruments != null) {
                item.SetValue(_object, _ObjAgruments, null);
            }
        }
    }
    #endregion
}

//数据保存
public class JsonSaveData {
    public string strName;
    public int iCount;
    public float xinge;
    public List<ListUesData> lstName;

    /// <summary>
    /// iCount and xinge keep their zero defaults. The two entries give the saved JSON a list with
    /// sample elements.
    /// </summary>
    public JsonSaveData() {
        strName = "XXXXXXXX";
        List<ListUesData> _Test = new List<ListUesData>();
        _Test.Add(new ListUesData());
        _Test.Add(new ListUesData());
        lstName = _Test;
    }
}
public class ListUesData {
    /// <summary>
    /// DisposeListJson uses this parameterless constructor when it creates list elements by name.
    /// </summary>
    public ListUesData() { }
    public int iint { get; set; }
    public float ffloat { get; set; }
}

//数据读取属性
public class JsonLoadData {
    public JsonLoadData() { }
    public string strName { get; set; }
    public int iCount { get; set; }
    public float xinge { get; set; }
    public List<ListUesData> lstName { get; set; }
    /// <summary>
    /// lstName2 has no counterpart in JsonSaveData, so it is filled only when the loaded JSON
    /// contains that key.
    /// </summary>
    public List<ListUesData> lstName2 { get; set; }
}
