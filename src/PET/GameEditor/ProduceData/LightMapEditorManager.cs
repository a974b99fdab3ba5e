/*
 * Holds light-map records as a list, each pairing an ID with a LightMapEditorData whose single
 * Light field is kept as raw text and never parsed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 光照贴图数据
/// </summary>
public class LightMapEditorManager
{
    public List<LightMapEditor> ManagerList;

    public LightMapEditorManager()
    {
        ManagerList = new List<LightMapEditor>();
    }
}

public class LightMapEditor
{
    public string ID;
    public LightMapEditorData Data;

    public LightMapEditor()
    {
        Data = new LightMapEditorData();
    }
}

public class LightMapEditorData
{
    public string Light;

    public LightMapEditorData()
    {
    }
}
