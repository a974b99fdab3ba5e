/*
 * Lazily created singleton that builds and tracks the player and AI characters. AdvanceResLoad
 * loads each character prefab from Resources once and keeps one inactive instance per ID.
 * CreatePlayer and CreateAIPlayer activate that instance, add an SEHCharacter and give it player
 * or AI logic. Start creates the player, the follow camera and the begin and AI manager objects,
 * and records them so Release can destroy them. ChangePlayerDis and the SetPlayInfo methods keep
 * pChangeDistanceOffset counting distance while z positions are shifted back.
 */
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 角色管理器
/// </summary>
public class SEHCharacterManager
{
    public const string CHARACTE_PREFAB_PATH = "Prefabs/MSHero/";
    public static string s_ModelName = "_1";

    private static SEHCharacterManager mInstance;
    private SEHCharacter mPlayer;
    /// <summary>
    /// Loaded prefab assets keyed by character ID. They survive Release, so later loads reuse them.
    /// </summary>
    private Dictionary<string, Object> m_DicPlayerObj = new Dictionary<string, Object>();
    /// <summary>
    /// One pre-instantiated, inactive copy per character ID, waiting to be activated by
    /// CreatePlayer or CreateAIPlayer. Release destroys these copies and empties the dictionary.
    /// </summary>
    private Dictionary<string, GameObject> m_DicPlayerInitObj = new Dictionary<string, GameObject>();
    private List<SEHCharacter> m_lstAIPlayer = new List<SEHCharacter>();
    private List<GameObject> m_lstStartObj = new List<GameObject>();

    public static SEHCharacterManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new SEHCharacterManager();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// 玩家角色
    /// </summary>
    public SEHCharacter pPlayer
    {
        get { return mPlayer; }
    }

    /// <summary>
    /// AI玩家列表
    /// </summary>
    public List<SEHCharacter> pLstAIPlayer
    {
        get { return m_lstAIPlayer; }
    }

    /// <summary>
    /// 创建玩家
    /// </summary>
    public void CreatePlayer()
    {
        // Does nothing when a player already exists, so DestoryPlayer (through Release) must run
        // before a new player can be made.
        if (mPlayer == null)
        {
            AdvanceResLoad();
            // Only ID 1101 takes the s_ModelName suffix, so with the default it becomes 1101_1,
            // matching the key AdvanceResLoad used. An ID outside the preloaded set makes the
            // dictionary lookup throw KeyNotFoundException.
            string playerCharacterID = RCPlayerData.Instance.pInGameModelName.ToString();
            if (playerCharacterID == "1101")
            {
                playerCharacterID += s_ModelName;
            }

            GameObject player = m_DicPlayerInitObj[playerCharacterID];
            // A cached copy reads as null under Unity's == once it has been destroyed. In that
            // case a fresh copy is made from the loaded prefab.
            if (player == null)
            {
                Object playerResouse = m_DicPlayerObj[playerCharacterID];
                player = Object.Instantiate(playerResouse) as GameObject;
            }
            player.SetActive(true);
            player.name = playerCharacterID;

            mPlayer = player.AddComponent<SEHCharacter>();
            //托太阳镜的小女孩 位置稍微降一点
            player.transform.position = new Vector3(0, 0.42f, 0);

            mPlayer.InitCharacterLogic(new SEHPlayer());
            mPlayer.Init();

            //影子摄像机
            GameObject shadowCamera = Object.Instantiate(Resources.Load(CHARACTE_PREFAB_PATH + "ShadowCamera2")) as GameObject;
            // The shadow camera becomes a child 6 units above the player, rotated to look down at
            // it.
            shadowCamera.transform.parent = player.transform;
            shadowCamera.transform.localPosition = new Vector3(0, 6, 0);
            shadowCamera.transform.localEulerAngles = new Vector3(90, 180, 180);

            //影子
            shadowCamera = Object.Instantiate(Resources.Load(CHARACTE_PREFAB_PATH + "ShadowObj")) as GameObject;
            shadowCamera.transform.parent = player.transform;
            shadowCamera.transform.localPosition = new Vector3(0, 0, 0);
            shadowCamera.transform.localEulerAngles = new Vector3(0, 180, 0);

            // By this point shadowCamera holds the ShadowObj instance, so SetShadowObj receives
            // that object and not the camera.
            mPlayer.SetShadowObj(shadowCamera);
        }
    }

    /// <summary>
    /// 创建AI玩家
    /// </summary>
    public GameObject CreateAIPlayer(string _name)
    {
        // Expects AdvanceResLoad to have run already (CreatePlayer calls it). Otherwise the ID is
        // missing from the dictionaries and the lookup throws.
        string playerCharacterID = _name;
        GameObject player = m_DicPlayerInitObj[playerCharacterID];
        if (player == null)
        {
            Object playerResouse = m_DicPlayerObj[playerCharacterID];
            player = Object.Instantiate(playerResouse) as GameObject;
        }
        player.SetActive(true);
        player.name = playerCharacterID;

        SEHCharacter aiPlayer = player.AddComponent<SEHCharacter>();
        //托太阳镜的小女孩 位置稍微降一点
        player.transform.position = new Vector3(0, 0.02f, -1000f);

        // The AI copy starts at z = -1000, far behind the origin, before its logic is initialised.
        aiPlayer.InitCharacterLogic(new SEHAIPlayer());
        aiPlayer.SetIsAIPlayer(true);
        aiPlayer.Init();

        m_lstAIPlayer.Add(aiPlayer);

        return player;
    }

