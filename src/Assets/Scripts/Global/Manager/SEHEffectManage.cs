/*
 * Lazily created singleton that pools effect instances from Resources/Prefabs/Effects in two
 * lists, UI and Game, and caches loaded prefabs by name. CreateEffect reuses an inactive instance
 * whose name matches, or else instantiates a new one and adds it to the list. An instance becomes
 * reusable once something deactivates it. Release destroys only the Game list, leaving the UI
 * instances and the prefab cache.
 */
using System.Collections.Generic;
using UnityEngine;

public class SEHEffectManage
{
    private Dictionary<string, Object> m_DicEffectResObj = new Dictionary<string, Object>();

    private List<GameObject> m_lstEffectUI = new List<GameObject>();
    private List<GameObject> m_lstEffectGame = new List<GameObject>();

    private string m_strPath = "Prefabs/Effects/";

    #region Instance
    private static System.Object mLock = new System.Object();
    private static SEHEffectManage mInstance = null;
    public static SEHEffectManage Instance
    {
        get
        {
            // The lock makes concurrent first accesses create a single instance.
            lock (mLock)
            {
                if (mInstance == null)
                {
                    mInstance = new SEHEffectManage();
                }
            }
            return mInstance;
        }
    }

    #endregion
    /// <summary>
    /// 在预加载界面之前 做出调用
    /// </summary>
    public void AdvanceResLoad()
    {
        string[] nStraeffName = EffectNameDef.EffAdvanceName;

        for (int i = 0; i < nStraeffName.Length; i++)
        {
            // Names already in the cache are skipped, so repeated calls load only new names.
            if (!m_DicEffectResObj.ContainsKey(nStraeffName[i]))
            {
                m_DicEffectResObj.Add(nStraeffName[i], Resources.Load(m_strPath + nStraeffName[i]));
            }
        }
    }

    /// <summary>
    /// 创建特效
    /// </summary>
    /// <param name="_name"></param>
    /// <param name="_effType">特效类型</param>
    public GameObject CreateEffect(string _name, SEHEffectType _effType)
    {
        GameObject Eff = null;
        List<GameObject> m_EffLst = new List<GameObject>();

        // Instances are kept per type, so a UI request never picks up a Game instance with the
        // same name.
        m_EffLst = _effType == SEHEffectType.UI ? m_lstEffectUI : m_lstEffectGame;
        //遍历物体列表 找到相应的特效 并配置参数 返回
        int nDestoryObjIndex = -1;
        for (int i = 0; i < m_EffLst.Count; i++)
        {
            if (m_EffLst[i] != null)
            {
                if (!m_EffLst[i].activeSelf && m_EffLst[i].name == _name)
                {
                    Eff = m_EffLst[i];
                    break;
                }
            }
            else
            {
                // A destroyed entry reads as null. Only the last one seen before the scan stopped
                // is removed, so at most one is removed per call.
                nDestoryObjIndex = i;
            }
        }

        if (nDestoryObjIndex != -1)
        {
            m_EffLst.RemoveAt(nDestoryObjIndex);
        }

        //创建新特效
        if (Eff == null)
        {
            Object eff = null;

            if (m_DicEffectResObj.ContainsKey(_name))
            {
                eff = m_DicEffectResObj[_name];
            }
            else
            {
                // A name with no resource is still cached, as null, because Resources.Load returns
                // null for a missing path.
                eff = Resources.Load(m_strPath + _name);
                m_DicEffectResObj.Add(_name, eff);
            }

            Eff = Object.Instantiate(eff) as GameObject;
            // Renaming drops Unity's (Clone) suffix, so the name match above can find this
            // instance later.
            Eff.name = _name;
            m_EffLst.Add(Eff);
        }

        Eff.SetActive(true);

        return Eff;
    }

    /// <summary>
    /// 清除游戏内所有特效
    /// </summary>
    private void ClearEffectGame()
    {
        for (int i = 0; i < m_lstEffectGame.Count; i++)
        {
            Object.Destroy(m_lstEffectGame[i]);
        }
        m_lstEffectGame.Clear();
    }

    /// <summary>
    /// 清除指定特效
    /// </summary>
    /// <param name="_DestoryObj"></param>
    /// <param name="_effType"></param>
    public void ClearAssignEffect(GameObject _DestoryObj, SEHEffectType _effType)
    {
        switch (_effType)
        {
            case SEHEffectType.UI:
                // Objects not tracked under the given type are left alone and not destroyed.
                if (m_lstEffectUI.Contains(_DestoryObj))
                {
                    Object.Destroy(_DestoryObj);
                    m_lstEffectUI.Remove(_DestoryObj);
                }
                break;
            case SEHEffectType.Game:
                if (m_lstEffectGame.Contains(_DestoryObj))
                {
                    Object.Destroy(_DestoryObj);
                    m_lstEffectGame.Remove(_DestoryObj);
                }
                break;
        }
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    public void Release()
    {
        ClearEffectGame();
    }
}
