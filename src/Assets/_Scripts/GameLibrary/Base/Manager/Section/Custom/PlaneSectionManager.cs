/*
 * Scene MonoBehaviour that starts the plane level and feeds the section logic each frame. Init
 * registers the static Instance and resets the score. It then runs CommonSectionLogic steps 1, 2,
 * 3 and 5 around the CfgCollectorManager light map steps, enables updates and spawns one enemy
 * prop. Update passes the player's position, the GetSkill result and the camera position to
 * SectionLogicUpdate. AddProp, AddBullet and PlaneDestory let plane code spawn objects through the
 * section logic and add to the totals.
 */
using UnityEngine;

public class PlaneSectionManager : MonoBehaviour
{
    public static PlaneSectionManager Instance
    {
        get
        {
            return mInstance;
        }
    }
    /// <summary>
    /// Null until Init runs; Instance has no setter, so Init is the only place it is assigned.
    /// </summary>
    private static PlaneSectionManager mInstance = null;


    private int RoleState;
    private Vector3 RolePosition;
    private Vector3 CameraPosition;

    private bool ActionStart;

    public float Score;
    public float Amount;

    public void SetActionStart(bool flag)
    {
        ActionStart = flag;
    }

    public void Init()
    {
        mInstance = this;
        ActionStart = false;

        Score = 0;
        Amount = 0;

        // Loads level 10; this step also turns section updates off until InitStep5.
        CommonSectionLogic.Instance.InitStep1(10);

        CfgCollectorManager.Instance.InitLightMapData();
        CfgCollectorManager.Instance.InitLightMapDataStep1();
        CfgCollectorManager.Instance.InitLightMapDataStep2();
        CfgCollectorManager.Instance.InitLightMapDataStep3();
        CfgCollectorManager.Instance.InitLightMapDataStep4();
        CfgCollectorManager.Instance.InitLightMapDataStep5();
        CfgCollectorManager.Instance.InitLightMapDataStep6();
        CfgCollectorManager.Instance.InitLightMapDataStep7();
        CfgCollectorManager.Instance.InitLightMapDataStep8();
        CfgCollectorManager.Instance.InitLightMapDataStep9();
        CfgCollectorManager.Instance.InitLightMapDataStep10();
        CfgCollectorManager.Instance.InitLightMapDataStep11();
        CfgCollectorManager.Instance.InitLightMapDataStep12();
        CfgCollectorManager.Instance.InitLightMapDataStep13();
        CfgCollectorManager.Instance.InitLightMapDataStep14();
        CfgCollectorManager.Instance.InitLightMapDataStep15();
        CfgCollectorManager.Instance.InitLightMapDataStep16();
        CfgCollectorManager.Instance.InitLightMapDataStep17();
        CfgCollectorManager.Instance.InitLightMapDataStep18();
        CfgCollectorManager.Instance.InitLightMapDataStep19();
        CfgCollectorManager.Instance.InitLightMapDataStep19_1();
        CfgCollectorManager.Instance.InitLightMapDataStep20();


        // Order matters: InitStep2 creates the SectionLogic that InitStep3 and InitStep5 use.
        CommonSectionLogic.Instance.InitStep2();
        CommonSectionLogic.Instance.InitStep3();
        CommonSectionLogic.Instance.InitStep5();

        ActionStart = true;


        AddProp("40093", "Prefabs/GameScene/Prop/EEnemy02", new Vector3(-10, 12, 50));
    }

    void Update()
    {
        if (!ActionStart)
        {
            return;
        }
        // Skips frames until other code assigns PlanePlayer.Instance.
        if (PlanePlayer.Instance == null)
        {
            return;
        }
        RolePosition = PlanePlayer.Instance.transform.position;
        RoleState = PlanePlayer.Instance.GetSkill();
        CameraPosition = PlaneCamera.Instance.transform.position;

        CommonSectionLogic.Instance.SectionLogicUpdate(RolePosition, RoleState, CameraPosition);
    }

    public Transform AddProp(string name, string path, Vector3 pos)
    {
        return CommonSectionLogic.Instance.AddProp(name, path, pos);
    }

    public Transform AddBullet(string name, string path, Vector3 pos)
    {
        return CommonSectionLogic.Instance.AddBullet(name, path, pos);
    }

    public void PlaneDestory(PlaneLogicInit data)
    {
        // The totals grow by each plane's configured Score and Amount, so two planes worth 100
        // each leave Score at 200.
        Score += data.Score;
        Amount += data.Amount;
    }
}
