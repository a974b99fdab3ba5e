/*
 * Player plane item that owns three wingman slots and forwards movement and damage to its AniBase
 * component. Init places the plane, sets up colliders and records each wingman slot's name and
 * local position. AddWingman fills the first free slot by spawning a prop through
 * PlaneSectionManager, DestroyWingman frees a slot and drops inactive wingmen, and RecycleWingmans
 * despawns the rest. The static Instance is not assigned here, so PlaneSectionManager.Update
 * ignores the plane until other code sets it. Init must run before any wingman call, because it
 * creates the lists and dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlanePlayer : ItemBase
{
    private const string WingmanNode = "Wingman/";
    private const string LeftWingman = "LeftWingman";
    private const string RightWingman = "RightWingman";
    private const string TristateWingman = "TristateWingman";

    /// <summary>
    /// Slot transforms found under Wingman/; their names become the keys of the two dictionaries
    /// below.
    /// </summary>
    private List<Transform> ListWingman;
    /// <summary>
    /// Slot name to occupancy flag: 0 means free and 1 means taken.
    /// </summary>
    private Dictionary<string, int> dicWingman;
    /// <summary>
    /// Slot name to the slot's local position, which is handed to a spawned wingman as its target.
    /// </summary>
    private Dictionary<string, Vector3> dicWingmanPos;

    /// <summary>
    /// Spawned wingman transforms currently tracked; preRemoveListTfWingman is a scratch copy used
    /// while pruning this list.
    /// </summary>
    private List<Transform> ListTfWingman;
    private List<Transform> preRemoveListTfWingman;

    public PlanePlayer()
    {

    }

    private static PlanePlayer mInstance = null;
    public static PlanePlayer Instance
    {
        get
        {
            return mInstance;
        }
        set
        {
            mInstance = value;
        }
    }

    public override void Init()
    {
        transform.position = new Vector3(0, 12, 0);
        aniBase = this.GetComponent<AniBase>();
        aniBase.Init();

        List<Transform> _mList = new List<Transform>();
        AddTransform(ref _mList, ColliderNode);
        InitBaseCollider(_mList, type);

        ListWingman = new List<Transform>();
        AddTransform(ref ListWingman, WingmanNode + LeftWingman);
        AddTransform(ref ListWingman, WingmanNode + RightWingman);
        AddTransform(ref ListWingman, WingmanNode + TristateWingman);

        dicWingman = new Dictionary<string, int>();
        dicWingmanPos = new Dictionary<string, Vector3>();

        ListTfWingman = new List<Transform>();
        preRemoveListTfWingman = new List<Transform>();
        foreach (Transform item in ListWingman)
        {
            // Dictionary.Add throws if two slot children share a name, and AddWingman only
            // recognises keys equal to the three constants.
            dicWingman.Add(item.name, 0);
            dicWingmanPos.Add(item.name, item.localPosition);
        }
    }

    public void AddWingman()
    {
        // Only the first free slot met while enumerating is filled; when all three flags are 1,
        // nothing happens.
        foreach (KeyValuePair<string, int> item in dicWingman)
        {
            if (item.Key.Equals(LeftWingman) && item.Value == 0)
            {
                Transform _ePropsSpawned = PlaneSectionManager.Instance.AddProp("40050", "Prefabs/GameScene/Prop/ERWindman01", transform.position);
                AniBase _aniBase = _ePropsSpawned.GetComponent<AniBase>();
                _aniBase.SetTargetPos(dicWingmanPos[item.Key]);
                _aniBase.SetNameID(LeftWingman);
                // The break right after writing to dicWingman matters: changing a Dictionary
                // inside foreach invalidates the enumerator, and the next iteration would throw.
                dicWingman[item.Key] = 1;
                ListTfWingman.Add(_ePropsSpawned);
                break;
            }
            else if (item.Key.Equals(RightWingman) && item.Value == 0)
            {
                Transform _ePropsSpawned = PlaneSectionManager.Instance.AddProp("40050", "Prefabs/GameScene/Prop/ERWindman01", transform.position);
                AniBase _aniBase = _ePropsSpawned.GetComponent<AniBase>();
                _aniBase.SetTargetPos(dicWingmanPos[item.Key]);
                _aniBase.SetNameID(RightWingman);
                dicWingman[item.Key] = 1;
                ListTfWingman.Add(_ePropsSpawned);
                break;
            }
            else if (item.Key.Equals(TristateWingman) && item.Value == 0)
            {
                // The tristate slot is only marked taken; no prop is spawned or tracked for it.
                dicWingman[item.Key] = 1;
                break;
            }
        }
    }

    public void DestroyWingman(string id)
    {
        // If id is not one of the slot names, the indexer setter adds it as a new key with value
        // 0.
        dicWingman[id] = 0;
        // ListTfWingman is copied first so items can be removed without changing the list being
        // enumerated. Every inactive wingman is dropped, not only the one matching id.
        foreach (Transform item in ListTfWingman)
        {
            preRemoveListTfWingman.Add(item);
        }
        foreach (Transform item in preRemoveListTfWingman)
        {
            if (!item.gameObject.activeSelf)
                ListTfWingman.Remove(item);
        }
        preRemoveListTfWingman.Clear();
    }

    public void RecycleWingmans()
    {
        // Only active wingmen are despawned. The flags in dicWingman are left as they are, so
        // those slots stay taken until DestroyWingman frees them.
        foreach (Transform item in ListTfWingman)
        {
            if (item.gameObject.activeSelf)
                GameSpawnManager.Instance.DespawnProp(item);
        }
        ListTfWingman.Clear();
    }

    /// <summary>
    /// Returns 0, and PlaneSectionManager passes this value as the role state every frame.
    /// </summary>
    public int GetSkill()
    {
        return 0;
    }

    private void Update()
    {
        // Drives the AniBase every frame with zero and empty-vector arguments.
        aniBase.UpdateBehaviour(0, new Vector3(), 0, 0, new Vector3());
    }

    public void SetTargetPos(Vector3 pos)
    {
        aniBase.SetTargetPos(pos);
    }

    public void Damage(float damage)
    {
        aniBase.Damage(damage);
    }
}
