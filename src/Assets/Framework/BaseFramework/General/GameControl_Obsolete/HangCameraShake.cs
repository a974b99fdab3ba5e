/*
 * Each LateUpdate sums the X and Y shakes and moves the local position by the change since the
 * last frame. Callers start or stop each axis through the two properties.
 */
using UnityEngine;

// 镜头晃动(挂在摄像机上): X、Y两个方向的晃动叠加到本地位置
public class HangCameraShake : MonoBehaviour {
	private CameraShake mCameraShakeX = new CameraShake(Vector3.right);
	private CameraShake mCameraShakeY = new CameraShake(Vector3.up);
	private Vector3 mLastOffset;

	public CameraShake pCameraShakeX {
		get {
			return mCameraShakeX;
		}
	}

	public CameraShake pCameraShakeY {
		get {
			return mCameraShakeY;
		}
	}

	void LateUpdate() {
		Vector3 offset = mCameraShakeX.GetOffset(Time.deltaTime) + mCameraShakeY.GetOffset(Time.deltaTime);
		// Applying only the difference leaves other movement of the transform intact, and nothing
		// remains once both offsets return to zero.
		transform.localPosition += offset - mLastOffset;
		mLastOffset = offset;
	}
}
