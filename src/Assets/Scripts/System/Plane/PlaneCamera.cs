/*
 * Steers the plane player toward the cursor while the left mouse button is held, turning the
 * cursor into a world point on this camera. Init must run first, because it caches the Camera
 * used.
 */
using UnityEngine;

public class PlaneCamera : MonoBehaviour
{
    static PlaneCamera mInstance = null;

    Vector3 RolePosition;

   public  static PlaneCamera Instance
    {
        get
        {
            return PlaneCamera.mInstance;
        }
        set
        {
            PlaneCamera.mInstance = value;
        }
    }
    private bool mIsDragging = false;
    private Vector3 mOffset;

    
    private Camera ControlCamera;

    public void Init()
    {
        ControlCamera = gameObject.GetComponent<Camera>();
        transform.position = new Vector3(0, 80, 30);
    }

   
    
    // Update is called once per frame
    void Update()
    {
        if (PlanePlayer.Instance == null)
            return;
        if (Input.GetMouseButton(0))
        {
            UpRolePosition();
        }
    }

    void UpRolePosition()
    {


        // The z of 68 sets how far from the camera, along its view direction, the point is taken.
        Vector3 worldpos = ControlCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 68));
        PlanePlayer.Instance.SetTargetPos(worldpos);
    }
}
