/*
 * Turns mouse input into aiming and releasing of ShotPlayer pieces. On press, SelectRole raycasts
 * for a ShotPlayer and shows two line visuals. While the button is held, DragRole mirrors the
 * cursor through the piece to get an aim angle and a pull length. On release, ReleaseRole gives
 * the piece a direction and strength if the pull is long enough. When ShotSectionManager reports a
 * single skill, a click release instead just picks a target for that skill. Init must run first,
 * because it finds the camera and creates the line objects.
 */
using UnityEngine;

public class ShotCamera : MonoBehaviour {
    /// <summary>
    /// Pulls of this length or less are released without giving the piece any strength.
    /// </summary>
    private const float LineMinStrength = 2f;
    private float SelectInterTime = 0.1f;

    private static ShotCamera mInstance;
    public static ShotCamera Instance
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

    private static float FIXDEATTIME = 0.01f;

    private Camera ControlCamera;
    private ShotPlayer SelectPlayer;

    private Vector3 SelectStartV3;
    private Vector3 SelectEndV3;

    private float CurSelectTime;

    private GameObject LineRenderGO;
    private LineRenderer lineRender;
    private Vector3 LineNormalized;
    private float LineStrength;

    private AniLineRenderCustom LineCustom;

    // 辅助变量
    private Vector3 pos1V3;
    private Vector3 pos2V3;
    private float posAngle;
    private float posDistance;


    // Use this for initialization
    public void Init()
    {
        ControlCamera = transform.GetComponent<Camera>();
        transform.position = new Vector3(0, 80, 30);
        CurSelectTime = 0f;

        // Line Render Init
        LineRenderGO = Instantiate(Resources.Load("Local/Prefabs/LineRenderCube")) as GameObject;
        lineRender = LineRenderGO.GetComponent<LineRenderer>();
        // Both line objects start hidden and are shown only from SelectRole until release.
        lineRender.gameObject.SetActive(false);
        GameObject TempGO = Instantiate(Resources.Load("Local/Prefabs/LineRenderCube2")) as GameObject;
        LineCustom = TempGO.GetComponent<AniLineRenderCustom>();
        LineCustom.Init();
        LineCustom.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (ShotSectionManager.Instance == null)
        {
            return;
        }

        // Skill targeting: a release over a ShotPlayer hands it to the manager, and drag aiming is
        // skipped entirely.
        if (ShotSectionManager.Instance.GetSingleSkill() != 0)
        {
            if (Input.GetMouseButtonUp(0))
            {
                Ray ray = ControlCamera.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 68f));
                RaycastHit hitInfo;
                if (Physics.Raycast(ray, out hitInfo, 100f, 524288))
                {
                    // Only hits at least two levels deep in the hierarchy are accepted.
                    if (hitInfo.transform.parent == null || hitInfo.transform.parent.parent == null)
                    {
                        return;
                    }

                    Transform checkTransform = hitInfo.transform;
                    if (checkTransform != null)
                    {
                        SelectPlayer = checkTransform.GetComponent<ShotPlayer>();
                        if (SelectPlayer != null)
                        {
                            ShotSectionManager.Instance.SetSelectSkillShot(SelectPlayer.transform);
                        }
                    }
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                SelectRole();
            }

            if (Input.GetMouseButton(0))
            {
                DragRole();
            }

            if (Input.GetMouseButtonUp(0))
            {
                ReleaseRole();
            }
        }
    }

    /// <summary>
    /// A frozen piece is still stored in SelectPlayer, but DragRole and ReleaseRole ignore it while
    /// it stays frozen.
    /// </summary>
    private void SelectRole()
    {
        SelectPlayer = null;
        Ray ray = ControlCamera.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 68f));
        RaycastHit hitInfo;        
        if (Physics.Raycast(ray, out hitInfo, 100f, 524288))
        {
            if (hitInfo.transform.parent == null || hitInfo.transform.parent.parent == null)
            {
                return;
            }

            Transform checkTransform = hitInfo.transform;
            if (checkTransform != null)
            {
                SelectPlayer = checkTransform.GetComponent<ShotPlayer>();
                if (SelectPlayer != null)
                {
                    if (SelectPlayer.InFreeze() == true)
                    {
                        return;
                    }

                    Vector3 posTempV3 = SelectPlayer.transform.position;
                    
                    ShotSectionManager.Instance.SetSelectShot(SelectPlayer.transform);
                    // The piece's position at press time; on release, the pull is measured from
                    // this point.
                    SelectStartV3 = checkTransform.position;
                    lineRender.SetPosition(0, posTempV3);
                    lineRender.SetPosition(1, posTempV3);
                    lineRender.gameObject.SetActive(true);

                    LineCustom.SetLineStrengthInit();
                    LineCustom.gameObject.SetActive(true);
                }
            }            
        }
    }

    private void DragRole()
    {
        if (SelectPlayer != null)
        {
            if (SelectPlayer.InFreeze() == true)
            {
                return;
            }

            pos1V3 = SelectPlayer.transform.position;
            SelectEndV3 = ControlCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 68f));

            // Reflects the cursor point through the piece: a piece at the origin with the cursor
            // at (3, 0, -4) gives (-3, 0, 4), a pull of 5.
            pos2V3 = pos1V3 * 2 - SelectEndV3;
            posAngle = GetAngle(pos1V3, pos2V3);
            posDistance = Vector3.Distance(pos1V3, pos2V3);
            lineRender.SetPosition(0, pos1V3);
            lineRender.SetPosition(1, pos2V3);

            LineCustom.SetAngleShapeStrength(posAngle, posDistance, pos1V3);
            SelectPlayer.SetAngleShapeStrength(posAngle, posDistance);

            CurSelectTime = 0f;
        }
    }

    /// <summary>
    /// The direction points from the last drag point back to the start, and the last drag angle is
    /// reapplied with zero strength. The lines hide and the selection clears even when the pull is
    /// too short.
    /// </summary>
    private void ReleaseRole()
    {
        if (SelectPlayer != null)
        {
            if (SelectPlayer.InFreeze() == true)
            {
                return;
            }

            ShotSectionManager.Instance.ReleaseSelectShot();
            LineNormalized = (SelectStartV3 - SelectEndV3).normalized;
            LineStrength = Vector3.Distance(SelectStartV3, SelectEndV3);
            if (LineStrength > LineMinStrength)
            {
                SelectPlayer.SetNormalizedStrength(LineNormalized, LineStrength);
                SelectPlayer.SetAngleShapeStrength(posAngle, 0);
            }
            lineRender.gameObject.SetActive(false);
            LineCustom.gameObject.SetActive(false);
            SelectPlayer = null;
        }
    }

    /// <summary>
    /// Signed angle from world forward. For a difference of (-3, 0, 4), Angle gives about 36.87 and
    /// the cross product's y is -3, so the result is about -36.87.
    /// </summary>
    private float GetAngle(Vector3 pos1, Vector3 pos2)
    {
        float angle = Vector3.Angle(Vector3.forward, (pos2 - pos1));
        Vector3 y = Vector3.Cross(Vector3.forward, (pos2 - pos1));
        int dir = Vector3.Dot(Vector3.up, y) < 0 ? -1 : 1;

        return angle * dir;
    }
}