    private void DestoryPlayer()
    {
        if (mPlayer != null)
        {
            Object.Destroy(mPlayer.gameObject);
            mPlayer = null;
        }
    }

    public void DestoryAIPlayer(GameObject _obj)
    {
        for (int i = 0; i < m_lstAIPlayer.Count; i++)
        {
            // Removes only the first match and stops, because RemoveAt shifts the later entries.
            // An object not in the list is left untouched.
            if (_obj == m_lstAIPlayer[i].gameObject)
            {
                Object.Destroy(m_lstAIPlayer[i].gameObject);
                m_lstAIPlayer.RemoveAt(i);
                break;
            }
        }
    }

    public void DestoryAIPlayer()
    {
        for (int i = 0; i < m_lstAIPlayer.Count; i++)
        {
            Object.Destroy(m_lstAIPlayer[i].gameObject);
        }
        m_lstAIPlayer.Clear();
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    public void Release()
    {
        DestoryPlayer();
        DestoryAIPlayer();
        DestoryStartObj();

        List<string> keyList = new List<string>(m_DicPlayerInitObj.Keys);
        foreach(var temp in keyList)
        {
            // Entries that were already destroyed read as null and are skipped.
            if (m_DicPlayerInitObj[temp] != null)
            {
                Object.Destroy(m_DicPlayerInitObj[temp]);
            }
        }
        // Clearing makes the next AdvanceResLoad create fresh inactive copies, while the loaded
        // prefabs in m_DicPlayerObj stay.
        m_DicPlayerInitObj.Clear();
    }

    public void AdvanceResLoad()
    {
        // The 1101 entry uses s_ModelName, so changing s_ModelName before this call changes which
        // prefab is loaded for it.
        string[] playerCharacterID = new string[] { "1101" + s_ModelName, "2101", "3101", "4101", "105" };

        for (int i = 0; i < playerCharacterID.Length; i++)
        {
            if (!m_DicPlayerObj.ContainsKey(playerCharacterID[i]))
            {
                m_DicPlayerObj.Add(playerCharacterID[i], Resources.Load(CHARACTE_PREFAB_PATH + playerCharacterID[i]));
            }
        }

        // The ContainsKey checks make repeated calls add only what is missing. For example, after
        // Release only the instances are recreated.
        for (int i = 0; i < playerCharacterID.Length; i++)
        {
            if (!m_DicPlayerInitObj.ContainsKey(playerCharacterID[i]))
            {
                GameObject player = Object.Instantiate(m_DicPlayerObj[playerCharacterID[i]]) as GameObject;
                player.SetActive(false);
                m_DicPlayerInitObj.Add(playerCharacterID[i], player);
            }
        }
    }

    /// <summary>
    /// 设置玩家相关信息(进入场景时)
    /// </summary>
    public void SetPlayInfoInSpace()
    {
        // Entering a space adds the entry z to the offset and remembers it, and
        // SetPlayInfoOutSpace then adds only the distance moved inside. Entering at z 100 and
        // leaving at 250 adds 100 and then 150.
        Vector3 playerPos = mPlayer.transform.position;
        mPlayer.pInSpaceDis = playerPos.z;
        mPlayer.pChangeDistanceOffset += playerPos.z;
    }

    /// <summary>
    /// 设置玩家相关信息(离开场景时)
    /// </summary>
    public void SetPlayInfoOutSpace()
    {
        mPlayer.pChangeDistanceOffset += mPlayer.transform.position.z - mPlayer.pInSpaceDis;
    }

    public void DebugInfo()
    {
        Debug.Log(mPlayer.pChangeDistanceOffset);
    }

    /// <summary>
    /// 改变玩家距离(当前距离大于指定距离时)
    /// </summary>
    public void ChangePlayerDis(float _subDis)
    {
        Vector3 curPos = mPlayer.transform.position;

        // The player is shifted only when its z reaches _subDis, and the offset gains its whole
        // current z. For example, z 8003 with _subDis 8000 adds 8003 and leaves the player at z 3.
        // AI players are shifted every time.
        if (mPlayer.transform.position.z >= _subDis)
        {
            curPos = mPlayer.transform.position;
            mPlayer.pChangeDistanceOffset += curPos.z;
            mPlayer.transform.position = new Vector3(curPos.x, curPos.y, curPos.z - _subDis);
        }
        foreach(var temp in m_lstAIPlayer)
        {
            curPos = temp.transform.position;
            temp.transform.position = new Vector3(curPos.x, curPos.y, curPos.z - _subDis);
        }
    }

    public void Start()
    {
        CreatePlayer();
        // The camera is deactivated right after it is created and reactivated only at the end,
        // once its follow target is the player and the manager objects exist.
        GameObject mainCamera = Object.Instantiate(Resources.Load("Prefabs/Camera/Main Camera/SEHCamera")) as GameObject;
        mainCamera.SetActive(false);
        SEHCameraManage.Instance.pSmoothFollow.target = Instance.pPlayer.transform;
        GameObject beginManageObj = new GameObject("SEHGameBeginManage");
        beginManageObj.AddComponent<SEHGameBeginManage>();

        GameObject aiManageObj = new GameObject("SEHAiManage");
        aiManageObj.AddComponent<SEHAiManage>();

        m_lstStartObj.Add(mainCamera);
        m_lstStartObj.Add(beginManageObj);
        m_lstStartObj.Add(aiManageObj);
        mainCamera.SetActive(true);
    }

    private void DestoryStartObj()
    {
        for (int i = 0; i < m_lstStartObj.Count; i++)
        {
            Object.Destroy(m_lstStartObj[i]);
        }
    }
}
