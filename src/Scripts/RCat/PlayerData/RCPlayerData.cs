/*
 * Holds a single player profile, created lazily, and stores it as JSON using reflection. Save
 * writes every private instance field under its field name. Load builds a default instance and
 * overwrites only the fields found in the file, and FromJson turns each value back into the
 * field's type. Methods such as AddAll, SetShopLimit and SetUnlockScene call Save themselves. The
 * Get...Base methods add missing entries only in memory, so those entries reach disk with the next
 * Save.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LitJson;

/// <summary>
/// 玩家数据 <br />
/// 保存在Application.persistentDataPath/RCPlayerData.json, 第一次用Instance时读取(没有存档时为新玩家). <br />
/// 改变数据的方法会立即保存, 属性的改变由调用者Save().
/// </summary>
public class RCPlayerData
{
    private const string FILENAME = "RCPlayerData.json";
    /// <summary>
    /// Prop ids of coins and diamonds; the constructor seeds both at 0.
    /// </summary>
    private const int COIN = 20004;
    private const int DIAMOND = 20005;
    /// <summary>
    /// Only these ids count as roles: IsPropInfo treats every other id as a prop, and
    /// GetUnLockRoles reports roles from this array in this order.
    /// </summary>
    private static readonly int[] ROLES = { 1101, 2101, 3101, 4101 };

    /// <summary>
    /// Static, so GetSaveFields, which reads instance fields only, never writes it into the save.
    /// </summary>
    private static RCPlayerData mInstance;

    // 以下字段全部保存, 字段名即存档里的键
    //-------道具和角色-------
    private Dictionary<int, int> mPropDic = new Dictionary<int, int>();
    /// <summary>
    /// New players start with 1101 unlocked; AddAll appends roles without duplicates.
    /// </summary>
    private List<int> mUnlockRoleList = new List<int>();
    private int mInGameModelName = 1101;
    /// <summary>
    /// Entries are "shopId|limit". The constructor builds them from RCShopData, but a saved list
    /// replaces them as a whole, so shop ids added to the config later are not in a loaded list.
    /// </summary>
    private List<string> mListShopProp = new List<string>();
    //-------签到和登录-------
    private int mSignCount = 0;
    /// <summary>
    /// Defaults to DateTime.MinValue as text, so a player who has never signed in has a date far in
    /// the past.
    /// </summary>
    private string mPreSignDate = DateTime.MinValue.ToString();
    private string mLoginDate = DateTime.MinValue.ToString();
    private bool mIsFirstEnter = true;
    private bool mIsFirstGame = true;
    //-------成就和升级-------
    private Dictionary<int, AchieveBase> mAchieveDic = new Dictionary<int, AchieveBase>();
    private Dictionary<int, UpgradeBase> mUpgradeDic = new Dictionary<int, UpgradeBase>();
    //-------房子和宠物-------
    private Dictionary<int, RoleHouseBase> mRoleHouseDic = new Dictionary<int, RoleHouseBase>();
    private Dictionary<int, List<int>> mRoleHouseShopDic = new Dictionary<int, List<int>>();
    private Dictionary<int, string> mRoleStatueDateDic = new Dictionary<int, string>();
    private Dictionary<int, SLGBase> mSLGDic = new Dictionary<int, SLGBase>();
    private int mIsSLGTeach = 0;
    //-------场景解锁和道路-------
    private List<int> mUnlockSceneList = new List<int>();
    private int mSection = 0;
    private int mSpaceSection = 0;
    private int mSubwaySection = 0;
    //-------跑酷-------
    private int mCurSelectLevel = 0;
    private int mGameCount = 0;
    private int mBestDistance = 0;
    private bool mIsVictoryflag = false;
    private int mFreeReborn = 1;
    //-------引导-------
    private bool mIsFinishGuide = false;
    private bool mIsFinishTaskGuide = false;
    private int mFinishGuideStep = 0;
    private bool mIsFirstGuideGift = false;
    //-------礼包和公众号-------
    private bool mIsGetFreeGift = false;
    private int mExtraGift = 0;
    /// <summary>
    /// Set when the object is built; for a loaded save the stored value overwrites it, so it keeps
    /// the time the player was first created.
    /// </summary>
    private string mExtraGiftTime = DateTime.Now.ToString();
    private int mOfficialPanelOut = 0;
    private int mWeChatGift = 0;

    /// <summary>
    /// Builds a new player's defaults. Load calls it first, so any field missing from the file
    /// keeps these values. The shop list is taken from the RCShopData config as it stands at that
    /// moment.
    /// </summary>
    private RCPlayerData()
    {
        mPropDic.Add(COIN, 0);
        mPropDic.Add(DIAMOND, 0);
        mUnlockRoleList.Add(1101);
        foreach (int shopId in ConfigDataT<RCShopData>.dataMap.Keys)
        {
            mListShopProp.Add(shopId + "|0");
        }
    }

    public static RCPlayerData Instance
    {
        get
        {
            // Loads on first access; calling Load again later replaces mInstance and drops unsaved
            // changes.
            if (mInstance == null)
            {
                Load();
            }
            return mInstance;
        }
    }

    #region 保存和读取
    private static string GetPath()
    {
        return Path.Combine(Application.persistentDataPath, FILENAME);
    }

    /// <summary>
    /// 读取存档, 没有存档时为新玩家
    /// </summary>
    public static void Load()
    {
        // Starting from defaults lets fields that are absent or null in the JSON keep their
        // defaults; an older save without mFreeReborn, for example, still gets 1.
        RCPlayerData pd = new RCPlayerData();
        string path = GetPath();
        if (File.Exists(path))
        {
            try
            {
                JsonData jd = JsonMapper.ToObject(File.ReadAllText(path));
                foreach (FieldInfo field in GetSaveFields())
                {
                    if (jd.Keys.Contains(field.Name) && jd[field.Name] != null)
                    {
                        field.SetValue(pd, FromJson(jd[field.Name], field.FieldType));
                    }
                }
            }
            catch (Exception e)
            {
                // Any read or conversion failure discards the whole save. The file is copied to
                // .bak, overwriting an older .bak, and a fresh player is used; the original file
                // stays until the next Save replaces it.
                Debug.LogError("RCPlayerData: can not read " + path + " (kept as " + path + ".bak): " + e.Message);
                File.Copy(path, path + ".bak", true);
                pd = new RCPlayerData();
            }
        }
        mInstance = pd;
    }

    public void Save()
    {
        // Field names are the JSON keys, so after a field is renamed its old saved value is no
        // longer read and the field falls back to its default.
        Dictionary<string, object> data = new Dictionary<string, object>();
        foreach (FieldInfo field in GetSaveFields())
        {
            data.Add(field.Name, field.GetValue(this));
        }
        string path = GetPath();
        // Writing to .tmp and then moving it over the save means an interrupted write leaves the
        // previous save file as it was.
        File.WriteAllText(path + ".tmp", JsonMapper.ToJson(data));
        File.Move(path + ".tmp", path, true);
    }

    private static FieldInfo[] GetSaveFields()
    {
        // Every private instance field is saved, so a new private field is stored automatically
        // and must be of a type that FromJson can rebuild.
        return typeof(RCPlayerData).GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
    }

    /// <summary>
    /// Chooses the conversion by target type, in this order: string; enum from its number;
    /// primitive through Convert.ChangeType from the value's text ("20004" becomes 20004, "True"
    /// becomes true); List&lt;&gt;; Dictionary&lt;,&gt;; otherwise a new object filled from its
    /// public properties.
    /// </summary>
    private static object FromJson(JsonData jd, Type type)
    {
        if (type == typeof(string))
        {
            return jd.ToString();
        }
        if (type.IsEnum)
        {
            return Enum.ToObject(type, int.Parse(jd.ToString()));
        }
        if (type.IsPrimitive)
        {
            return Convert.ChangeType(jd.ToString(), type);
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            Type elemType = type.GetGenericArguments()[0];
            IList list = (IList)Activator.CreateInstance(type);
            for (int i = 0; i < jd.Count; i++)
            {
                list.Add(jd[i] == null ? null : FromJson(jd[i], elemType));
            }
            return list;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
        {
            Type keyType = type.GetGenericArguments()[0];
            Type valueType = type.GetGenericArguments()[1];
            IDictionary dic = (IDictionary)Activator.CreateInstance(type);
            foreach (string key in jd.Keys)
            {
                // JSON object keys are text, so each is converted to the key type, for example
                // "1101" to the int 1101.
                dic[Convert.ChangeType(key, keyType)] = jd[key] == null ? null : FromJson(jd[key], valueType);
            }
            return dic;
        }
        // AchieveBase, UpgradeBase, RoleHouseBase: 公有属性
        object obj = Activator.CreateInstance(type);
        foreach (PropertyInfo prop in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
        {
            if (prop.CanWrite && jd.Keys.Contains(prop.Name) && jd[prop.Name] != null)
            {
                prop.SetValue(obj, FromJson(jd[prop.Name], prop.PropertyType), null);
            }
        }
        return obj;
    }
    #endregion

    #region 道具 20004金币 20005钻石
    /// <summary>
    /// 道具数量
    /// </summary>
    public int GetPropNum(int id)
    {
        // An unknown id returns 0, because TryGetValue leaves num at its default.
        int num = 0;
        mPropDic.TryGetValue(id, out num);
        return num;
    }

    /// <summary>
    /// 获得道具或角色
    /// </summary>
    public void AddAll(int id, int num)
    {
        // A prop adds to its count, so 100 coins plus 50 gives 150. A role id is unlocked once and
        // num is ignored. Saves in both cases.
        if (IsPropInfo(id))
        {
            mPropDic[id] = GetPropNum(id) + num;
        }
        else if (!mUnlockRoleList.Contains(id))
        {
            mUnlockRoleList.Add(id);
        }
        Save();
    }

    /// <summary>
    /// 道具够时扣除并返回true, 不够时不扣除
    /// </summary>
    public bool IsPropEnough(int id, int num)
    {
        // Example: with 30 diamonds, num 50 returns false and leaves 30; num 20 leaves 10, saves
        // and returns true.
        int have = GetPropNum(id);
        if (have < num)
        {
            return false;
        }
        mPropDic[id] = have - num;
        Save();
        return true;
    }

    /// <summary>
    /// 是道具(不是角色)
    /// </summary>
    public bool IsPropInfo(int id)
    {
        // True for any id not in ROLES, unknown ids included.
        return Array.IndexOf(ROLES, id) < 0;
    }

    public int FirstKey(Dictionary<int, int> dic)
    {
        // Returns the first key in the dictionary's enumeration order, or 0 when the dictionary is
        // empty.
        foreach (int key in dic.Keys)
        {
            return key;
        }
        return 0;
    }
    #endregion

    #region 角色
    /// <summary>
    /// 当前的角色id
    /// </summary>
    public int pInGameModelName
    {
        get { return mInGameModelName; }
        set { mInGameModelName = value; }
    }

    /// <summary>
    /// 角色是否已解锁
    /// </summary>
    public bool GetRoleUnlock(int roleId)
    {
        return mUnlockRoleList.Contains(roleId);
    }

    /// <summary>
    /// 还没有解锁的角色
    /// </summary>
    public List<int> GetUnLockRoles()
    {
        // Keeps the order of ROLES; with 1101 and 3101 unlocked it returns 2101 and 4101.
        List<int> list = new List<int>();
        foreach (int roleId in ROLES)
        {
            if (!mUnlockRoleList.Contains(roleId))
            {
                list.Add(roleId);
            }
        }
        return list;
    }
    #endregion

    #region 商店
    /// <summary>
    /// 商品 "商店id|限购" 限购为1时已买过(角色和礼包只能买一次)
    /// </summary>
    public List<string> pListShopProp
    {
        get { return mListShopProp; }
    }

    public void SetShopLimit(int shopId)
    {
        // Compares the id part as text and sets every matching entry's limit to 1; it saves even
        // when nothing matches.
        for (int i = 0; i < mListShopProp.Count; i++)
        {
            if (mListShopProp[i].Split('|')[0] == shopId.ToString())
            {
                mListShopProp[i] = shopId + "|1";
            }
        }
        Save();
    }
    #endregion

    #region 签到和登录
    /// <summary>
    /// 已签到天数 0-7
    /// </summary>
    public int pSignCount
    {
        get { return mSignCount; }
        set { mSignCount = value; }
    }

    /// <summary>
    /// 上次签到时间 DateTime.ToString()
    /// </summary>
    public string pPreSignDate
    {
        get { return mPreSignDate; }
        set { mPreSignDate = value; }
    }

    /// <summary>
    /// 上次登录时间 DateTime.ToString()
    /// </summary>
    public string pLoginDate
    {
        get { return mLoginDate; }
        set { mLoginDate = value; }
    }

    public bool pIsFirstEnter
    {
        get { return mIsFirstEnter; }
        set { mIsFirstEnter = value; }
    }

    public bool pIsFirstGame
    {
        get { return mIsFirstGame; }
        set { mIsFirstGame = value; }
    }
    #endregion

    #region 成就和升级
    public AchieveBase GetAchieveBase(int id)
    {
        AchieveBase achieveBase;
        // A missing achievement is created with its id cast to the type and kept in memory only
        // until the next Save.
        if (!mAchieveDic.TryGetValue(id, out achieveBase))
        {
            achieveBase = new AchieveBase((EAchieveType)id);
            mAchieveDic.Add(id, achieveBase);
        }
        return achieveBase;
    }

    public void SetAchieveBase(AchieveBase achieveBase)
    {
        // Keyed by the achievement's type value, so it replaces whatever GetAchieveBase returned
        // for that id.
        mAchieveDic[(int)achieveBase.pAchieveType] = achieveBase;
        Save();
    }

    public UpgradeBase GetUpgradeBase(int id)
    {
        UpgradeBase upgradeBase;
        if (!mUpgradeDic.TryGetValue(id, out upgradeBase))
        {
            // A new upgrade starts at level 0, which UpgradeBase turns into 5 seconds of effect
            // time.
            upgradeBase = new UpgradeBase(id);
            mUpgradeDic.Add(id, upgradeBase);
        }
        return upgradeBase;
    }
    #endregion

    #region 房子
    /// <summary>
    /// 角色房子选用的部件
    /// </summary>
    public RoleHouseBase GetRoleHouseBase(int roleId)
    {
        RoleHouseBase roleHouseBase;
        if (!mRoleHouseDic.TryGetValue(roleId, out roleHouseBase))
        {
            // Empty part names mean nothing is chosen yet. pRoldId holds the id as text, and
            // SetRoleHouseBase parses it back into the key.
            roleHouseBase = new RoleHouseBase();
            roleHouseBase.pRoldId = roleId.ToString();
            roleHouseBase.pStructPrefabName = string.Empty;
            roleHouseBase.pRoofPrefabName = string.Empty;
            roleHouseBase.pPlantPrefabName = string.Empty;
            mRoleHouseDic.Add(roleId, roleHouseBase);
        }
        return roleHouseBase;
    }

    public void SetRoleHouseBase(RoleHouseBase roleHouseBase)
    {
        mRoleHouseDic[int.Parse(roleHouseBase.pRoldId)] = roleHouseBase;
        Save();
    }

    /// <summary>
    /// 房子部件(RCHouseData的type)是否已买
    /// </summary>
    public bool GetRoleHouseShopUnLock(int roleId, int type)
    {
        List<int> list;
        return mRoleHouseShopDic.TryGetValue(roleId, out list) && list.Contains(type);
    }

    public void SetRoleHouseShopUnLock(int roleId, int type)
    {
        List<int> list;
        // Creates the role's list on its first purchase, and a type already bought is not added
        // twice.
        if (!mRoleHouseShopDic.TryGetValue(roleId, out list))
        {
            list = new List<int>();
            mRoleHouseShopDic.Add(roleId, list);
        }
        if (!list.Contains(type))
        {
            list.Add(type);
        }
        Save();
    }
    #endregion

    #region 宠物
    /// <summary>
    /// 角色的心情数据, 没有时为普通心情
    /// </summary>
    public SLGBase GetSLGBase(int roleId)
    {
        SLGBase slgBase;
        if (!mSLGDic.TryGetValue(roleId, out slgBase))
        {
            slgBase = new SLGBase(roleId, ESLGMood.Normal, 0);
            mSLGDic.Add(roleId, slgBase);
        }
        return slgBase;
    }

    public void SetSLGBase(SLGBase slgBase)
    {
        mSLGDic[slgBase.pRoleName] = slgBase;
        Save();
    }

    /// <summary>
    /// 角色心情上次改变的时间
    /// </summary>
    public DateTime GetRoleStatueDate(int roleId)
    {
        string date;
        if (mRoleStatueDateDic.TryGetValue(roleId, out date))
        {
            // The text was written by DateTime.Now.ToString() and is read back with
            // DateTime.Parse; a role that was never set returns DateTime.MinValue.
            return DateTime.Parse(date);
        }
        return DateTime.MinValue;
    }

    public void SetRoleStatueDate(int roleId)
    {
        mRoleStatueDateDic[roleId] = DateTime.Now.ToString();
        Save();
    }

    /// <summary>
    /// 宠物教学已显示的次数
    /// </summary>
    public int pIsSLGTeach
    {
        get { return mIsSLGTeach; }
        set { mIsSLGTeach = value; }
    }
    #endregion

    #region 场景解锁 1:累积进行游戏 2:完成任务(领取成就任务的奖励)
    /// <summary>
    /// 场景是否已解锁
    /// </summary>
    public bool GetUnlockScene(int id)
    {
        return mUnlockSceneList.Contains(id);
    }

    /// <summary>
    /// 场景未解锁, 前一个场景已解锁, 并且达到了目标
    /// </summary>
    public bool CanUnlockScene(int id)
    {
        // Scene ids outside the config, and scenes already unlocked, return false straight away.
        if (!ConfigDataT<RCUnlockSceneData>.dataMap.ContainsKey(id) || GetUnlockScene(id))
        {
            return false;
        }
        // Example: for scene 2, when scene 1 is configured but still locked, the result is false;
        // for scene 1 this check passes whenever id 0 is not in the config.
        if (ConfigDataT<RCUnlockSceneData>.dataMap.ContainsKey(id - 1) && !GetUnlockScene(id - 1))
        {
            return false;
        }
        UnLockSceneBase sceneBase = GetUnLockSceneBase(id);
        return sceneBase.pCurCount >= sceneBase.pTargetCount;
    }

    public UnLockSceneBase GetUnLockSceneBase(int id)
    {
        // Scene 1 counts finished games. Scene 2 sums the pStatueList entries of every
        // achievement, so achievements with 2 and 3 entries give 5. Other ids count 0.
        int curCount = 0;
        if (id == 1)
        {
            curCount = mGameCount;
        }
        else if (id == 2)
        {
            foreach (AchieveBase achieveBase in mAchieveDic.Values)
            {
                curCount += achieveBase.pStatueList.Count;
            }
        }
        // An id missing from the config gets a target of 0.
        int target = 0;
        RCUnlockSceneData data;
        if (ConfigDataT<RCUnlockSceneData>.dataMap.TryGetValue(id, out data))
        {
            target = data.target;
        }
        return new UnLockSceneBase(id, GetUnlockScene(id), curCount, target);
    }

    public void SetUnlockScene(int id)
    {
        // Ids not in the config, or already unlocked, are ignored and nothing is saved.
        if (ConfigDataT<RCUnlockSceneData>.dataMap.ContainsKey(id) && !mUnlockSceneList.Contains(id))
        {
            mUnlockSceneList.Add(id);
            Save();
        }
    }

    /// <summary>
    /// 可以出现的道路风格: 解锁的最大场景id, 没有解锁时为0
    /// </summary>
    public int pRoadStyle
    {
        get
        {
            // Gives the largest unlocked id, so {1, 2} gives 2, and no unlocked scene gives 0.
            int style = 0;
            foreach (int id in mUnlockSceneList)
            {
                if (id > style)
                {
                    style = id;
                }
            }
            return style;
        }
    }

    /// <summary>
    /// 普通, 太空, 地铁路段的进度
    /// </summary>
    public int pSection
    {
        get { return mSection; }
        set { mSection = value; }
    }

    public int pSpaceSection
    {
        get { return mSpaceSection; }
        set { mSpaceSection = value; }
    }

    public int pSubwaySection
    {
        get { return mSubwaySection; }
        set { mSubwaySection = value; }
    }
    #endregion

    #region 跑酷
    /// <summary>
    /// 开始的局数(统计用)
    /// </summary>
    public int pCurSelectLevel
    {
        get { return mCurSelectLevel; }
        set { mCurSelectLevel = value; }
    }

    /// <summary>
    /// 完成的局数
    /// </summary>
    public int pGameCount
    {
        get { return mGameCount; }
        set { mGameCount = value; }
    }

    /// <summary>
    /// 最远距离(米)
    /// </summary>
    public int pBestDistance
    {
        get { return mBestDistance; }
        set { mBestDistance = value; }
    }

    /// <summary>
    /// 结算界面显示中
    /// </summary>
    public bool pIsVictoryflag
    {
        get { return mIsVictoryflag; }
        set { mIsVictoryflag = value; }
    }

    /// <summary>
    /// 剩余的免费复活次数
    /// </summary>
    public int pFreeReborn
    {
        get { return mFreeReborn; }
        set { mFreeReborn = value; }
    }
    #endregion

    #region 引导
    public bool pIsFinishGuide
    {
        get { return mIsFinishGuide; }
        set { mIsFinishGuide = value; }
    }

    public bool pIsFinishTaskGuide
    {
        get { return mIsFinishTaskGuide; }
        set { mIsFinishTaskGuide = value; }
    }

    public int pFinishGuideStep
    {
        get { return mFinishGuideStep; }
        set { mFinishGuideStep = value; }
    }

    /// <summary>
    /// 新手引导的礼包已送
    /// </summary>
    public bool pIsFirstGuideGift
    {
        get { return mIsFirstGuideGift; }
        set { mIsFirstGuideGift = value; }
    }
    #endregion

    #region 礼包和公众号
    /// <summary>
    /// 第一个免费礼包已送
    /// </summary>
    public bool pIsGetFreeGift
    {
        get { return mIsGetFreeGift; }
        set { mIsGetFreeGift = value; }
    }

    /// <summary>
    /// 额外赠送 0没有 1解锁 2进行中 3结束
    /// </summary>
    public int pExtraGift
    {
        get { return mExtraGift; }
        set { mExtraGift = value; }
    }

    /// <summary>
    /// 额外赠送24小时计时的起点 DateTime.ToString(), 新玩家的创建时间
    /// </summary>
    public string pExtraGiftTime
    {
        get { return mExtraGiftTime; }
        set { mExtraGiftTime = value; }
    }

    /// <summary>
    /// 公众号界面的状态 0未显示 1已显示 2离开了界面(去关注或关闭) 3回到游戏后检查关注
    /// </summary>
    public int OfficialPanelOut
    {
        get { return mOfficialPanelOut; }
        set { mOfficialPanelOut = value; }
    }

    /// <summary>
    /// 公众号奖励 0未领 1已领
    /// </summary>
    public int WeChatGift
    {
        get { return mWeChatGift; }
        set { mWeChatGift = value; }
    }
    #endregion
}
